using System;
using UnityEngine;

/// <summary>
/// A door, chest or lever with the action texts it shows, kept in English and translated on
/// every language change.
/// </summary>
[Serializable]
public class PlayerActionObject : MonoBehaviour
{
	public GUIText[] texts;
	private string[] captions;

	public virtual void Awake()
	{
		captions = new string[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			captions[i] = texts[i].text;
		}
	}

	public virtual void Start()
	{
		UpdateLanguage();
	}

	public virtual void UpdateLanguage()
	{
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].text = LanguageControl.Translate(captions[i]);
		}
	}
}
