/*
 * Each setter builds a string and hands it to SetText; Clear drops the item object and resets all
 * ten texts other than the frame through those setters, while SetItem and Show place and toggle
 * the item's object together with the frame.
 */
using System;
using UnityEngine;

/// <summary>
/// One cell of the inventory screen: a frame with the item's object and the texts about it.
/// </summary>
[Serializable]
public class InventoryCell
{
	public GUIText frameGUI;
	public GUIText quantityText;
	public GUIText unlockLevelText;
	public GUIText newText;
	public GUIText priceText;
	public GUIText priceIcon;
	public GUIText collectedText;
	public GUIText equipedText;
	public GUIText repairText;
	public GUIText nameText;
	public GUIText infoText;
	internal GameObject itemObject;

	static void SetText(GUIText t, string s)
	{
		// A null text is skipped without error, and an empty string also disables the text so it
		// draws nothing.
		if (t != null)
		{
			t.text = s;
			t.enabled = s != string.Empty;
		}
	}

	public virtual void Init(int i)
	{
		Clear();
	}

	public virtual void Show(bool yes)
	{
		frameGUI.gameObject.SetActive(yes);
		if (itemObject != null)
		{
			itemObject.SetActive(yes);
		}
	}

	public virtual void Clear()
	{
		// The previous object is hidden before its reference is dropped, since Show could no
		// longer reach it afterwards.
		if (itemObject != null)
		{
			itemObject.SetActive(false);
		}
		itemObject = null;
		SetQuantity(0);
		SetUnlockLevel(0, false);
		SetNew(false);
		SetPrice(-1, PriceType.Money);
		SetCollected(false);
		SetEquiped(false, false);
		SetName(string.Empty);
		SetInfo(string.Empty);
	}

	/// <summary>
	/// Puts the item's object at the frame and shows it.
	/// </summary>
	public virtual void SetItem(GameObject obj)
	{
		Vector3 position;
		itemObject = obj;
		if (obj != null)
		{
			position = obj.transform.position;
			// Only x and y are taken from the frame; the object keeps its own z.
			position.x = frameGUI.transform.position.x;
			position.y = frameGUI.transform.position.y;
			obj.transform.position = position;
			obj.SetActive(true);
		}
	}

	public virtual void SetQuantity(int quantity)
	{
		// Zero or a negative quantity hides the text; 5 shows "5".
		SetText(quantityText, (quantity > 0) ? string.Empty + quantity : string.Empty);
	}

	public virtual void SetUnlockLevel(int level, bool locked)
	{
		// The level number appears only while locked, after the translated "Level " prefix.
		SetText(unlockLevelText, locked ? LanguageControl.Translate("Level ") + level : string.Empty);
	}

	public virtual void SetNew(bool yes)
	{
		SetText(newText, yes ? LanguageControl.Translate("New") : string.Empty);
	}

	/// <summary>
	/// A negative price hides it; the icon is "A" for money and "E" for diamonds.
	/// </summary>
	public virtual void SetPrice(float price, PriceType type)
	{
		// A price of 0 still shows "0" and its icon; only below zero are both hidden.
		SetText(priceText, (price < 0) ? string.Empty : string.Empty + price);
		SetText(priceIcon, (price < 0) ? string.Empty : ((type == PriceType.Money) ? "A" : "E"));
	}

	public virtual void SetCollected(bool yes)
	{
		SetText(collectedText, yes ? LanguageControl.Translate("Bought") : string.Empty);
	}

	public virtual void SetEquiped(bool equiped, bool needRepair)
	{
		SetText(equipedText, equiped ? LanguageControl.Translate("Equip") : string.Empty);
		SetText(repairText, needRepair ? LanguageControl.Translate("Repair") : string.Empty);
	}

	public virtual void SetName(string name)
	{
		SetText(nameText, LanguageControl.Translate(name));
	}

	public virtual void SetInfo(string info)
	{
		SetText(infoText, LanguageControl.TranslateByWords(info));
	}
}
