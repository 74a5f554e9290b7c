/*
 * Holds five menu colors, serializable so Unity can store and edit them.
 */
using UnityEngine;

[System.Serializable]
public class MenuColors {	
	public Color text;
	public Color background;
	public Color selectedText;
	public Color selectedBackground;
	public Color disabled;
}
