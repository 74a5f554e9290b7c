using UnityEngine;

public static class InterfaceControl
{
	const float referenceHeight = 720;
	const int referenceFontSize = 24;

	/// <summary>
	/// The font size for the current screen height: 24 at the reference height of 720.
	/// </summary>
	public static void ScaleGUIText(GUIText t)
	{
		t.fontSize = (int) Mathf.Round(referenceFontSize * Screen.height / referenceHeight);
	}
}
