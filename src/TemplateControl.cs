/*
 * Holds the inspector's prefab arrays and exposes the last awoken instance through the static
 * control field, so other code reaches them without a reference.
 */
using System;
using UnityEngine;

/// <summary>
/// The prefabs that placeholders turn into.
/// </summary>
[Serializable]
public class TemplateControl : MonoBehaviour
{
	public GameObject[] enemyPrefab;
	public GameObject[] trapPrefab;
	public GameObject[] lootPrefab;
	public GameObject[] containerPrefab;
	public GameObject[] openedContainerPrefab;
	[NonSerialized]
	public static TemplateControl control;

	public virtual void Awake()
	{
		control = this;
	}
}
