using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The edited level: the palette of objects, the placed objects under level, and their level
/// file: the wall and level template indices on the first line, then a line a placed object with
/// its name, position and Y angle.
/// </summary>
[Serializable]
public class EditorLevel : MonoBehaviour
{
	public GameObject objectList;
	public GameObject level;
	public string filePath;
	public string fileName = string.Empty;
	public int wallTemplateIndex;
	public int levelTemplateIndex;
	public Material[] templateMaterials;
	[NonSerialized]
	public static bool createGameLevel;
	[NonSerialized]
	public static bool ignoreEnemies;

	/// <summary>
	/// The level files are kept in "Levels" under the persistent data folder.
	/// </summary>
	public virtual void Awake()
	{
		filePath = Path.Combine(Application.persistentDataPath, "Levels");
		Directory.CreateDirectory(filePath);
	}

	public virtual GameObject CloneObject(GameObject obj)
	{
		GameObject clone = Instantiate(obj, obj.transform.position, obj.transform.rotation);
		clone.transform.SetParent(level.transform);
		clone.name = obj.name;
		clone.SetActive(true);
		return clone;
	}

	static bool IsFloor(GameObject obj)
	{
		EditorObject eo = (EditorObject)obj.GetComponent(typeof(EditorObject));
		return eo != null && eo.floor;
	}

	static float GetCellSize(GameObject obj)
	{
		EditorObject eo = (EditorObject)obj.GetComponent(typeof(EditorObject));
		return (eo != null) ? eo.cellSize : 5;
	}

	/// <summary>
	/// False when another active placed object of the same kind (floor or not) stands on the same
	/// grid cell.
	/// </summary>
	public virtual bool CanPlaceObject(GameObject obj)
	{
		float cellSize = GetCellSize(obj);
		Vector3 pos = obj.transform.position;
		GameObject other;
		for (int i = 0; i < level.transform.childCount; i++)
		{
			other = level.transform.GetChild(i).gameObject;
			if (other == obj || !other.activeSelf || IsFloor(other) != IsFloor(obj))
			{
				continue;
			}
			if (Mathf.Round(other.transform.position.x / cellSize) == Mathf.Round(pos.x / cellSize) &&
				Mathf.Round(other.transform.position.z / cellSize) == Mathf.Round(pos.z / cellSize))
			{
				return false;
			}
		}
		return true;
	}

	public virtual GameObject FindObject(string name)
	{
		Transform t = level.transform.Find(name);
		return (t != null) ? t.gameObject : null;
	}

	public virtual void ClearLevel()
	{
		for (int i = level.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(level.transform.GetChild(i).gameObject);
		}
	}

	public virtual void WriteToFile(string name)
	{
		List<string> lines = new List<string>();
		Transform t;
		if (name == string.Empty)
		{
			return;
		}
		lines.Add(wallTemplateIndex + ";" + levelTemplateIndex);
		for (int i = 0; i < level.transform.childCount; i++)
		{
			t = level.transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				lines.Add(string.Join(";", t.gameObject.name, ToStr(t.position.x), ToStr(t.position.y), ToStr(t.position.z), ToStr(t.eulerAngles.y)));
			}
		}
		File.WriteAllLines(Path.Combine(filePath, name), lines);
	}

	static string ToStr(float f)
	{
		return f.ToString(CultureInfo.InvariantCulture);
	}

	static float ToFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Rebuilds the level from the palette by name. A game level built without enemies skips the
	/// objects tagged "Enemy".
	/// </summary>
	public virtual void ReadFromFile(string name)
	{
		string path = Path.Combine(filePath, name);
		string[] lines;
		string[] parts;
		Transform prefab;
		GameObject obj;
		if (!File.Exists(path))
		{
			return;
		}
		lines = File.ReadAllLines(path);
		ClearLevel();
		parts = lines[0].Split(';');
		wallTemplateIndex = int.Parse(parts[0], CultureInfo.InvariantCulture);
		levelTemplateIndex = int.Parse(parts[1], CultureInfo.InvariantCulture);
		for (int i = 1; i < lines.Length; i++)
		{
			parts = lines[i].Split(';');
			prefab = FindPrefab(objectList.transform, parts[0]);
			if (prefab == null || (createGameLevel && ignoreEnemies && prefab.CompareTag("Enemy")))
			{
				continue;
			}
			obj = CloneObject(prefab.gameObject);
			obj.transform.position = new Vector3(ToFloat(parts[1]), ToFloat(parts[2]), ToFloat(parts[3]));
			obj.transform.rotation = Quaternion.Euler(0, ToFloat(parts[4]), 0);
		}
		ReplaceTextures();
	}

	static Transform FindPrefab(Transform list, string name)
	{
		Transform found;
		for (int i = 0; i < list.childCount; i++)
		{
			found = list.GetChild(i).Find(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Floors get the material of the level template, walls that of the wall template.
	/// </summary>
	public virtual void ReplaceTextures()
	{
		GameObject obj;
		int index;
		for (int i = 0; i < level.transform.childCount; i++)
		{
			obj = level.transform.GetChild(i).gameObject;
			index = IsFloor(obj) ? levelTemplateIndex : (obj.CompareTag("Wall") ? wallTemplateIndex : -1);
			if (index < 0 || index >= templateMaterials.Length)
			{
				continue;
			}
			foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
			{
				r.sharedMaterial = templateMaterials[index];
			}
		}
	}
}
