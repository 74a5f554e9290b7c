using System;
using UnityEngine;

/// <summary>
/// The bank screen. No purchase is made here: there is no billing service.
/// </summary>
[Serializable]
public class StoreControl : MonoBehaviour
{
	public GameObject guiObject;
	public GUIMenuControl menu;
	[NonSerialized]
	public static int purchaseCount;
	[NonSerialized]
	internal static StoreControl control;
	[NonSerialized]
	internal static GameObject parentControl;

	public static void ResetStats()
	{
		purchaseCount = 0;
	}

	/// <summary>
	/// Shows the bank and hides the screen it was opened from ("Inventory", "Repair"); "Back" shows
	/// that screen again.
	/// </summary>
	public static void Activate(GameObject parent, bool show, string from)
	{
		parentControl = parent;
		control.Show(show);
	}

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
		if (menu.GetMenuItem("Back"))
		{
			Show(false);
		}
	}

	internal virtual void Show(bool yes)
	{
		guiObject.SetActive(yes);
		menu.ShowMenu(yes);
		if (parentControl != null)
		{
			parentControl.SetActive(!yes);
		}
		if (!yes)
		{
			parentControl = null;
		}
	}
}
