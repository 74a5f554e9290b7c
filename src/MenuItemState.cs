/// <summary>
/// Menu item display states; an unset field of this type reads Default.
/// </summary>
public enum MenuItemState
{
	Default,
	Highlighted,
	Selected,
	Disabled
}
