/*
 * Tracks one inventory cell: which entry of the shared static items table it holds, a quantity, an
 * equipped flag, a value and a cloned scene object. Create and Copy rebuild a cell through Clear
 * and Init, which swap the scene object. Load and Save persist each field under a key made of the
 * field name plus cellIndex. Value and quantity are written through GameUtils.SetInt and read
 * through GetInt, so callers should use the getters and setters.
 */
using System;
using UnityEngine;

[Serializable]
public class InventoryObject
{
	public int itemIndex;
	public int cellIndex;
	public int quantity;
	public bool equiped;
	public int value;
	public GameObject itemObject;
	
	[NonSerialized]
	internal static InventoryItem[] items;

    	virtual internal void Clear()
    	{
        	SetQuantity(0);
        	equiped = false;
		SetValue(0);
        	RemoveItemObject();
    	}

	virtual internal void AddScores()
	{
		ScoreControl sc = null;
		if(itemObject != null)
		{
			sc = (ScoreControl)itemObject.GetComponent(typeof(ScoreControl));
			if(sc != null) sc.AddScores();
		}
	}

	virtual internal void InitValues()
	{
		SetValue(value);
		SetQuantity(quantity);
	}

	virtual internal void Init()
	{
		int index = itemIndex;
		// Resetting to -1 first keeps the equality guard in AddItemObject from skipping the clone
		// when the index is unchanged.
		itemIndex = -1;
		AddItemObject(index);
	}

	virtual internal void Create(int i)
	{
		Clear();
		itemIndex = i;
		value = GetValue();
		quantity = GetQuantity();
		Init();
	}

    	virtual internal void Copy(InventoryObject obj)
    	{
        	// The raw stored fields are copied after Create, because Create resets them through
        	// Clear and Init.
        	Create(obj.itemIndex);
        	quantity = obj.quantity;
        	equiped = obj.equiped;
        	value = obj.value;
    	}

	public virtual int GetValue()
	{
		return GameUtils.GetInt(value);
	}

	public virtual void SetValue(int newValue)
	{
		value = GameUtils.SetInt(newValue);
	}

	public virtual int GetQuantity()
	{
		return GameUtils.GetInt(quantity);
	}

  	public virtual void SetQuantity(int newQuantity)
  	{
    		quantity = GameUtils.SetInt(newQuantity);
  	}

    	virtual internal void Load()
    	{
        	InventoryItem item = null;
        	// Create runs first because it resets the fields; each stored value then falls back to
        	// the current one. For cellIndex 3 the keys are "itemIndex3", "quantity3" and so on.
        	Create(GameFiles.GetInt("itemIndex" + cellIndex, itemIndex));
        	SetQuantity(GameFiles.GetInt("quantity" + cellIndex, GetQuantity()));
        	equiped = GameFiles.GetBool("equiped" + cellIndex, equiped);
        	SetValue(GameFiles.GetInt("value" + cellIndex, GetValue()));
       		item = GetItem();
        	if(item != null) item.weaponIndex = GameFiles.GetInt("weaponIndex" + cellIndex, item.weaponIndex);
    	}

      	virtual internal void Save()
      	{
        	InventoryItem item = null;
          	GameFiles.SetInt("itemIndex" + cellIndex, itemIndex);
          	GameFiles.SetInt("quantity" + cellIndex, GetQuantity());
          	GameFiles.SetBool("equiped" + cellIndex, equiped);
          	GameFiles.SetInt("value" + cellIndex, GetValue());
       		item = GetItem();
        	if(item!=null) GameFiles.SetInt("weaponIndex" + cellIndex, item.weaponIndex);
      	}

    	virtual internal InventoryItem GetItem()
    	{
        	// Out-of-range indexes and unnamed table slots both count as no item.
        	if(itemIndex >= 0 && itemIndex < items.Length && items[itemIndex].name != String.Empty)
        		return items[itemIndex];

        	return null;
    	}

    	virtual internal float GetPrice()
    	{
        	InventoryItem item = GetItem();
        	if(item != null)
        		return GameUtils.GetFloat(item.price) + item.priceForValue * GetValue();

        	return 0;
    	}

    	virtual internal float GetWeaponRepairPrice()
    	{
			InventoryItem item = GetItem();
			float price;
			// With a price of 200 and weaponAmmo of 3, this is 50 + 15 = 65.
			price = Mathf.Round(item.GetPrice()/4);
       		return Mathf.Round(price + Mathf.Round(5 * item.weaponAmmo));
    	}

	virtual internal void RemoveItemObject()
	{
		itemIndex = -1;
		if (itemObject)
		{
			// The object is detached from its parent before it is destroyed.
			itemObject.transform.parent = null;
			UnityEngine.Object.DestroyImmediate(itemObject);
		}
	}

	virtual internal void AddItemObject(int index)
	{
		if(itemIndex == index) return;
		RemoveItemObject();
		itemIndex = index;
		if(itemIndex >= 0 && itemIndex < items.Length)
		{
			itemObject = GameUtils.CloneGameObject(items[itemIndex].inventoryObject);
			// An in-range index also replaces the value with the item's weaponAmmo.
			SetValue(items[itemIndex].weaponAmmo);
		}
	}
}
