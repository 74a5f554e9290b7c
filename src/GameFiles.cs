/*
 * Every accessor goes through GetValues, so the first call reads the file, if there is one, and
 * later calls share that dictionary; setters change only memory, and nothing reaches disk until
 * Save rewrites the whole file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The saved game: a key-value store read from the save file in the persistent data folder on
/// first use, and written back by Save.
/// </summary>
public static class GameFiles
{
	static Dictionary<string, string> values;

	static string GetFileName()
	{
		return Path.Combine(Application.persistentDataPath, "game.sav");
	}

	static Dictionary<string, string> GetValues()
	{
		if (values == null)
		{
			values = new Dictionary<string, string>();
			if (File.Exists(GetFileName()))
			{
				foreach (string line in File.ReadAllLines(GetFileName()))
				{
					int i = line.IndexOf('=');
					// Only the first '=' splits, so "a=b=c" stores key "a" with value "b=c"; lines
					// without '=' or starting with it are skipped, and a repeated key keeps its
					// last value.
					if (i > 0)
					{
						values[line.Substring(0, i)] = line.Substring(i + 1);
					}
				}
			}
		}
		return values;
	}

	public static int GetInt(string key, int defaultValue)
	{
		string s;
		int v;
		// Missing or unparsable values give defaultValue.
		return (GetValues().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) ? v : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		GetValues()[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		string s;
		// Any stored text but "1" reads as false.
		return GetValues().TryGetValue(key, out s) ? s == "1" : defaultValue;
	}

	public static void SetBool(string key, bool value)
	{
		GetValues()[key] = value ? "1" : "0";
	}

	public static void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in GetValues())
		{
			lines.Add(pair.Key + "=" + pair.Value);
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(GetFileName(), lines);
	}
}
