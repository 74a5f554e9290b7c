/*
 * Drives a list or grid of MenuItem entries from touch, mouse, buttons and axes, and lets game
 * code poll which item was chosen. Each query method first calls MenuUpdate, which does its work
 * at most once per frame: it refreshes item states and colours, hit-tests the pointer, moves
 * itemIndex along each item's neighbour links and marks the chosen item Selected. Polling with
 * GetMenuItem consumes that selection. Controls linked through menuUp, menuDown, menuLeft and
 * menuRight pass focus to each other when navigation runs past an edge. The static menuClick flags
 * are shared by all instances.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIMenuControl : MonoBehaviour
{
    public Color selectedColor = new Color(1, 0.95f, 0.45f, 1);
    public Color disabledColor = new Color(0.6f, 0.6f, 0.6f, 1);
    /// <summary>
    /// When true, highlighting an item also moves it along z through MenuItem.Popup.
    /// </summary>
    public bool popupHighlighted = false;
    /// <summary>
    /// Starts at -1 until Awake raises it to 0; out-of-range values are ignored by the select
    /// methods and replaced by SetDefaultItemIndex when focus arrives.
    /// </summary>
    public int itemIndex = -1;
    public bool focused = false;
    public GUIMenuControl menuUp;
    public GUIMenuControl menuDown;
    public GUIMenuControl menuLeft;
    public GUIMenuControl menuRight;
    public MenuItem[] menuItems;

    [System.NonSerialized]
    public static bool menuClickUp = false;
    [System.NonSerialized]
    public static bool menuClickDown = false;
    [System.NonSerialized]
    public static bool menuClickLeft = false;
    [System.NonSerialized]
    public static bool menuClickRight = false;

    /// <summary>
    /// True for the current update when a touch ended or the left mouse button was released; it
    /// makes a hit choose MenuSelect instead of MenuAutoSelect.
    /// </summary>
    internal bool menuClick = false;
    private bool hidden;
    private bool disabled;
    /// <summary>
    /// Frame of the last update, so several queries in one frame share one MenuUpdate; SetFocused
    /// also stamps it, so a menu that just gained focus skips its update for the rest of that
    /// frame.
    /// </summary>
    private int frameCount = -1;

    /// <summary>
    /// Set by ShowMenu; while set, MenuUpdate waits for a frame with no click, press or axis input,
    /// so the input that opened the menu does not act on it.
    /// </summary>
    private bool needTestClick;
    /// <summary>
    /// Latch for held axes: a non-zero axis moves one step, then nothing more until it returns to
    /// zero.
    /// </summary>
    private bool menuVertical;
    private bool menuHorizontal;

    /// <summary>
    /// Runs before new input is read: when focused, a current item still Selected from an earlier
    /// frame is set back to Highlighted, so an unpolled selection expires at the next update. Other
    /// highlighted items revert to Default; disabled items are left untouched.
    /// </summary>
    void UpdateState()
    {
        int i;

        for (i = 0; i < menuItems.Length; i++)
        {
            if (menuItems[i].IsDisabled())
                continue;
            if (itemIndex == i)
                menuItems[i].SetHighlight(focused, popupHighlighted);
            else
            if (menuItems[i].IsHighlighted())
                menuItems[i].SetHighlight(false, popupHighlighted);
        }
    }
    
    /// <summary>
    /// c is the horizontal step and r the vertical one, and horizontal wins when both are set; with
    /// both zero the loop scans forward for an enabled item. Example: itemIndex 2 moving down, item
    /// 2 has downIndex 5, item 5 is disabled with downIndex -1; the second step yields -1, menuDown
    /// takes focus if linked, and itemIndex stays 2.
    /// </summary>
    void UpdateItemIndex(int c, int r)
    {
        int i, steps = 0;

        // Follows neighbour links, skipping disabled items, until an enabled one is found, a
        // link runs out or every item has been tried; at an edge focus goes to the linked menu.
        for (i = itemIndex; i >= 0 && i < menuItems.Length && steps++ < menuItems.Length; )
        {
            if (c > 0)
            {
                i = menuItems[i].rightIndex;
                if (i < 0 && menuRight != null)
                    menuRight.SetFocused(true);
            }
            else
            if (c < 0)
            {
                i = menuItems[i].leftIndex;
                if (i < 0 && menuLeft != null)
                    menuLeft.SetFocused(true);
            }
            else
            if (r > 0)
            {
                i = menuItems[i].downIndex;
                if (i < 0 && menuDown != null)
                    menuDown.SetFocused(true);
            }
            else
            if (r < 0)
            {
                i = menuItems[i].upIndex;
                if (i < 0 && menuUp != null)
                    menuUp.SetFocused(true);
            }
            if (i >= 0 && i < menuItems.Length && !menuItems[i].IsDisabled())
            {
                if (itemIndex != i)
                {
                    itemIndex = i;
                    MenuAutoSelect();
                }
                break;
            }
            // Only the scan advances by one; directional moves jump through links, so a link
            // cycle of disabled items ends after one step per item.
            if (c == 0 && r == 0)
                i++;
        }
    }

    /// <summary>
    /// Each directional method sets its shared flag even when the index did not change.
    /// </summary>
    public virtual void MenuUp()
    {
        UpdateItemIndex(0, -1);
        menuClickUp = true;
    }

    public virtual void MenuDown()
    {
        UpdateItemIndex(0, 1);
        menuClickDown = true;
    }

    public virtual void MenuLeft()
    {
        UpdateItemIndex(-1, 0);
        menuClickLeft = true;
    }

    public virtual void MenuRight()
    {
        UpdateItemIndex(1, 0);
        menuClickRight = true;
    }

    /// <summary>
    /// Only items marked autoSelect are selected just by being reached through keys or pointer.
    /// </summary>
    public virtual void MenuAutoSelect()
    {
        if (itemIndex >= 0 && itemIndex < menuItems.Length &&
            !menuItems[itemIndex].IsDisabled() && menuItems[itemIndex].autoSelect)
            MenuSelect();
    }

    public virtual void MenuSelect()
    {
        if (itemIndex >= 0 && itemIndex < menuItems.Length &&
            !menuItems[itemIndex].IsDisabled())
            menuItems[itemIndex].SetSelect(true);
    }

    /// <summary>
    /// The first enabled item under the point wins and takes focus; a click selects it, hovering
    /// only auto-selects it.
    /// </summary>
    void UpdateHitTest(Vector2 hitPos)
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            if (!menuItems[i].IsDisabled() && menuItems[i].HitTest(hitPos))
            {
                itemIndex = i;
                SetFocused(true);
                if (menuClick)
                    MenuSelect();
                else
                    MenuAutoSelect();
                return;
            }
        // A click that hits nothing is dropped, so MenuUpdate does not focus the menu for it.
        menuClick = false;
    }

    /// <summary>
    /// Selects every item flagged cancel in turn, leaving itemIndex on the last one; focus is not
    /// checked.
    /// </summary>
    void SelectCancel()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            if (menuItems[i].cancel)
            {
                itemIndex = i;
                MenuSelect();
            }
    }

    /// <summary>
    /// Returns true once per selection: the item is stepped back to Highlighted. Unknown names
    /// return false.
    /// </summary>
    public virtual bool GetMenuItem(string itemName)
    {
        MenuItem item = null;

        MenuUpdate();
        item = FindMenuItem(itemName);
        if (item != null && item.IsSelected())
        {
            item.SetSelect(false);
            return true;
        }
        return false;
    }

    public virtual bool GetMenuItemByIndex(int i)
    {
        MenuItem item = null;

        MenuUpdate();
        item = FindMenuItemByIndex(i);
        if (item != null && item.IsSelected())
        {
            item.SetSelect(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A selected item also counts as highlighted.
    /// </summary>
    public virtual bool GetMenuItemHighlighted(string itemName)
    {
        MenuItem item = null;

        MenuUpdate();
        item = FindMenuItem(itemName);
        return item != null && (item.IsHighlighted() || item.IsSelected());
    }

    /// <summary>
    /// itemIndex is not moved, so unless this is the current item the next UpdateState sets it back
    /// to Default.
    /// </summary>
    public virtual void HighlightMenuItem(string itemName)
    {
        MenuItem item = null;

        item = FindMenuItem(itemName);
        if (item != null)
            item.SetHighlight(true, popupHighlighted);
    }

    public virtual void SelectMenuItem(string itemName)
    {
        var i = FindItemIndex(itemName);
        
        if (i >= 0)
        {
            itemIndex = i;
            MenuSelect();
        }
    }

    /// <summary>
    /// Returns the lowest selected index and consumes only that item; the repeated MenuUpdate calls
    /// return early within the same frame.
    /// </summary>
    public virtual int GetMenuItemIndex()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            if (GetMenuItemByIndex(i))
                return i;
        return -1;
    }

    public virtual int FindItemIndex(string itemName)
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            if (menuItems[i].CompareName(itemName))
                return i;
        return -1;
    }

    public virtual MenuItem FindMenuItem(string itemName)
    {
        return FindMenuItemByIndex(FindItemIndex(itemName));
    }

    public virtual MenuItem FindMenuItemByIndex(int i)
    {
        return i >= 0 && i < menuItems.Length ? menuItems[i] : null;
    }

    public virtual bool IsMenuItemHidden(string itemName)
    {
        MenuItem item = FindMenuItem(itemName);

        // Unknown names count as hidden.
        return item != null ? item.IsHidden() : true;
    }

    public virtual bool IsMenuItemDisabled(string itemName)
    {
        MenuItem item = FindMenuItem(itemName);

        // Unknown names count as disabled.
        return item != null ? item.IsDisabled() : true;
    }

    public virtual void DisableMenuItem(string itemName, bool disable)
    {
        MenuItem item = null;

        item = FindMenuItem(itemName);
        if (item != null)
        {
            item.SetDisable(disable);
            // Moves itemIndex only when the current item is the one now disabled.
            if (disable && item.IsDisabled())
                SetDefaultItemIndex();
        }
    }

    public virtual void HideMenuItem(string itemName, bool hide)
    {
        MenuItem item = null;

        item = FindMenuItem(itemName);
        if (item != null)
            item.SetHide(hide);
    }

    public virtual void SetActiveMenuItem(string itemName, bool active)
    {
        MenuItem item = null;

        item = FindMenuItem(itemName);
        if (item != null)
            item.SetActive(active);
    }

    public virtual void SetMenuItemText(string itemName, string itemText)
    {
        MenuItem item = null;

        item = FindMenuItem(itemName);
        if (item != null)
            item.SetText(itemText);
    }

    public virtual void DisableMenu(bool yes)
    {
        disabled = yes;
    }

    /// <summary>
    /// Shows or hides every item object and this component together, and arms needTestClick; hiding
    /// just clears focused, without the side effects of gaining focus.
    /// </summary>
    public virtual void ShowMenu(bool show)
    {
        int i;

        for (i = 0; i < menuItems.Length; i++)
            menuItems[i].SetActive(show);
        hidden = !show;
        enabled = show;
        needTestClick = true;
        SetFocused(show);
    }

    /// <summary>
    /// Keeps a valid, enabled index; otherwise takes the first enabled item, or 0 when none is
    /// enabled.
    /// </summary>
    void SetDefaultItemIndex()
    {
        int i;
        
        if (itemIndex < 0 || itemIndex >= menuItems.Length || menuItems[itemIndex].IsDisabled())
        {
            itemIndex = 0;
            for (i = 0; i < menuItems.Length; i++)
                if (!menuItems[i].IsDisabled())
                {
                    itemIndex = i;
                    break;
                }
        }
    }

    /// <summary>
    /// Side effects run only when an unfocused menu gains focus: axes are reset so the move that
    /// brought focus does not repeat here, a usable index is chosen, the frame is stamped and
    /// linked menus lose focus.
    /// </summary>
    void SetFocused(bool yes)
    {
        if (!focused)
        {
            if (yes)
            {
                Input.ResetInputAxes();
                SetDefaultItemIndex();
                frameCount = Time.frameCount;
                LostFocus(this, menuUp);
                LostFocus(this, menuDown);
                LostFocus(this, menuLeft);
                LostFocus(this, menuRight);
                MenuAutoSelect();
            }
        }
        focused = yes;
    }

    /// <summary>
    /// Clears focus on lost and on lost's own neighbours except main, two links deep only.
    /// </summary>
    void LostFocus(GUIMenuControl main, GUIMenuControl lost)
    {
        if (lost == null)
            return;
        lost.focused = false;
        if (lost.menuUp != null && lost.menuUp != main)
            lost.menuUp.focused = false;
        if (lost.menuDown != null && lost.menuDown != main)
            lost.menuDown.focused = false;
        if (lost.menuLeft != null && lost.menuLeft != main)
            lost.menuLeft.focused = false;
        if (lost.menuRight != null && lost.menuRight != main)
            lost.menuRight.focused = false;
    }

    void UpdateColors()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            menuItems[i].SetColors();
    }

    public virtual void UpdateLanguage()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            menuItems[i].TranslateLang();
    }

    /// <summary>
    /// Items cache their original colours and positions, then receive this control's selected and
    /// disabled colours.
    /// </summary>
    void Init()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
        {
            menuItems[i].Init();
            menuItems[i].disabledColor = disabledColor;
            menuItems[i].selectedColor = selectedColor;
        }
    }

    public virtual void ScaleMenuItems()
    {
        int i;
        
        for (i = 0; i < menuItems.Length; i++)
            menuItems[i].ScaleText();
    }

    // Check for a valid input to trigger a test hit
    bool TestClick()
    {
        bool result = false;

        // Any of these means input is still under way, and MenuUpdate keeps waiting.
        if (Input.touchSupported && Input.touchCount > 0)
            result = true;
        else
        if (Input.mousePresent && Input.GetMouseButtonUp(0))
            result = true;
        else
        if (Input.GetButtonUp("Menu Up") || Input.GetButtonUp("Menu Down") || Input.GetAxis("Vertical") != 0)
            result = true;
        else
        if (Input.GetButtonUp("Menu Right") || Input.GetButtonUp("Menu Left") || Input.GetAxis("Horizontal") != 0)
            result = true;
        else
        if (Input.GetButtonUp("Menu Select"))
            result = true;
        return result;
    }
    
    /// <summary>
    /// Order matters: last frame's state and colours are refreshed before the flags are reset, then
    /// pointer, cancel, directional and select input are handled in that order.
    /// </summary>
    void MenuUpdate()
    {
        if (disabled || hidden || frameCount == Time.frameCount)
            return;
        if (needTestClick && TestClick())
            return;
        needTestClick = false;
        frameCount = Time.frameCount;
        UpdateState();
        UpdateColors();
        menuClick = false;
        menuClickUp = false;
        menuClickDown = false;
        menuClickLeft = false;
        menuClickRight = false;
        // Touches are hit-tested every update; the mouse is hit-tested only on a click or while it
        // moves, so a still cursor does not override key navigation.
        if (Input.touchSupported && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                menuClick = true;
            UpdateHitTest(Input.GetTouch(0).position);
        }
        if (Input.mousePresent)
        {
            if (Input.GetMouseButtonUp(0))
                menuClick = true;
            if (menuClick || Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
                UpdateHitTest(Input.mousePosition);
        }
        if (menuClick)
            SetFocused(true);
        // Checked before the focus test, so Cancel works on an unfocused menu too.
        if (Input.GetButtonUp("Cancel"))
            SelectCancel();
        if (!focused)
            return;
        // Buttons are read only while the axis is at rest; a positive vertical axis means up.
        if (Input.GetAxis("Vertical") == 0)
        {
            menuVertical = false;
            if (Input.GetButtonUp("Menu Up"))
                MenuUp();
            else
            if (Input.GetButtonUp("Menu Down"))
                MenuDown();
        }
        else
        if (!menuVertical)
        {
            if (Input.GetAxis("Vertical") > 0)
                MenuUp();
            else
            if (Input.GetAxis("Vertical") < 0)
                MenuDown();
            menuVertical = true;
        }
        if (Input.GetAxis("Horizontal") == 0)
        {
            menuHorizontal = false;
            if (Input.GetButtonUp("Menu Right"))
                MenuRight();
            else
            if (Input.GetButtonUp("Menu Left"))
                MenuLeft();
        }
        else
        if (!menuHorizontal)
        {
            if (Input.GetAxis("Horizontal") > 0)
                MenuRight();
            else
            if (Input.GetAxis("Horizontal") < 0)
                MenuLeft();
            menuHorizontal = true;
        }
        if (Input.GetButtonUp("Menu Select"))
            MenuSelect();
    }
    
    /// <summary>
    /// Items must cache their colours here before Start translates their text.
    /// </summary>
    public virtual void Awake()
    {        
        Init();
        menuClick = false;
        if (itemIndex < 0)
            itemIndex = 0;
    }

    public virtual void Start()
    {
        UpdateLanguage();
    }
}
