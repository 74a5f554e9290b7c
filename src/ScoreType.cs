/// <summary>
/// Names the categories a score is sorted by, with None first as the zero value.
/// </summary>
public enum ScoreType
{
	None,
	Stash,
	Enemy,
	Chest,
	Dagger,
	Bow,
	Sword,
	Mace,
	Staff,
	Spear
}
