/*
 * Rewrites the attached GUIText on every GUI pass with the platform, graphics device, video
 * memory, shader level, screen DPI and current resolution. Nothing happens if no GUIText is
 * attached.
 */
using UnityEngine;

using System;

[Serializable]
public class ShowSysInfo : MonoBehaviour
{
	public virtual void OnGUI()
	{
		if ((GUIText) GetComponent(typeof(GUIText)))
		{
			string os = null;
			// For example, a reported level of 30 is displayed as 3.
			float shaderLevel = SystemInfo.graphicsShaderLevel / 10f;

			if (Application.platform == RuntimePlatform.Android)
				os = "Android";
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
				os = "IPone";

			// On any platform not matched here, os stays null and is concatenated as empty text.
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
				os = "Windows";

			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
				os = " Mac OS X";

			((GUIText) GetComponent(typeof(GUIText))).text = os + ", " + 
				SystemInfo.graphicsDeviceVersion + ",\nVideoMem(" + SystemInfo.graphicsMemorySize + "),\nShaderLevel(" + 
					shaderLevel + "),\nDPI(" + Screen.dpi + "),\nResolution(" + Screen.currentResolution.width + ","
						+ Screen.currentResolution.height + ")";

		}
	}
}
