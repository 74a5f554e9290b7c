/*
 * Runs a weapon repair menu that offers three repair tiers, priced in money or blue diamonds. The
 * static Activate records a parent object to hide, opens the menu, picks the currency and works
 * out the three tier prices. Update then refreshes the price labels every frame and handles menu
 * choices. An affordable tier repairs the weapon and closes the menu, while a shortfall is handed
 * to MoreMoneyControl. Awake must run before Activate, because Activate reaches the instance
 * through the static control field.
 */
using UnityEngine;

using System;

[Serializable]
public class RepairControl : MonoBehaviour
{
	public GameObject guiObject;
	public GUIMenuControl menu;

	public Color priceColor;



	[NonSerialized]
	internal static RepairControl control;
	[NonSerialized]
	internal static GameObject parentControl;
	[NonSerialized]
	internal static float basicPrice;
	[NonSerialized]
	internal static float mediumPrice;
	[NonSerialized]
	internal static float fullPrice;
	[NonSerialized]
	internal static bool isMoney;


	public virtual void Awake()
	{
		control = this;
	}


	public virtual void Start()
	{
		Show(false);
	}


	public virtual void Update()
	{
		int need = 0;

		// Menu input is ignored entirely while a top-up is running.
		if (MoreMoneyControl.IsExecuted()){
			return;
		}

		UpdateMenuPrice();

		if (menu.GetMenuItem("Basic")){
			need = IsNeedMoneyOrDiamonds(basicPrice);
			if (need == 0){
				// Each tier passes its own repair amount (25, 50 or 100) together with its own
				// price.
				InventoryControl.RepairWeaponInventory(25, basicPrice);
				Show(false);
			}
		}
		else if (menu.GetMenuItem("Medium")){
			need = IsNeedMoneyOrDiamonds(mediumPrice);
			if (need == 0){
				InventoryControl.RepairWeaponInventory(50, mediumPrice);
				Show(false);
			}
		}
		else if (menu.GetMenuItem("Full")){
			need = IsNeedMoneyOrDiamonds(fullPrice);
			if (need == 0){
				InventoryControl.RepairWeaponInventory(100, fullPrice);
				Show(false);
			}
		}
		else if (menu.GetMenuItem("Back")){
			Show(false);
		}
		else if (menu.GetMenuItem("Diamonds")){
			StoreControl.Activate(this.gameObject, true, "Repair");
		}

		// This is non-zero only when a tier was chosen and the balance fell short.
		if (need > 0){
			MoreMoneyControl.Execute(need, true, this.gameObject);
		}

		if (MoreMoneyControl.IsGet()){
			StoreControl.Activate(this.gameObject, true, "Repair");
		}
	}


	internal virtual void Show(bool yes)
	{
		guiObject.SetActive(yes);
		menu.ShowMenu(yes);
		if (parentControl != null){
			parentControl.SetActive(!yes);
		}
		// The reference is cleared so that later hides, such as the one in Start, do not toggle a
		// stale parent.
		if (!yes){
			parentControl = null;
		}
	}


	internal static float FixPrice(float price)
	{
		// Clamps the price to at least 1 and rounds it up: 0.25 × 10 = 2.5 becomes 3, and 0.25 × 2
		// = 0.5 becomes 1.
		if (price < 1){
			price = 1;
		}
		return Mathf.Ceil(price);
	}


	public static void Activate(GameObject parent, float moneyPrice, float diamondPrice, float procent)
	{
		float price;
		
		parentControl = parent;
		control.Show(true);

		// A non-positive moneyPrice switches the menu to diamonds.
		isMoney = moneyPrice > 0;
		if (isMoney){
			price = moneyPrice;
		}
		else{
			price = diamondPrice;
		}

		basicPrice = FixPrice(0.25f * price);
		// For example, procent 0.3 leaves basic positive but negates medium and full.
		if (procent < 0.24f){
			basicPrice = -basicPrice;
		}

		mediumPrice = FixPrice(0.5f * price);
		if (procent < 0.49f){
			mediumPrice = -mediumPrice;
		}

		fullPrice = FixPrice(price);
		if (procent < 0.79f){
			fullPrice = -fullPrice;
		}
	}


	int IsNeedMoneyOrDiamonds(float price)
	{
		float money;

		if (isMoney){
			money = InventoryControl.GetMoney();
		}
		else{
			money = InventoryControl.GetBlueDiamond();
		}
		if (price <= money){
			return 0;
		}
		else{
			// Returns the shortfall truncated to an int: price 10 against a balance of 7.5 gives
			// 2.
			return (int)(price - money);
		}
	}


	void UpdateMenuPrice()
	{
		float money;

		if (isMoney){
			money = InventoryControl.GetMoney();
		}
		else{
			money = InventoryControl.GetBlueDiamond();
		}

		InitPrice("Basic", basicPrice, money);
		InitPrice("Medium", mediumPrice, money);
		InitPrice("Full", fullPrice, money);
	}


	void InitPrice(string objName, float price, float testPrice)
	{
		Transform t = this.gameObject.transform.Find("MenuItems/" + objName);
		GUIText prefix;
		GUIText amount;

		// Items are looked up at MenuItems/<name> under this object, and a missing item is
		// skipped.
		if (t == null){
			return;
		}
		prefix =  t.Find("PriceIcon").GetComponent(typeof(GUIText)) as GUIText;
		if (isMoney){
			prefix.text = "A"; // dollar
		}
		else{
			prefix.text = "E"; // Diamond
		}
		amount =  t.Find("Price").GetComponent(typeof(GUIText)) as GUIText;
		// Only negative prices disable the item, and it is enabled again once the price is not
		// negative; unaffordable ones stay selectable and lead to the top-up flow.
		menu.DisableMenuItem(objName, price < 0);
		if (price < 0){
			amount.text = "" + (-price);
			prefix.color = Color.grey;
			amount.color = Color.grey;
		}
		else if (price > testPrice){
			prefix.color = Color.grey;
			amount.color = Color.grey;
			amount.text = "" + price; 
		}
		else{
			prefix.color = Color.white;
			amount.color = priceColor;
			amount.text = "" + price; 
		}		
	}
}
