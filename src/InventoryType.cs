/// <summary>
/// Inventory item categories, numbered 0 for Weapon to 6 for Booster.
/// </summary>
public enum InventoryType
{
	Weapon,
	Ammo,
	Armor,
	Health,
	Magic,
	Key,
	Booster
}
