using UnityEngine;


/// <summary>
/// Serializable so the fields show in the Unity inspector and are stored with the scene or asset
/// that holds the list.
/// </summary>
[System.Serializable]
public class InventoryItem {
	public string name;							//inventory item name
	public InventoryType type = InventoryType.Weapon;	//inventory item type
	public GameObject inventoryObject;			//inventory item prefab object
	public float price;							//inventory item price
	public float priceForValue;				//inventory item additional price depending on the value of properties
	public PriceType priceType = PriceType.Money;	//inventory item price type (money or tokens)
	public int maxQuantity = 1;					//maximal quantity this item can be added to inventory
	public int unlockLevel;						//unlock level 
	public string info;							//inventory item info
	
	/// <summary>
	/// The value -1 marks an item that does not fill this slot.
	/// </summary>
	public int keyIndex = -1;						//key index - value 0-3
	public int weaponIndex = -1;					//weapon index - value 0-9
	public int armorIndex = -1;						//armor index - value 0-9
	public int equipIndex = -1;						//equip (shield) index - value 0-9
	public bool isBow;							//is if bow weapon
	public bool isBowAmmo;						//this property is true if arrow is showed for bow weapon
	public int weaponAmmo;						//weapon ammo number
	public int health;							//health replenish points
	public int magic;							//magic replenish points
	public int bonus = -1;							//bonus value - type of reinforcement
	
	internal virtual void InitValues () {
		price = GameUtils.SetFloat(price);		//set feature and apply a current level scale for a price
	}
	
	internal virtual void Init () {
		// The scale grows with the aspect ratio; at 16:9 it is 0.625 * 16 / 9, about 1.11, so the
		// object's x position is pushed a little further out.
		float scale = 0.625f * Screen.width / Screen.height;
		if (inventoryObject != null) {						//moving inventory item to the left side outside the screen if used
			float DX = inventoryObject.transform.position.x * scale;
			Vector3 v0 = inventoryObject.transform.position;
			v0.x = DX;
			inventoryObject.transform.position = v0;
			inventoryObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The extra cost is priceForValue per unit of ammo; with price 100, priceForValue 2.5 and
	/// weaponAmmo 3, the result is round(100 + 7.5) = 108.
	/// </summary>
	internal virtual float GetPrice () {
		return Mathf.Round(GameUtils.GetFloat(price) + priceForValue * weaponAmmo);		//get feature price
	}
}
