/*
 * Represents one selectable menu entry built from an optional text label and an optional
 * background label. Its state moves among Default, Highlighted, Selected and Disabled under the
 * owning GUIMenuControl, and SetColors turns that state into label colours on each update. Init
 * caches the original colours, positions and an AudioSource once, so Popup and SetColors can
 * restore them later. Names, hiding, activation and hit tests apply to whichever labels exist.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuItem
{
    public GUIText text;
    public GUIText background;
    public bool cancel = false;
    public bool autoSelect = false;
    public MenuItemState state = MenuItemState.Default;
    /// <summary>
    /// Neighbour indices; -1 means no neighbour in that direction, and the controller then passes
    /// focus to the linked menu.
    /// </summary>
    public int upIndex = -1;
    public int downIndex = -1;
    public int rightIndex = -1;
    public int leftIndex = -1;

    internal string highlightedName = string.Empty;
    /// <summary>
    /// -1 means the language id is looked up again from the current text.
    /// </summary>
    internal int langId = -1;
    internal AudioSource sound;
    private Color color;
    private Color backColor;
    private Vector3 pos;
    private Vector3 backPos;
    internal Color disabledColor;
    internal Color selectedColor;
    private bool initialized;
    internal bool disableSound;

    // Scale text to current font scale size
    public virtual void ScaleText()
    {
        if (text != null)
            InterfaceControl.ScaleGUIText(text);
        if (background != null)
            InterfaceControl.ScaleGUIText(background);
    }

    /// <summary>
    /// Matches the GameObject name of either label.
    /// </summary>
    public virtual bool CompareName(string itemName)
    {
        return text != null && text.gameObject.name == itemName ||
               background != null && background.gameObject.name == itemName;
    }

    public virtual string GetName()
    {
        if (text != null)
            return text.gameObject.name;
        if (background != null)
            return background.gameObject.name;
        return null;
    }

    public virtual void SetHide(bool hide)
    {
        if (text != null)
            text.enabled = !hide;
        if (background != null)
            background.enabled = !hide;
    }

    /// <summary>
    /// True only when every existing label is disabled; an item with no labels counts as hidden.
    /// </summary>
    public virtual bool IsHidden()
    {
        bool textHidden = true;
        bool backgroundHidden = true;

        if (text != null)
            textHidden = !text.enabled;
        if (background != null)
            backgroundHidden = !background.enabled;
        return textHidden && backgroundHidden;
    }

    public virtual void SetActive(bool active)
    {
        if (text != null)
            text.gameObject.SetActive(active);
        if (background != null)
            background.gameObject.SetActive(active);
    }

    /// <summary>
    /// An item with no labels counts as inactive.
    /// </summary>
    public virtual bool IsActivated()
    {
        bool textActive = false;
        bool backgroundActive = false;

        if (text != null)
            textActive = text.gameObject.activeSelf;
        if (background != null)
            backgroundActive = background.gameObject.activeSelf;
        return textActive || backgroundActive;
    }

    public virtual void SetDisableSound(bool yes)
    {
        disableSound = yes;
    }

    /// <summary>
    /// Passing false only clears Disabled; other states are kept.
    /// </summary>
    public virtual void SetDisable(bool yes)
    {
        if (yes)
            state = MenuItemState.Disabled;
        else if (state == MenuItemState.Disabled)
            state = MenuItemState.Default;
    }

    public virtual bool IsDisabled()
    {
        return state == MenuItemState.Disabled;
    }

    /// <summary>
    /// Passing false only drops Highlighted, so a Selected item stays selected; true overrides any
    /// state, so callers skip disabled items.
    /// </summary>
    public virtual void SetHighlight(bool yes, bool popupHighlighted)
    {
        if (yes)
            state = MenuItemState.Highlighted;
        else if (state == MenuItemState.Highlighted)
            state = MenuItemState.Default;

        if (popupHighlighted)
            Popup(yes);
    }

    public virtual bool IsHighlighted()
    {
        return state == MenuItemState.Highlighted;
    }

    /// <summary>
    /// Deselecting goes back to Highlighted, not Default; the sound plays on each select unless
    /// disableSound is set.
    /// </summary>
    public virtual void SetSelect(bool select)
    {
        if (select)
        {
            state = MenuItemState.Selected;
            if (sound != null && !disableSound)
                SoundControl.PlaySound2D(sound);
        }
        else
        if (state == MenuItemState.Selected)
            state = MenuItemState.Highlighted;
    }

    public virtual bool IsSelected()
    {
        return state == MenuItemState.Selected;
    }

    /// <summary>
    /// Offsets both labels by 2 along z from the positions cached in Init, so false puts them back
    /// exactly.
    /// </summary>
    public virtual void Popup(bool yes)
    {
        float z = 0;

        if (yes)
            z = 2;
        if (text != null)
            text.gameObject.transform.position = new Vector3(
                pos.x, pos.y, pos.z + z);
        if (background != null)
            background.gameObject.transform.position = new Vector3(
                backPos.x, backPos.y, backPos.z + z);
    }

    /// <summary>
    /// Example: HSV (0.1, 0.5, 0.8) gives v 1.1, clamped to 1, and s 0.4.
    /// </summary>
    public static Color GetHighlightedColor(Color c)
    {
        float h;
        float s;
        float v;

        Color.RGBToHSV(c, out h, out s, out v);
        v += 0.3f;
        if (v > 1)
            v = 1;
        s -= 0.1f;
        if (s < 0)
            s = 0;
        return Color.HSVToRGB(h, s, v);
    }

    /// <summary>
    /// Highlighted and Selected share selectedColor, and Disabled falls through to the default
    /// branch; the local backColor hides the field, hence this.backColor.
    /// </summary>
    public virtual void SetColors()
    {
        Color textColor = Color.white;
        Color backColor = Color.white;

        if (!initialized)
            Init();
        switch (state)
        {
        case MenuItemState.Default:
            textColor = color;
            backColor = this.backColor;
            break;
        case MenuItemState.Highlighted:
        case MenuItemState.Selected:
            textColor = selectedColor;
            backColor = selectedColor;
            break;
        default:
            textColor = disabledColor;
            backColor = disabledColor;
            break;
        }
        if (text != null)
            text.color = textColor;
        if (background != null)
            background.color = backColor;
    }

    /// <summary>
    /// Unchanged text is skipped; new text resets langId so TranslateLang looks its id up from the
    /// new string.
    /// </summary>
    public virtual void SetText(string txt)
    {
        if (text != null && text.text != txt)
        {
            text.text = txt;
            langId = -1;
            TranslateLang();
        }
    }

    public virtual string GetText()
    {
        if (text != null)
            return text.text;
        return string.Empty;
    }

    public virtual void Init()
    {
        if (initialized)
            return;
        initialized = true;
        if (text != null)
        {
            sound = (AudioSource)text.gameObject.GetComponent(typeof(AudioSource));
            color = text.color;
            pos = text.gameObject.transform.position;
        }
        if (background != null)
        {
            // When both labels exist, the background's AudioSource replaces the text's, even if it
            // has none.
            sound = (AudioSource)background.gameObject.GetComponent(typeof(AudioSource));
            backColor = background.color;
            backPos = background.gameObject.transform.position;
        }
    }

    /// <summary>
    /// The id is looked up once from the first text seen, so later calls translate from that cached
    /// id rather than from text already translated.
    /// </summary>
    public virtual void TranslateLang()
    {
        if (text != null)
        {
            if (langId < 0)
                langId = LanguageControl.GetLangId(text.text);
            text.text = LanguageControl.TranslateStr(langId, text.text);
        }
    }

    /// <summary>
    /// The text label is tried first; the background is tested only when text is missing or missed.
    /// </summary>
    public virtual bool HitTest(Vector2 hitPos)
    {
        bool hit = text != null;

        if (hit)
            hit = text.HitTest(hitPos);
        if (!hit)
        {
            hit = background != null;
            if (hit)
                hit = background.HitTest(hitPos);
        }
        return hit;
    }
}
