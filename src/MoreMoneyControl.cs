/*
 * Shows a modal prompt asking the player to get more money or diamonds, and reports which menu
 * item was chosen. Execute fills the texts, switches to the matching icons, hides the calling
 * object and opens the menu. Update polls the Get and Back items, closes the prompt and sets a
 * flag that IsGet or IsBack returns once and then clears.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class MoreMoneyControl : MonoBehaviour
{
  public GUIMenuControl menu;
  public GUIText text;
  public GUIText quantity;
  public GameObject backgroundMoney;
  public GameObject iconMoney;
  public GameObject backgroundDiamonds;
  public GameObject iconDiamonds;
  [NonSerialized]
  static bool isGet;
  [NonSerialized]
  static bool isBack;
  [NonSerialized]
  static bool isExecuted;
  [NonSerialized]
  static MoreMoneyControl control;
  [NonSerialized]
  static GameObject parent;
  [NonSerialized]
  static bool needInit = true;
  
  public static void Execute (int q, bool money, GameObject p)
  {
    string caption = null;
    string message = null;

    // Execute does nothing until an instance has run Init, because it relies on the static
    // control.
    if (needInit)
      return;
    
    if (money)
    {
      caption = "Get Money";
      message = "You need more money!";

      control.backgroundMoney.SetActive (true);
      control.iconMoney.SetActive (true);
      control.backgroundDiamonds.SetActive (false);
      control.iconDiamonds.SetActive (false);
    }
    else
    {
      caption = "Get Diamonds";
      message = "You need more diamonds!";
      
      control.backgroundMoney.SetActive (false);
      control.iconMoney.SetActive (false);
      control.backgroundDiamonds.SetActive (true);
      control.iconDiamonds.SetActive (true);
    }
    
    
    parent = p;
    control.menu.SetMenuItemText ("Get", caption);
    control.text.text = LanguageControl.Translate (message);
    control.quantity.text = RuntimeServices.op_Addition (string.Empty, q);
     
    control.Show (true);
  }
  
  public static bool IsExecuted ()
  {
  	return isExecuted;
  }
  
  public static bool IsGet ()
  {
  	bool b = isGet;
  	isGet = false;
  	return b;
  }

  public static bool IsBack ()
  {
  	bool b = isBack;
  	isBack = false;
  	return b;
  }

  void Show (bool yes)
  {
  	enabled = yes;
  	gameObject.SetActive (yes);
  	isExecuted = yes;
  	isGet = false;
  	isBack = false;
  	
  	// The caller's object is hidden while the prompt is open and shown again when it closes.
  	if (parent != null)
		parent.SetActive (!yes);
  	
  	menu.ShowMenu (yes);
  }
  
  public virtual void Init ()
  {
    if (needInit)
    {
	    control = this;
	    Show (false);
	    needInit = false;
  	}
  }
  
  public virtual void Awake ()
  {
  	Init ();
  }

  public virtual void OnDestroy ()
  {
  	// This makes the next instance register itself in Init in place of the destroyed one.
  	needInit = true;
  }
  
  public virtual void Update ()
  {
    if (menu.GetMenuItem ("Get"))
    {
      // Show(false) clears both flags, so the flag must be set after it.
      Show (false);
      isGet = true;
    }
    else if (menu.GetMenuItem ("Back"))
    {
      Show (false);
      isBack = true;
    }
  }
}
