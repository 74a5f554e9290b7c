/// <summary>
/// Names the two currencies a price can use: money or blue diamonds.
/// </summary>
public enum PriceType
{
	Money,
	BlueDiamond
}
