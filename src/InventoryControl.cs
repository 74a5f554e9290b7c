/*
 * Runs the inventory and shop screen: it tracks the player's item slots, the five shop tabs and
 * the shared money, blue diamonds, level and experience. Awake stores the component in the static
 * `control`, and every static entry point works through it. Each frame, Update reads the menus,
 * sends Buy, Sell, Equip, Use and Repair to the methods that change the slots, and then redraws
 * the cells. Slots whose itemIndex is -1 are empty. SetActive(true) pulls weapon, ammo and key
 * counts from the player through UpdateItems, and SetActive(false) pushes the equipped state back
 * through UpdatePlayer. Load and save go through GameFiles keys.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class InventoryControl : MonoBehaviour
{
	/// <summary>
	/// In inventory mode GetPrice multiplies the unit price by this to get the sale value, so a
	/// unit price of 50 sells for 5.
	/// </summary>
	public float sellMultiplier = 0.1f;
	public GameObject resourceBar;
	public GUIText moneyText;
	public GUIText diamondText;
	public GUIText levelText;
	public GUIText experienceText;
	public GUIText healthText;
	public GUIText magicText;
	public GUIBarControl experienceBar;
	/// <summary>
	/// Position in `inventory` of the selected slot, or -1 when nothing is selected. AddToInventory
	/// moves it to the last empty slot it fills, and UpdateItems moves it to each slot it empties.
	/// </summary>
	public int inventoryIndex = -1;
	/// <summary>
	/// Kept when switching shop tabs, so SetShop reselects the same position in the new tab. If the
	/// new tab is shorter, the position becomes -1.
	/// </summary>
	public int shopIndex;
	public GUIText title;
	public GUIMenuControl menu;
	public GUIMenuControl shopMenu;
	public GUIMenuControl menuCells;
	public PlayerControl player;
	public GameObject selectedFrame;
	public GameObject gameInterface;
	public InventoryObject selectedObject;
	public int selectedQuantity;
	/// <summary>
	/// Item definitions, indexed by each InventoryObject's itemIndex. Awake hands the same array to
	/// InventoryObject.items.
	/// </summary>
	public InventoryItem[] items;
	public InventoryCell[] cells;
	public InventoryObject[] inventory;
	public InventoryObject[] meleeShop;
	public InventoryObject[] rangedShop;
	public InventoryObject[] magicShop;
	public InventoryObject[] itemsShop;
	public InventoryObject[] armorShop;
	/// <summary>
	/// Tab badges: entry 0 is the inventory tab, and entries 1 to 5 are the melee, ranged, magic,
	/// items and armor shops, matching the indices used in Update and UpdateShopNewItemCount.
	/// </summary>
	public GUIText[] newCounts;
	[NonSerialized]
	internal InventoryObject[] shop;
	internal bool shopActive;
	internal bool inventoryActive;
	/// <summary>
	/// Compared against modeInventory (0) and modeShop (1) to choose what is drawn and which menu
	/// entries apply.
	/// </summary>
	internal int mode;
	internal int modeInventory;
	internal int modeShop = 1;
	[NonSerialized]
	internal static float money = 100;
	[NonSerialized]
	internal static float blueDiamond = 2;
	[NonSerialized]
	internal static int playerLevel = 1;
	[NonSerialized]
	internal static InventoryControl control;
	[NonSerialized]
	internal static int playerXP;
	[NonSerialized]
	internal static bool isNewItem;
	/// <summary>
	/// The weapon held when the screen opened. ShowWeapon(true) hands it back to the player on
	/// close.
	/// </summary>
	internal int savedWeaponIndex;

	/// <summary>
	/// Publishes this instance as `control` before any other script can call a static method, then
	/// initialises the item definitions from index 1 onward and clears every tab badge.
	/// </summary>
	public virtual void Awake()
	{
		int i = default(int);
		control = this;
		shop = meleeShop;
		InventoryObject.items = items;
		i = 1;
		for (; i < items.Length; i++)
		{
			items[i].InitValues();
			items[i].Init();
		}
		i = 0;
		for (; i < newCounts.Length; i++)
		{
			SetNewCount(i, 0);
		}
	}

	/// <summary>
	/// Each cell receives its own position as its index, which is the number FindIndex matches
	/// against cellIndex. SetActive(false) then hides the screen and pushes the equipped state to
	/// the player before ClearInventory resets the currency and empties every slot.
	/// </summary>
	public virtual void Start()
	{
		int i = default(int);
		i = 0;
		for (; i < cells.Length; i++)
		{
			cells[i].Init(i);
		}
		HideCells();
		InitShop(meleeShop);
		InitShop(rangedShop);
		InitShop(magicShop);
		InitShop(itemsShop);
		InitShop(armorShop);
		SetActive(false);
		ClearInventory();
	}

	public virtual void Update()
	{
		int i = default(int);
		int j = default(int);
		int k = default(int);
		// While the purchase dialog from MoreMoneyControl is open, no inventory input is
		// processed.
		if (MoreMoneyControl.IsExecuted())
		{
			return;
		}
		if (MoreMoneyControl.IsGet())
		{
			BuyMoreDiamonds();
		}
		if (gameObject.activeSelf)
		{
			ShowResourceBar(true);
			// The activated cell's menu position plus one gives the cellIndex to look up. A value
			// of 0 or less means no cell was activated this frame.
			i = menuCells.GetMenuItemIndex() + 1;
			if (i <= 0)
			{
				j = menuCells.itemIndex + 1;
				// When no cell was activated, pressing Equip or Repair on a highlighted cell that
				// is not the current selection only selects it. The action itself waits for a
				// later press.
				if (mode == modeInventory)
				{
					if (j > 0 && (Input.GetButtonUp("Equip") || Input.GetButtonUp("Repair")))
					{
						k = FindIndex(j, inventory);
						if (k != inventoryIndex)
						{
							i = j;
						}
					}
				}
				else if (mode == modeShop && j > 0 && Input.GetButtonUp("Equip"))
				{
					k = FindIndex(j, shop);
					if (k != shopIndex)
					{
						i = j;
					}
				}
			}
			if (i > 0)
			{
				if (mode == modeInventory)
				{
					SelectInventoryItem(FindIndex(i, inventory));
				}
				else
				{
					SelectShopItem(FindIndex(i, shop));
				}
			}
			if (mode == modeShop)
			{
				// In the shop, the Equip button works as Buy while Buy is enabled.
				if (!menu.IsMenuItemDisabled("Buy") && Input.GetButtonUp("Equip"))
				{
					menu.FindMenuItem("Buy").SetSelect(true);
				}
				if (menu.GetMenuItem("Buy"))
				{
					BuyItem();
				}
				else if (menu.GetMenuItem("Diamonds"))
				{
					BuyMoreDiamonds();
				}
			}
			else if (mode == modeInventory)
			{
				if (menu.GetMenuItem("Diamonds"))
				{
					BuyMoreDiamonds();
				}
				else if (!menu.IsMenuItemDisabled("Equip") && Input.GetButtonUp("Equip"))
				{
					menu.FindMenuItem("Equip").SetSelect(true);
				}
				else if (!menu.IsMenuItemDisabled("Repair") && Input.GetButtonUp("Repair"))
				{
					menu.FindMenuItem("Repair").SetSelect(true);
				}
				// Checked after the button mapping above, so a press mapped this frame can fire
				// here in the same frame.
				if (menu.GetMenuItem("Sell"))
				{
					SellItem();
				}
				else if (menu.GetMenuItem("Equip"))
				{
					EquipItem(-1);
				}
				else if (menu.GetMenuItem("Repair"))
				{
					ShowRepairMeleeWeapon();
					// Sends menu focus back to the first entry after the repair dialog opens.
					menu.itemIndex = 0;
				}
			}
			if (shopMenu.GetMenuItem("Melee"))
			{
				SetShop(meleeShop);
				// Opening a tab clears its own badge. The second argument to SetNewCount is the
				// badge index, not a count.
				SetNewCount(1, 0);
			}
			else if (shopMenu.GetMenuItem("Ranged"))
			{
				SetShop(rangedShop);
				SetNewCount(2, 0);
			}
			else if (shopMenu.GetMenuItem("Magic"))
			{
				SetShop(magicShop);
				SetNewCount(3, 0);
			}
			else if (shopMenu.GetMenuItem("Items"))
			{
				SetShop(itemsShop);
				SetNewCount(4, 0);
			}
			else if (shopMenu.GetMenuItem("Armor"))
			{
				SetShop(armorShop);
				SetNewCount(5, 0);
			}
			else if (shopMenu.GetMenuItem("Inventory"))
			{
				SetInventory();
			}
			// The selected cell and the full grid are redrawn every frame, so state changes appear
			// without explicit refresh calls.
			ShowSelectedObject();
			if (mode == modeShop)
			{
				ShowShop();
			}
			else
			{
				ShowInventory();
			}
		}
	}

	public static void ShowResourceBar(bool yes)
	{
		control.ShowResBar(yes);
	}

	private void ShowResBar(bool yes)
	{
		float xp = default(float);
		float prevXp = default(float);
		float nextXp = default(float);
		resourceBar.SetActive(yes);
		moneyText.text = RuntimeServices.op_Addition(string.Empty, GetMoney());
		diamondText.text = RuntimeServices.op_Addition(string.Empty, GetBlueDiamond());
		levelText.text = RuntimeServices.op_Addition(string.Empty, GetPlayerLevel());
		prevXp = GameMechanics.GetPlayerXP(GetPlayerLevel() - 1);
		nextXp = GameMechanics.GetPlayerXP(GetPlayerLevel());
		xp = GetPlayerXP();
		experienceText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, GameUtils.LongFloatToStr(xp)),"/"),GameUtils.LongFloatToStr(nextXp));
		// Converts progress inside the current level into a percent. With a previous threshold of
		// 100, a next threshold of 250 and 175 XP, this gives (175-100)/(250-100)*100 = 50.
		experienceBar.ScaleProgressBar((xp - prevXp) / (nextXp - prevXp) * 100f);
		healthText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty,GameUtils.FloatToInt(player.GetLife())),"/"),player.GetMaxLife());
		magicText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty,player.GetMagic()),"/"),player.GetMaxMagic());
	}

	internal virtual void InitShop(InventoryObject[] shop)
	{
		for (int i = 0; i < shop.Length; i++)
		{
			shop[i].InitValues();
			shop[i].Init();
		}
	}

	internal virtual void SetShop(InventoryObject[] newShop)
	{
		// A null argument keeps the current tab, so the call only switches back into shop mode.
		if (!RuntimeServices.EqualityOperator(newShop, null))
		{
			shop = newShop;
		}
		mode = modeShop;
		HideCells();
		// Revalidates the saved shopIndex against the new tab. Menu focus is clamped to 0 when the
		// index became -1.
		SelectShopItem(shopIndex);
		menuCells.itemIndex = shopIndex;
		if (menuCells.itemIndex < 0)
		{
			menuCells.itemIndex = 0;
		}
		menu.itemIndex = 0;
	}

	internal virtual void ShowShop()
	{
		int i = default(int);
		title.text = LanguageControl.Translate("Shop");
		i = 0;
		for (; i < shop.Length; i++)
		{
			ShowShopObject(shop[i]);
		}
	}

	/// <summary>
	/// An out-of-range index turns into -1 and clears the selection instead of throwing.
	/// </summary>
	internal virtual void SelectShopItem(int index)
	{
		if (index >= 0 && index < shop.Length)
		{
			shopIndex = index;
		}
		else
		{
			shopIndex = -1;
		}
		if (shopIndex >= 0 && shopIndex < shop.Length)
		{
			SetSelectedObject(shop[shopIndex]);
		}
		else
		{
			SetSelectedObject(null);
		}
	}

	internal virtual void SetInventory()
	{
		mode = modeInventory;
		HideCells();
		// Reselects the previous slot, or clears the selection if inventoryIndex is -1 or out of
		// range.
		SelectInventoryItem(inventoryIndex);
		menuCells.itemIndex = inventoryIndex;
		if (menuCells.itemIndex < 0)
		{
			menuCells.itemIndex = 0;
		}
		menu.itemIndex = 0;
	}

	internal virtual void ShowInventory()
	{
		int i = default(int);
		title.text = LanguageControl.Translate("Inventory");
		i = 0;
		for (; i < inventory.Length; i++)
		{
			ShowInventoryObject(inventory[i]);
		}
		// Showing the inventory clears its badge on every frame that it is drawn.
		SetNewCount(0, 0);
		UpdateBoosterMenu();
	}

	internal virtual void SelectInventoryItem(int index)
	{
		if (index >= 0 && index < inventory.Length)
		{
			inventoryIndex = index;
		}
		else
		{
			inventoryIndex = -1;
		}
		if (inventoryIndex >= 0 && inventoryIndex < inventory.Length)
		{
			SetSelectedObject(inventory[inventoryIndex]);
		}
		else
		{
			SetSelectedObject(null);
		}
	}

	internal virtual void HideCells()
	{
		int i = default(int);
		i = 0;
		for (; i < cells.Length; i++)
		{
			cells[i].Show(false);
		}
	}

	/// <summary>
	/// Objects with a negative cellIndex have no cell and are skipped. A quantity of 1 is passed as
	/// 0, so single items show no number. A locked item gets price -1, and the collected mark is
	/// shown only for a single weapon that the player has already unlocked.
	/// </summary>
	internal virtual void ShowShopObject(InventoryObject obj)
	{
		InventoryCell cell = null;
		InventoryItem item = null;
		bool isLocked = default(bool);
		GameWeapon weapon = null;
		if (obj.cellIndex < 0)
		{
			return;
		}
		cell = cells[obj.cellIndex];
		cell.Clear();
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			cell.SetItem(obj.itemObject);
			if (obj.GetQuantity() > 1)
			{
				cell.SetQuantity(obj.GetQuantity());
			}
			else
			{
				cell.SetQuantity(0);
			}
			isLocked = GetPlayerLevel() < item.unlockLevel;
			cell.SetUnlockLevel(item.unlockLevel, isLocked);
			cell.SetNew(GetPlayerLevel() == item.unlockLevel);
			cell.SetPrice((!isLocked) ? GetPrice(obj) : -1, item.priceType);
			if (item.type == InventoryType.Weapon && obj.GetQuantity() == 1)
			{
				weapon = GetWeapon(item);
				cell.SetCollected(!RuntimeServices.EqualityOperator(weapon, null) && weapon.unlocked);
			}
			else
			{
				cell.SetCollected(false);
			}
		}
		cell.Show(true);
	}

	/// <summary>
	/// Appends the translated names of items whose unlock level equals the current level, and skips
	/// back-to-back entries for the same itemIndex. When newLine is true and `s` is not empty, the
	/// first name is appended without a comma. For example, "Sword\n" with Potion and Elixir gives
	/// "Sword\nPotion, Elixir".
	/// </summary>
	private string GetUnlockedNames(string s, InventoryObject[] shop, bool newLine)
	{
		InventoryItem item = null;
		int i = default(int);
		int lastItem = -1;
		for (i = 0; i < shop.Length; i++)
		{
			if (lastItem == shop[i].itemIndex)
			{
				continue;
			}
			lastItem = shop[i].itemIndex;
			item = shop[i].GetItem();
			if (!RuntimeServices.EqualityOperator(item, null) && GetPlayerLevel() == item.unlockLevel)
			{
				if (s == string.Empty)
				{
					newLine = false;
					s = LanguageControl.Translate(item.name);
				}
				else if (newLine)
				{
					newLine = false;
					s = RuntimeServices.op_Addition(s, LanguageControl.Translate(item.name));
				}
				else
				{
					s = RuntimeServices.op_Addition(RuntimeServices.op_Addition(s, ", "), LanguageControl.Translate(item.name));
				}
			}
		}
		return s;
	}

	public static string GetUnlockedItemsNames()
	{
		string itemNames = string.Empty;
		itemNames = control.GetUnlockedNames(itemNames, control.inventory, false);
		itemNames = control.GetUnlockedNames(itemNames, control.meleeShop, false);
		itemNames = control.GetUnlockedNames(itemNames, control.rangedShop, false);
		itemNames = control.GetUnlockedNames(itemNames, control.magicShop, false);
		itemNames = control.GetUnlockedNames(itemNames, control.armorShop, false);
		if (itemNames != string.Empty)
		{
			// Puts the items-shop names on their own line, after the equipment names.
			itemNames = RuntimeServices.op_Addition(itemNames, "\n");
		}
		itemNames = control.GetUnlockedNames(itemNames, control.itemsShop, true);
		return itemNames;
	}

	/// <summary>
	/// Ignores badge indices outside the array. A count of 0 or less hides the badge and empties
	/// its text.
	/// </summary>
	private void SetNewCount(int i, int c)
	{
		if (i >= 0 && i < newCounts.Length)
		{
			newCounts[i].enabled = c > 0;
			newCounts[i].text = (c > 0) ? RuntimeServices.op_Addition(string.Empty, c) : string.Empty;
		}
	}

	/// <summary>
	/// Unlike GetUnlockedNames, this counts every entry, including repeated itemIndex values. It
	/// sets badge `j` as a side effect.
	/// </summary>
	private int GetShopNewItemCount(InventoryObject[] shop, int j)
	{
		InventoryItem item = null;
		int i = default(int);
		int newItems = 0;
		for (i = 0; i < shop.Length; i++)
		{
			item = shop[i].GetItem();
			if (!RuntimeServices.EqualityOperator(item, null) && GetPlayerLevel() == item.unlockLevel)
			{
				newItems++;
			}
		}
		SetNewCount(j, newItems);
		return newItems;
	}

	public static void UpdateShopNewItemCount()
	{
		int newItems = 0;
		newItems += control.GetShopNewItemCount(control.meleeShop, 1);
		newItems += control.GetShopNewItemCount(control.rangedShop, 2);
		newItems += control.GetShopNewItemCount(control.magicShop, 3);
		newItems += control.GetShopNewItemCount(control.itemsShop, 4);
		newItems += control.GetShopNewItemCount(control.armorShop, 5);
		// The inventory badge shows the total across all five shops.
		control.SetNewCount(0, newItems);
	}

	internal virtual void ShowInventoryObject(InventoryObject obj)
	{
		InventoryCell cell = null;
		InventoryItem item = null;
		GameWeapon weapon = null;
		if (obj.cellIndex < 0)
		{
			return;
		}
		cell = cells[obj.cellIndex];
		cell.Clear();
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			cell.SetItem(obj.itemObject);
			weapon = GetWeapon(item);
			if (obj.GetQuantity() > 1)
			{
				cell.SetQuantity(obj.GetQuantity());
			}
			else
			{
				cell.SetQuantity(0);
			}
			cell.SetUnlockLevel(item.unlockLevel, GetPlayerLevel() < item.unlockLevel);
			// The second flag marks a melee weapon whose durability is at or below 75% of its
			// maximum.
			cell.SetEquiped(obj.equiped, !RuntimeServices.EqualityOperator(weapon, null) && weapon.melee && IsNeedRepair(weapon, obj));
		}
		cell.Show(true);
	}

	/// <summary>
	/// Moves the highlight frame onto the chosen cell and copies the object into selectedObject.
	/// Because it is a copy, callers reselect after changing a slot so the details panel stays
	/// current. It resets selectedQuantity, which counts units bought while this selection lasts.
	/// </summary>
	internal virtual void SetSelectedObject(InventoryObject obj)
	{
		if (RuntimeServices.EqualityOperator(obj, null))
		{
			selectedObject.Clear();
			selectedFrame.SetActive(false);
		}
		else
		{
			// The object's cellIndex must index into `cells`; only the frame move is skipped when
			// that cell has no frameGUI.
			if (cells[obj.cellIndex].frameGUI != null)
			{
				selectedFrame.SetActive(obj.itemIndex >= 0);
				float x = cells[obj.cellIndex].frameGUI.gameObject.transform.position.x;
				Vector3 position = selectedFrame.transform.position;
				position.x = x;
				selectedFrame.transform.position = position;
				float y = cells[obj.cellIndex].frameGUI.gameObject.transform.position.y;
				Vector3 position2 = selectedFrame.transform.position;
				position2.y = y;
				selectedFrame.transform.position = position2;
			}
			selectedObject.Copy(obj);
			selectedQuantity = 0;
		}
		UpdateMenuState();
	}

	/// <summary>
	/// Draws the detail panel in the cell that selectedObject names. In the shop it shows how many
	/// units were bought so far, and in the inventory it shows the held quantity and equipped
	/// state. The info text is replaced with an empty string while the item is locked.
	/// </summary>
	internal virtual void ShowSelectedObject()
	{
		InventoryCell cell = null;
		InventoryItem item = null;
		GameWeapon weapon = null;
		GameArmor armor = null;
		string info = null;
		InventoryObject obj = selectedObject;
		bool isLocked = default(bool);
		if (obj.cellIndex < 0)
		{
			return;
		}
		cell = cells[obj.cellIndex];
		cell.Clear();
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			cell.SetItem(obj.itemObject);
			weapon = GetWeapon(item);
			if (mode == modeShop)
			{
				cell.SetQuantity(selectedQuantity);
				cell.SetNew(GetPlayerLevel() == item.unlockLevel);
			}
			else
			{
				cell.SetQuantity(obj.GetQuantity());
				cell.SetEquiped(obj.equiped, !RuntimeServices.EqualityOperator(weapon, null) && weapon.melee && IsNeedRepair(weapon, obj));
			}
			isLocked = GetPlayerLevel() < item.unlockLevel;
			cell.SetUnlockLevel(item.unlockLevel, isLocked);
			cell.SetPrice((!isLocked) ? GetPrice(obj) : -1, item.priceType);
			if (RuntimeServices.EqualityOperator(weapon, null))
			{
				if (item.type == InventoryType.Health)
				{
					info = RuntimeServices.op_Addition("Recovery: ", item.health);
				}
				else if (item.type == InventoryType.Magic)
				{
					info = RuntimeServices.op_Addition("Restore: ", item.magic);
				}
				else if (item.type == InventoryType.Armor)
				{
					// Armor stats come from the player's armor table, looked up by the item's
					// armorIndex.
					armor = player.weapon.armors[item.armorIndex];
					info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Armor: ", armor.defense.GetMinValue()), "\nDurability: "), armor.durability);
				}
				else if (item.type == InventoryType.Ammo && mode == modeShop)
				{
					if (item.isBowAmmo)
					{
						info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(info, "Arrows: "), obj.GetQuantity());
					}
				}
				else if (item.type == InventoryType.Booster)
				{
					// Each known bonus code has its own fixed description. Any other code falls
					// back to the item's own info text.
					if (item.bonus == 1)
					{
						info = "Attack: x2\nWeapons: Magic\nStaff";
					}
					else if (item.bonus == 2)
					{
						info = "Attack: x2\nWeapons: Melee,\nThrowing";
					}
					else if (item.bonus == 4)
					{
						info = "Attack: x2\nWeapons: Bow";
					}
					else if (item.bonus == 5)
					{
						info = "Health: 200\nAttack: x2\nWeapons: Bow";
					}
					else if (item.bonus == 6)
					{
						info = "Defense: +10\nAttack: x2\nWeapons: Melee,\nThrowing";
					}
					else if (item.bonus == 7)
					{
						info = "Health: 200\nAttack: x2\nWeapons: Magic\nStaff";
					}
					else
					{
						info = item.info;
					}
				}
				else
				{
					info = item.info;
				}
			}
			else if (item.type == InventoryType.Weapon)
			{
				info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Damage: ", weapon.damage.GetMinValue()), "-"), weapon.damage.GetMaxValue()), "\nRange: "), weapon.range);
				if (weapon.melee)
				{
					// For melee weapons the stored value is the durability, and 0 shows as Broken.
					if (obj.GetValue() == 0)
					{
						info = RuntimeServices.op_Addition(info, "\nBroken");
					}
					else
					{
						info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(info, "\nDurability: "), obj.GetValue());
						info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(info, "\nRepair: "), obj.GetWeaponRepairPrice());
					}
				}
				else if (weapon.throwing && mode == modeShop)
				{
					info = RuntimeServices.op_Addition(RuntimeServices.op_Addition(info, "\nQuantity: "), obj.GetQuantity());
				}
			}
			cell.SetName(item.name);
			cell.SetInfo((!isLocked) ? info : string.Empty);
		}
		cell.Show(true);
	}

	/// <summary>
	/// If the player is short of the currency, it opens MoreMoneyControl with the shortfall and a
	/// flag saying whether money or diamonds are needed. Otherwise it checks CanBuy and adds the
	/// stack to the inventory. Currency is taken only when AddToInventory places something, using
	/// the price in shop mode, which is the unit price times the stack quantity.
	/// </summary>
	internal virtual void BuyItem()
	{
		float price = default(float);
		InventoryObject obj = null;
		InventoryItem item = null;
		bool isFirstPurchase = default(bool);
		int collectCount = default(int);
		if (shopIndex < 0 || shopIndex >= shop.Length)
		{
			return;
		}
		obj = shop[shopIndex];
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			if (IsNeedMoneyOrDiamonds(obj) > 0)
			{
				MoreMoneyControl.Execute(IsNeedMoneyOrDiamonds(obj), item.priceType == PriceType.Money, gameObject);
			}
			else if (CanBuy(obj))
			{
				price = GetPrice(obj);
				if (AddToInventory(obj.itemIndex, obj.GetQuantity()))
				{
					if (item.priceType == PriceType.Money)
					{
						AddMoney(-price);
					}
					else if (item.priceType == PriceType.BlueDiamond)
					{
						AddBlueDiamonds(-price);
					}
					// Only the first purchase made while this item stays selected is reported to
					// analytics.
					isFirstPurchase = selectedQuantity == 0;
					selectedQuantity += obj.GetQuantity();
					if (item.type == InventoryType.Weapon)
					{
						// Compares the collection count before and after unlocking the weapon, and
						// shows the achievement message only if the unlock raised it.
						collectCount = PlayerProfileControl.AchievementCollectCount();
						player.weapon.UnlockWeapon(item.weaponIndex);
						PlayerProfileControl.UpdateAchievements();
						if (collectCount != PlayerProfileControl.AchievementCollectCount())
						{
							PlayerProfileControl.UpdateNewCollectCount();
							MessageControl.ShowAchievementMessage();
						}
					}
					// AddToInventory moves inventoryIndex to the new slot and sets isNewItem when
					// it used an empty slot, which lets IsNeedEquip auto-equip the first copy of a
					// weapon, ammo or armor.
					if (IsNeedEquip())
					{
						Equip(1);
					}
					if (isFirstPurchase)
					{
						AnalyticsControl.SetPurchaseStats(item.name);
					}
				}
				UpdateMenuState();
			}
		}
	}

	internal virtual void SellItem()
	{
		float price = default(float);
		InventoryObject obj = null;
		InventoryItem item = null;
		if (inventoryIndex < 0 || inventoryIndex >= inventory.Length)
		{
			return;
		}
		obj = inventory[inventoryIndex];
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			// In inventory mode GetPrice is the floored unit price times sellMultiplier. The sale
			// credits that amount once, and RemoveFromInventory takes a single unit off the stack.
			price = GetPrice(obj);
			if (item.priceType == PriceType.Money)
			{
				AddMoney(price);
			}
			else if (item.priceType == PriceType.BlueDiamond)
			{
				AddBlueDiamonds(price);
			}
			RemoveFromInventory(inventoryIndex);
			// Reselects the same slot. If the stack is now empty, the selection shows the cleared
			// slot.
			SelectInventoryItem(inventoryIndex);
			UpdateMenuState();
		}
	}

	public virtual void ShowRepairMeleeWeapon()
	{
		InventoryObject obj = null;
		InventoryItem item = null;
		float price = default(float);
		float procent = default(float);
		GameWeapon weapon = null;
		if (inventoryIndex < 0 || inventoryIndex >= inventory.Length)
		{
			return;
		}
		obj = inventory[inventoryIndex];
		item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			weapon = GetWeapon(item);
			price = obj.GetWeaponRepairPrice();
			// The fraction of durability that is missing. A value of 30 out of a maximum of 120
			// gives 1 - 30/120 = 0.75, which goes to the repair dialog together with the repair
			// price.
			procent = 1f - 1f * obj.GetValue() / weapon.GetShotMax();
			RepairControl.Activate(gameObject, price, 0, procent);
		}
	}

	/// <summary>
	/// A melee weapon needs repair at or below 75% durability. With a maximum of 120, a value of 90
	/// or less qualifies.
	/// </summary>
	private bool IsNeedRepair(GameWeapon weapon, InventoryObject obj)
	{
		return weapon.melee && !(obj.GetValue() > weapon.GetShotMax() * 0.75f);
	}

	private int Repair(GameWeapon weapon, InventoryObject obj, int procent)
	{
		int newValue = 0;
		if (weapon.melee)
		{
			// Adds `procent` percent of the maximum using integer arithmetic, capped at the
			// maximum. A value of 30 with a maximum of 120 and procent 50 becomes 30 + 60 = 90.
			// Weapons that are not melee return 0.
			newValue = obj.GetValue() + weapon.GetShotMax() * procent / 100;
			if (newValue > weapon.GetShotMax())
			{
				newValue = weapon.GetShotMax();
			}
		}
		return newValue;
	}

	/// <summary>
	/// Reached through RepairWeaponInventory. It restores durability on the selected slot and
	/// always charges `price` in money, whatever the item's price type. It also awards the slot's
	/// scores.
	/// </summary>
	public virtual void RepairMeleeWeapon(int procent, float price)
	{
		InventoryObject obj = null;
		InventoryItem item = null;
		GameWeapon weapon = null;
		if (inventoryIndex < 0 || inventoryIndex >= inventory.Length)
		{
			return;
		}
		obj = inventory[inventoryIndex];
		if (!RuntimeServices.EqualityOperator(obj, null))
		{
			item = obj.GetItem();
		}
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			weapon = GetWeapon(item);
			if (!RuntimeServices.EqualityOperator(weapon, null))
			{
				obj.SetValue(Repair(weapon, obj, procent));
			}
			AddMoney(-price);
			AddScores(inventoryIndex);
			SelectInventoryItem(inventoryIndex);
			UpdateMenuState();
		}
	}

	/// <summary>
	/// A value of -1 toggles the equipped state. Reselecting afterwards refreshes the copied
	/// selection.
	/// </summary>
	internal virtual void EquipItem(int equip)
	{
		Equip(equip);
		SelectInventoryItem(inventoryIndex);
		UpdateMenuState();
	}

	/// <summary>
	/// Returns true only right after AddToInventory put a new weapon, ammo or armor stack in an
	/// empty slot that is now selected, and only if the item is unlocked. It returns false if any
	/// other slot holds an item with the same equipIndex (ammo or armor) or the same weaponIndex
	/// (weapon). It clears isNewItem whenever it gets that far.
	/// </summary>
	internal virtual bool IsNeedEquip()
	{
		InventoryItem inventoryItem = null;
		InventoryItem item = null;
		int i = default(int);
		if (inventoryIndex < 0 || inventoryIndex >= inventory.Length || inventory[inventoryIndex].itemIndex == -1)
		{
			return false;
		}
		inventoryItem = inventory[inventoryIndex].GetItem();
		if (RuntimeServices.EqualityOperator(inventoryItem, null))
		{
			return false;
		}
		if (inventoryItem.type != InventoryType.Ammo && inventoryItem.type != InventoryType.Weapon && inventoryItem.type != InventoryType.Armor)
		{
			return false;
		}
		if (!CanEquip(inventory[inventoryIndex]))
		{
			return false;
		}
		if (!isNewItem)
		{
			return false;
		}
		isNewItem = false;
		for (i = 0; i < inventory.Length; i++)
		{
			item = inventory[i].GetItem();
			if (RuntimeServices.EqualityOperator(item, null) || i == inventoryIndex)
			{
				continue;
			}
			if (inventoryItem.type == InventoryType.Ammo || inventoryItem.type == InventoryType.Armor)
			{
				if (item.equipIndex == inventoryItem.equipIndex)
				{
					return false;
				}
			}
			else if (inventoryItem.type == InventoryType.Weapon && item.weaponIndex == inventoryItem.weaponIndex)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Needs inventoryIndex in range; Equip checks this before calling. It returns true when
	/// another equipped stack of the same item still has room.
	/// </summary>
	internal virtual bool IsCanCollect()
	{
		int i = default(int);
		int itemIndex = default(int);
		itemIndex = inventory[inventoryIndex].itemIndex;
		i = 0;
		for (; i < inventory.Length; i++)
		{
			if (i != inventoryIndex && inventory[i].equiped && inventory[i].itemIndex == itemIndex && !IsItemFull(inventory[i]))
			{
				return true;
			}
		}
		return false;
	}

	internal virtual void Equip(int equip)
	{
		InventoryObject obj = null;
		InventoryItem item = null;
		InventoryItem objItem = null;
		int bowIndex = -1;
		int ammoIndex = -1;
		int i = default(int);
		int j = default(int);
		if (inventoryIndex < 0 || inventoryIndex >= inventory.Length)
		{
			return;
		}
		obj = inventory[inventoryIndex];
		if (!RuntimeServices.EqualityOperator(obj, null))
		{
			item = obj.GetItem();
		}
		if (RuntimeServices.EqualityOperator(item, null))
		{
			return;
		}
		// Merging: it zeroes the quantity so RemoveFromInventory clears the slot, then re-adds the
		// units. AddToInventory fills equipped stacks first, so the units move into the equipped
		// stack.
		if (IsCanCollect())
		{
			i = obj.itemIndex;
			j = obj.GetQuantity();
			inventory[inventoryIndex].SetQuantity(0);
			RemoveFromInventory(inventoryIndex);
			AddToInventory(i, j);
		}
		else if (item.type == InventoryType.Weapon || item.type == InventoryType.Ammo || item.type == InventoryType.Armor)
		{
			if (equip < 0)
			{
				obj.equiped = !obj.equiped;
			}
			else
			{
				obj.equiped = equip > 0;
			}
			i = 0;
			for (; i < inventory.Length; i++)
			{
				objItem = inventory[i].GetItem();
				if (!RuntimeServices.EqualityOperator(objItem, null))
				{
					// Equipping an item unequips every other slot that shares its non-negative
					// equipIndex, so each slot type holds at most one equipped item.
					if (obj.equiped && !RuntimeServices.EqualityOperator(inventory[i], obj) && objItem.equipIndex >= 0 && objItem.equipIndex == item.equipIndex)
					{
						inventory[i].equiped = false;
					}
					if (inventory[i].equiped)
					{
						if (objItem.isBowAmmo)
						{
							ammoIndex = i;
						}
						else if (objItem.isBow)
						{
							bowIndex = i;
						}
					}
				}
			}
			if (bowIndex >= 0 && ammoIndex >= 0)
			{
				// Writes the equipped bow's weaponIndex into the equipped ammo's item, which lets
				// GetWeaponValue and UpdateItems count that ammo as the bow's shots.
				inventory[ammoIndex].GetItem().weaponIndex = inventory[bowIndex].GetItem().weaponIndex;
			}
		}
		else if (item.type == InventoryType.Health)
		{
			// A potion is used up only when the player accepts it. AddScores runs before
			// RemoveFromInventory because removing the last unit clears the slot, and AddScores
			// ignores empty slots.
			if (player.AddLife(item.health))
			{
				AddScores(inventoryIndex);
				RemoveFromInventory(inventoryIndex);
			}
		}
		else if (item.type == InventoryType.Magic)
		{
			if (player.AddMagic(item.magic))
			{
				AddScores(inventoryIndex);
				RemoveFromInventory(inventoryIndex);
			}
		}
		else if (item.type == InventoryType.Booster && item.bonus >= 0)
		{
			BonusControl.SelectBonus(item.bonus);
			BonusControl.ActivateSelectedBonus();
			GameManager.game.UpdateBonuses(0);
			AddScores(inventoryIndex);
			RemoveFromInventory(inventoryIndex);
			// The inventory menu stays open only when the activated bonus has no timer.
			GameManager.game.ShowInventoryMenu(!BonusControl.IsBonusTimer(item.bonus));
		}
	}

	internal virtual void BuyMoreDiamonds()
	{
		StoreControl.Activate(gameObject, true, "Inventory");
	}

	internal virtual GameWeapon GetWeapon(InventoryItem item)
	{
		// Returns null for items without a valid weaponIndex into the player's weapon table.
		return (RuntimeServices.EqualityOperator(item, null) || item.weaponIndex < 0 || item.weaponIndex >= player.weapon.weapons.Length) ? null : player.weapon.weapons[item.weaponIndex];
	}

	/// <summary>
	/// In the shop: unit price times quantity, so 30 times 5 gives 150. In the inventory: unit
	/// price times sellMultiplier, so 25 gives 2.5, floored to 2. Any positive result below 1
	/// becomes 1, so 7 gives 0.7 and is raised to 1. A price of 0 stays 0.
	/// </summary>
	internal virtual float GetPrice(InventoryObject obj)
	{
		float price = 0f;
		price = obj.GetPrice();
		if (mode == modeInventory)
		{
			price *= sellMultiplier;
		}
		else
		{
			price *= obj.GetQuantity();
		}
		if (price > 0.0 && price < 1.0)
		{
			price = 1f;
		}
		return Mathf.Floor(price);
	}

	/// <summary>
	/// Returns how much currency is missing, truncated to int, or 0 when there is enough. With 80
	/// money and a price of 150 it returns 70. Items with no price type return 0.
	/// </summary>
	internal virtual int IsNeedMoneyOrDiamonds(InventoryObject obj)
	{
		InventoryItem item = obj.GetItem();
		int delta = default(int);
		if (RuntimeServices.EqualityOperator(item, null))
		{
			return 0;
		}
		if (item.priceType == PriceType.Money)
		{
			delta = (int) (GetMoney() - GetPrice(obj));
			return (delta >= 0) ? 0 : (-delta);
		}
		if (item.priceType == PriceType.BlueDiamond)
		{
			delta = (int) (GetBlueDiamond() - GetPrice(obj));
			return (delta >= 0) ? 0 : (-delta);
		}
		return 0;
	}

	/// <summary>
	/// Requires the item to be unlocked and the whole stack to fit in the inventory.
	/// </summary>
	internal virtual bool CanBuy(InventoryObject obj)
	{
		InventoryItem item = obj.GetItem();
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			if (item.unlockLevel > GetPlayerLevel())
			{
				return false;
			}
			if (CanAddToInventory(obj.itemIndex, obj.GetQuantity()))
			{
				return true;
			}
		}
		return false;
	}

	internal virtual bool CanEquip(InventoryObject obj)
	{
		// Requires a real item with a non-empty name whose unlock level has been reached.
		return obj.itemIndex >= 0 && items[obj.itemIndex].name != string.Empty && items[obj.itemIndex].unlockLevel <= GetPlayerLevel();
	}

	/// <summary>
	/// Temporarily loads the slot's durability into the live weapon and restores the old shot count
	/// afterwards, so the player's current weapon keeps its state.
	/// </summary>
	internal virtual bool IsNeedRepair(InventoryObject obj)
	{
		GameWeapon weapon = null;
		InventoryItem item = obj.GetItem();
		int saveShotValue = default(int);
		bool needRepair = default(bool);
		if (!RuntimeServices.EqualityOperator(item, null))
		{
			weapon = GetWeapon(item);
		}
		if (RuntimeServices.EqualityOperator(weapon, null))
		{
			return false;
		}
		else
		{
			saveShotValue = weapon.GetShotCount();
			weapon.SetShotCount(obj.GetValue());
			needRepair = !RuntimeServices.EqualityOperator(weapon, null) && IsNeedRepair(weapon, obj);
			weapon.SetShotCount(saveShotValue);
			return needRepair;
		}
	}

	/// <summary>
	/// Hiding and disabling always go together.
	/// </summary>
	internal virtual void HideMenu(string menuName, bool yes)
	{
		menu.HideMenuItem(menuName, yes);
		menu.DisableMenuItem(menuName, yes);
	}

	internal virtual void UpdateMenuState()
	{
		bool empty = default(bool);
		InventoryType type = default(InventoryType);
		empty = selectedObject.itemIndex < 0;
		// Equipped items cannot be sold. When nothing is selected, every action is hidden.
		HideMenu("Sell", mode == modeShop || empty || selectedObject.equiped);
		HideMenu("Buy", mode == modeInventory || empty);
		HideMenu("Equip", mode == modeShop || empty);
		HideMenu("Repair", mode == modeShop || empty);
		if (!empty)
		{
			if (mode == modeShop)
			{
				menu.DisableMenuItem("Buy", !CanBuy(selectedObject));
			}
			else
			{
				type = items[selectedObject.itemIndex].type;
				if (type == InventoryType.Weapon)
				{
					HideMenu("Repair", !IsNeedRepair(selectedObject));
				}
				else
				{
					HideMenu("Repair", true);
				}
				if (type == InventoryType.Key)
				{
					HideMenu("Equip", true);
				}
				else if (type == InventoryType.Health || type == InventoryType.Magic || type == InventoryType.Booster)
				{
					// Consumables relabel Equip as Use. It is disabled when life or magic is
					// already full, or when the selected bonus is already running.
					menu.SetMenuItemText("Equip", "Use");
					if (type == InventoryType.Health)
					{
						menu.DisableMenuItem("Equip", player.GetLife() == player.GetMaxLife());
					}
					else if (type == InventoryType.Magic)
					{
						menu.DisableMenuItem("Equip", player.GetMagic() == player.GetMaxMagic());
					}
					else if (type == InventoryType.Booster)
					{
						menu.DisableMenuItem("Equip", BonusControl.IsSelectedBonusActivated());
					}
				}
				else
				{
					menu.DisableMenuItem("Equip", !CanEquip(selectedObject));
					if (selectedObject.equiped)
					{
						menu.SetMenuItemText("Equip", "Unequip");
					}
					else
					{
						menu.SetMenuItemText("Equip", "Equip");
					}
				}
				// Items worth nothing are offered as Drop instead of Sell.
				if (GetPrice(selectedObject) == 0)
				{
					menu.SetMenuItemText("Sell", "Drop");
				}
				else
				{
					menu.SetMenuItemText("Sell", "Sell");
				}
			}
		}
	}

	/// <summary>
	/// Runs every frame from ShowInventory. While the selected booster's bonus is active the button
	/// shows a Wait countdown; otherwise UpdateMenuState restores the normal label.
	/// </summary>
	private void UpdateBoosterMenu()
	{
		if (selectedObject.itemIndex < 0 || selectedObject.itemIndex >= items.Length)
		{
			return;
		}
		if (items[selectedObject.itemIndex].type == InventoryType.Booster)
		{
			if (BonusControl.IsSelectedBonusActivated())
			{
				menu.SetMenuItemText("Equip", RuntimeServices.op_Addition(LanguageControl.Translate("Wait "), GameUtils.TimeToStr(BonusControl.GetSelectedBonusTimer())));
			}
			else
			{
				UpdateMenuState();
			}
		}
	}

	/// <summary>
	/// Returns the first object placed in the given cell, or -1 if there is none.
	/// </summary>
	internal virtual int FindIndex(int cellIndex, InventoryObject[] objects)
	{
		int i = default(int);
		i = 0;
		for (; i < objects.Length; i++)
		{
			if (objects[i].cellIndex == cellIndex)
			{
				return i;
			}
		}
		return -1;
	}

	internal virtual void AddScores(int i)
	{
		if (i < 0 || i >= inventory.Length || inventory[i].itemIndex == -1)
		{
			return;
		}
		inventory[i].AddScores();
	}

	/// <summary>
	/// Takes off one unit, and clears the slot once the quantity reaches 0 or below. A slot already
	/// at 0 is cleared without being decremented, which the merge in Equip relies on.
	/// </summary>
	internal virtual void RemoveFromInventory(int i)
	{
		if (i < 0 || i >= inventory.Length || inventory[i].itemIndex == -1)
		{
			return;
		}
		if (inventory[i].GetQuantity() > 0)
		{
			inventory[i].SetQuantity(inventory[i].GetQuantity() - 1);
		}
		if (inventory[i].GetQuantity() <= 0)
		{
			inventory[i].Clear();
		}
	}

	/// <summary>
	/// Empty slots never count as full. Melee and ranged weapons always count as full, so they
	/// never stack. Throwing weapons are full at the weapon's shot maximum, and other items at
	/// maxQuantity.
	/// </summary>
	internal virtual bool IsItemFull(InventoryObject obj)
	{
		InventoryItem item = null;
		GameWeapon weapon = null;
		if (obj.itemIndex == -1)
		{
			return false;
		}
		item = items[obj.itemIndex];
		if (item.type == InventoryType.Weapon)
		{
			weapon = GetWeapon(item);
			return (weapon.melee || weapon.ranged) ? true : (obj.GetQuantity() == weapon.GetShotMax());
		}
		return obj.GetQuantity() == item.maxQuantity;
	}

	/// <summary>
	/// Dry run of the placement that changes nothing. It visits slots in array order and accepts
	/// empty slots or non-full stacks of the item. With maxQuantity 10, a stack of 7 and a request
	/// of 5, the stack takes 3 and the next fitting slot takes the remaining 2.
	/// </summary>
	internal virtual bool CanAddToInventory(int index, int quantity)
	{
		int newQuantity = default(int);
		int i = default(int);
		InventoryItem item = null;
		if (index < 0 || index >= items.Length || quantity <= 0)
		{
			return false;
		}
		item = items[index];
		newQuantity = quantity;
		i = 0;
		for (; i < inventory.Length && newQuantity > 0; i++)
		{
			if (inventory[i].itemIndex == -1 || (inventory[i].itemIndex == index && !IsItemFull(inventory[i])))
			{
				if (inventory[i].GetQuantity() + newQuantity <= item.maxQuantity)
				{
					newQuantity = 0;
				}
				else
				{
					newQuantity = inventory[i].GetQuantity() + newQuantity - item.maxQuantity;
				}
			}
		}
		return newQuantity == 0;
	}

	/// <summary>
	/// Places the units in three passes: equipped non-full stacks of the item, then any non-full
	/// stacks, then empty slots. Overflow above maxQuantity carries to the next slot. With
	/// maxQuantity 10, an equipped stack of 8 and 5 added, that stack reaches 10 and 3 go on. It
	/// returns true when at least one unit was placed, even if some did not fit.
	/// </summary>
	internal virtual bool AddToInventory(int index, int quantity)
	{
		int tempQuantity = default(int);
		int i = default(int);
		InventoryItem item = null;
		if (index < 0 || index >= items.Length || quantity <= 0)
		{
			return false;
		}
		isNewItem = false;
		item = items[index];
		tempQuantity = quantity;
		i = 0;
		for (; i < inventory.Length && quantity > 0; i++)
		{
			if (inventory[i].equiped && inventory[i].itemIndex == index && !IsItemFull(inventory[i]))
			{
				inventory[i].SetQuantity(inventory[i].GetQuantity() + quantity);
				if (inventory[i].GetQuantity() <= item.maxQuantity)
				{
					quantity = 0;
				}
				else
				{
					quantity = inventory[i].GetQuantity() - item.maxQuantity;
					inventory[i].SetQuantity(item.maxQuantity);
				}
			}
		}
		i = 0;
		for (; i < inventory.Length && quantity > 0; i++)
		{
			if (inventory[i].itemIndex == index && !IsItemFull(inventory[i]))
			{
				inventory[i].SetQuantity(inventory[i].GetQuantity() + quantity);
				if (inventory[i].GetQuantity() <= item.maxQuantity)
				{
					quantity = 0;
				}
				else
				{
					quantity = inventory[i].GetQuantity() - item.maxQuantity;
					inventory[i].SetQuantity(item.maxQuantity);
				}
			}
		}
		i = 0;
		for (; i < inventory.Length && quantity > 0; i++)
		{
			if (inventory[i].itemIndex == -1 && !IsItemFull(inventory[i]))
			{
				// Only this third pass marks the addition as new and moves the selection, so
				// IsNeedEquip applies only to brand-new stacks.
				isNewItem = true;
				inventory[i].SetQuantity(quantity);
				inventoryIndex = i;
				if (inventory[i].GetQuantity() <= item.maxQuantity)
				{
					quantity = 0;
				}
				else
				{
					quantity = inventory[i].GetQuantity() - item.maxQuantity;
					inventory[i].SetQuantity(item.maxQuantity);
				}
				inventory[i].AddItemObject(index);
				if (item.type == InventoryType.Health)
				{
					// Potions store their restore amount as the slot value.
					inventory[i].SetValue(item.health);
				}
				else if (item.type == InventoryType.Magic)
				{
					inventory[i].SetValue(item.magic);
				}
			}
		}
		return tempQuantity != quantity;
	}

	/// <summary>
	/// Returns the quantity of the first slot holding the key, or 0 if no slot holds it.
	/// </summary>
	internal virtual int GetKeyCount(int keyIndex)
	{
		int i = default(int);
		int index = default(int);
		i = 0;
		for (; i < inventory.Length; i++)
		{
			index = inventory[i].itemIndex;
			if (index >= 0 && index < items.Length && items[index].keyIndex == keyIndex)
			{
				return inventory[i].GetQuantity();
			}
		}
		return 0;
	}

	/// <summary>
	/// Gives the value that player.EquipWeapon receives for a weapon: the stack quantity for
	/// throwing weapons or for bow ammo when a matching bow is equipped, the durability for melee
	/// weapons, -1 for magical weapons, and 0 when nothing equipped matches.
	/// </summary>
	internal virtual int GetWeaponValue(int weaponIndex)
	{
		int i = default(int);
		InventoryItem item = null;
		GameWeapon weapon = null;
		bool isBow = false;
		i = 0;
		for (; i < inventory.Length; i++)
		{
			if (inventory[i].equiped)
			{
				item = inventory[i].GetItem();
				if (!RuntimeServices.EqualityOperator(item, null) && item.weaponIndex == weaponIndex && item.isBow)
				{
					isBow = true;
					break;
				}
			}
		}
		i = 0;
		for (; i < inventory.Length; i++)
		{
			item = inventory[i].GetItem();
			if (!RuntimeServices.EqualityOperator(item, null))
			{
				weapon = GetWeapon(item);
			}
			else
			{
				weapon = null;
			}
			if (!RuntimeServices.EqualityOperator(weapon, null) && item.weaponIndex == weaponIndex && inventory[i].equiped)
			{
				if (weapon.throwing || (item.isBowAmmo && isBow))
				{
					return inventory[i].GetQuantity();
				}
				if (weapon.melee)
				{
					return inventory[i].GetValue();
				}
				if (weapon.magical)
				{
					return -1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Pushes inventory state to the player. Keys are copied from id 1 until the player reports a
	/// negative count or id 100 is reached. Armor is reset with -1 and then set from each equipped
	/// armor in order. Every weapon gets its value from GetWeaponValue.
	/// </summary>
	internal virtual void UpdatePlayer()
	{
		int i = 1;
		InventoryItem item = null;
		for (; player.GetKeyCount(i) >= 0 && i < 100; i++)
		{
			player.SetKeyCount(i, GetKeyCount(i));
		}
		player.ChangeArmor(-1);
		i = 0;
		for (; i < inventory.Length; i++)
		{
			if (inventory[i].equiped)
			{
				item = inventory[i].GetItem();
				if (!RuntimeServices.EqualityOperator(item, null) && item.type == InventoryType.Armor)
				{
					player.ChangeArmor(item.armorIndex);
				}
			}
		}
		i = 0;
		for (; i < player.weapon.weapons.Length; i++)
		{
			player.EquipWeapon(i, GetWeaponValue(i));
		}
	}

	/// <summary>
	/// The reverse of UpdatePlayer: it copies shot counts back into equipped throwing and bow-ammo
	/// stacks and melee durability, and key counts into unequipped key slots. Any slot left with
	/// quantity 0 or less is then cleared, and the selection moves to it.
	/// </summary>
	internal virtual void UpdateItems()
	{
		int i = default(int);
		GameWeapon weapon = null;
		InventoryItem item = null;
		bool isBow = false;
		i = 0;
		for (; i < inventory.Length; i++)
		{
			if (inventory[i].equiped)
			{
				item = inventory[i].GetItem();
				if (!RuntimeServices.EqualityOperator(item, null) && item.isBow)
				{
					isBow = true;
					break;
				}
			}
		}
		i = 0;
		for (; i < inventory.Length; i++)
		{
			item = inventory[i].GetItem();
			if (!RuntimeServices.EqualityOperator(item, null))
			{
				if (inventory[i].equiped)
				{
					weapon = GetWeapon(item);
					if (!RuntimeServices.EqualityOperator(weapon, null))
					{
						if (weapon.throwing || (item.isBowAmmo && isBow))
						{
							inventory[i].SetQuantity(weapon.GetShotCount());
						}
						else if (weapon.melee)
						{
							inventory[i].SetValue(weapon.GetShotCount());
						}
					}
				}
				else if (item.keyIndex >= 0)
				{
					inventory[i].SetQuantity(player.GetKeyCount(item.keyIndex));
				}
				if (inventory[i].itemIndex >= 0 && inventory[i].GetQuantity() <= 0)
				{
					inventoryIndex = i;
					RemoveFromInventory(inventoryIndex);
				}
			}
		}
	}

	internal virtual void NextBestWeapon()
	{
		InventoryItem item = null;
		if (inventoryIndex >= 0 && inventoryIndex < inventory.Length && inventory[inventoryIndex].equiped)
		{
			item = inventory[inventoryIndex].GetItem();
			if (!RuntimeServices.EqualityOperator(item, null) && player.weapon.IsWeaponActive(item.weaponIndex))
			{
				player.ChangeWeapon(item.weaponIndex);
			}
			else
			{
				player.weapon.NextBestWeapon();
			}
		}
		else
		{
			player.weapon.NextBestWeapon();
		}
	}

	/// <summary>
	/// Any index below -1 hides the weapon. An inactive index falls back to NextBestWeapon.
	/// </summary>
	internal virtual void ChangeWeapon(int index)
	{
		if (index < -1)
		{
			player.ChangeWeapon(-1);
		}
		else if (player.weapon.IsWeaponActive(index))
		{
			player.ChangeWeapon(index);
		}
		else
		{
			NextBestWeapon();
		}
	}

	internal virtual void ShowWeapon(bool yes)
	{
		if (!yes)
		{
			// -2 is the hide request that ChangeWeapon recognises.
			ChangeWeapon(-2);
		}
		else
		{
			ChangeWeapon(savedWeaponIndex);
		}
	}

	public static float GetBlueDiamond()
	{
		return GameUtils.GetFloat(blueDiamond);
	}

	public static void SetBlueDiamond(float newDiamond)
	{
		blueDiamond = GameUtils.SetFloat(newDiamond);
	}

	public static float GetMoney()
	{
		return GameUtils.GetFloat(money);
	}

	public static void SetMoney(float newMoney)
	{
		money = GameUtils.SetFloat(newMoney);
	}

	public static void AddMoney(float m)
	{
		SetMoney(GetMoney() + m);
	}

	public static void AddBlueDiamonds(float d)
	{
		SetBlueDiamond(GetBlueDiamond() + d);
	}

	public static int GetPlayerLevel()
	{
		return GameUtils.GetInt(playerLevel);
	}

	/// <summary>
	/// Truncates the float level. SetPlayerXP does the same.
	/// </summary>
	public static void SetPlayerLevel(float newLevel)
	{
		playerLevel = GameUtils.SetInt((int) newLevel);
	}

	public static int GetPlayerXP()
	{
		return GameUtils.GetInt(playerXP);
	}

	public static void SetPlayerXP(float newXP)
	{
		playerXP = GameUtils.SetInt((int) newXP);
	}

	/// <summary>
	/// Raises the level until XP is below the next threshold, so AddXP(0) rebuilds the level from
	/// stored XP. If the thresholds for levels 1, 2 and 3 were 100, 200 and 300, then 250 XP at
	/// level 1 would end at level 3.
	/// </summary>
	public static void AddXP(float xp)
	{
		float nextXP = default(float);
		SetPlayerXP(GetPlayerXP() + xp);
		nextXP = GameMechanics.GetPlayerXP(GetPlayerLevel());
		while (GetPlayerXP() >= nextXP)
		{
			SetPlayerLevel(GetPlayerLevel() + 1);
			nextXP = GameMechanics.GetPlayerXP(GetPlayerLevel());
		}
	}

	public static void LevelUp()
	{
		// Sets XP to exactly the current level's threshold before stepping up one level.
		SetPlayerXP(GameMechanics.GetPlayerXP(GetPlayerLevel()));
		SetPlayerLevel(GetPlayerLevel() + 1);
	}

	/// <summary>
	/// Debug builds reset everything to the start values. Beta builds reset money and diamonds.
	/// Other builds only raise money and diamonds to the start minimums. Builds that are not debug
	/// then set level and XP to 0. All slots are emptied in every case.
	/// </summary>
	public static void ClearInventory()
	{
		int i = default(int);
		if (GameDebug.IsDebugBuild())
		{
			SetMoney(GameMechanics.GetStartMoney());
			SetBlueDiamond(GameMechanics.GetStartBlueDiamonds());
			SetPlayerLevel(GameMechanics.GetStartPlayerLevel());
			SetPlayerXP(GameMechanics.GetPlayerXP(GetPlayerLevel()));
		}
		else
		{
			if (GameDebug.IsBetaBuild())
			{
				SetMoney(GameMechanics.GetStartMoney());
				SetBlueDiamond(GameMechanics.GetStartBlueDiamonds());
			}
			else
			{
				if (GetMoney() < GameMechanics.GetStartMoney())
				{
					SetMoney(GameMechanics.GetStartMoney());
				}
				if (GetBlueDiamond() < GameMechanics.GetStartBlueDiamonds())
				{
					SetBlueDiamond(GameMechanics.GetStartBlueDiamonds());
				}
			}
			SetPlayerLevel(0);
			SetPlayerXP(0);
		}
		for (i = 0; i < control.inventory.Length; i++)
		{
			control.inventory[i].Clear();
		}
	}

	public static void LoadInventory()
	{
		int i = default(int);
		if (control == null)
		{
			return;
		}
		if (GameDebug.IsDebugBuild())
		{
			SetMoney(GameMechanics.GetStartMoney());
			SetBlueDiamond(GameMechanics.GetStartBlueDiamonds());
			SetPlayerLevel(GameMechanics.GetStartPlayerLevel());
			SetPlayerXP(GameMechanics.GetPlayerXP(GetPlayerLevel()));
			AddXP(0);
		}
		else
		{
			// The current values act as defaults when a key is missing. The level is not stored;
			// AddXP(0) rebuilds it from XP, and a negative stored XP is made positive first.
			SetMoney(GameFiles.GetInt("money", (int) GetMoney()));
			SetBlueDiamond(GameFiles.GetInt("blueDiamond", (int) GetBlueDiamond()));
			i = GameFiles.GetInt("playerXP", GetPlayerXP());
			if (i < 0)
			{
				i = -i;
			}
			SetPlayerXP(i);
			AddXP(0);
		}
		i = 0;
		for (; i < control.inventory.Length; i++)
		{
			control.inventory[i].Load();
		}
		// Pushes the loaded slots to the player so keys, armor and weapons match.
		control.UpdatePlayer();
	}

	public static void SaveDiamondsAndMoney()
	{
		// Money and diamonds are truncated to whole numbers. Only this method calls
		// GameFiles.Save; SaveInventory leaves that to its caller.
		GameFiles.SetInt("money", (int) GetMoney());
		GameFiles.SetInt("blueDiamond", (int) GetBlueDiamond());
		GameFiles.Save();
	}

	public static void SaveInventory()
	{
		int i = default(int);
		GameFiles.SetInt("money", (int) GetMoney());
		GameFiles.SetInt("blueDiamond", (int) GetBlueDiamond());
		GameFiles.SetInt("playerXP", GetPlayerXP());
		AddXP(0);
		for (i = 0; i < control.inventory.Length; i++)
		{
			control.inventory[i].Save();
		}
	}

	public static void UpdateInventory()
	{
		if (control != null)
		{
			control.UpdateItems();
		}
	}

	private void ShowMenus(bool yes)
	{
		if (yes)
		{
			// Each time the menus are shown, the tab menu goes back to its first entry.
			shopMenu.itemIndex = 0;
		}
		menu.ShowMenu(yes);
		menuCells.ShowMenu(yes);
		shopMenu.ShowMenu(yes);
	}

	/// <summary>
	/// Order when opening: remember the held weapon, rebuild the level, clear the selection, enter
	/// inventory mode, pull live counts from the player, then hide the weapon. When closing, the
	/// inventory is pushed to the player before the weapon is restored, so the restored weapon
	/// reflects any equipment changes. Messages are paused while the screen is open.
	/// </summary>
	public static void SetActive(bool yes)
	{
		if (yes)
		{
			control.savedWeaponIndex = control.player.weapon.weaponIndex;
			AddXP(0);
			control.enabled = true;
			control.inventoryIndex = -1;
			control.SetInventory();
			control.UpdateItems();
			control.ShowWeapon(false);
			control.gameObject.SetActive(true);
			ShowResourceBar(true);
		}
		else
		{
			control.UpdatePlayer();
			control.gameObject.SetActive(false);
			control.enabled = false;
			control.ShowWeapon(true);
			ShowResourceBar(false);
		}
		MessageControl.Pause(yes);
		control.ShowMenus(yes);
	}

	/// <summary>
	/// Adds a picked-up item. If something was placed, it may auto-equip the new stack and syncs
	/// the player, then hands back the weapon held before the pickup, or the next best one if that
	/// weapon is no longer active.
	/// </summary>
	public static bool PickupToInventory(int index, int quantity)
	{
		bool added = default(bool);
		int weaponIndex = default(int);
		weaponIndex = control.player.weapon.weaponIndex;
		added = control.AddToInventory(index, quantity);
		if (added)
		{
			if (control.IsNeedEquip())
			{
				control.Equip(1);
			}
			control.UpdatePlayer();
			control.ChangeWeapon(weaponIndex);
		}
		return added;
	}

	public static void RepairWeaponInventory(int procent, float price)
	{
		control.RepairMeleeWeapon(procent, price);
	}

	public virtual void Main()
	{
	}
}
