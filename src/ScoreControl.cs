/*
 * Keeps tallies of what the player achieved in static fields that all instances share. Enemy-typed
 * objects raise the enemy total when they start, and AddScores adds one to the object's own type.
 * The static getters read these tallies, so GetEnemies against GetMaxEnemies gives enemies counted
 * out of those placed.
 */
using System;
using UnityEngine;

/// <summary>
/// Counts what the player achieved in the level, by score type.
/// </summary>
[Serializable]
public class ScoreControl : MonoBehaviour
{
	public ScoreType scoreType = ScoreType.None;
	/// <summary>
	/// One counter per ScoreType value, indexed by that value cast to int.
	/// </summary>
	[NonSerialized]
	static int[] scores = new int[Enum.GetValues(typeof(ScoreType)).Length];
	[NonSerialized]
	static int maxEnemies;

	public virtual void Start()
	{
		// Placeholders that TemplateActivation removes have their type set to None before this.
		if (scoreType == ScoreType.Enemy)
		{
			maxEnemies++;
		}
	}

	public virtual void AddScores()
	{
		// An object left at None still counts, in the None slot.
		scores[(int) scoreType]++;
	}

	public static int GetMaxEnemies()
	{
		return maxEnemies;
	}

	public static int GetStashes()
	{
		return scores[(int) ScoreType.Stash];
	}

	public static int GetEnemies()
	{
		return scores[(int) ScoreType.Enemy];
	}

	public static int GetChests()
	{
		return scores[(int) ScoreType.Chest];
	}

	public static int GetTotalDaggers()
	{
		return scores[(int) ScoreType.Dagger];
	}

	public static int GetTotalBows()
	{
		return scores[(int) ScoreType.Bow];
	}

	public static int GetTotalSwords()
	{
		return scores[(int) ScoreType.Sword];
	}

	public static int GetTotalMaces()
	{
		return scores[(int) ScoreType.Mace];
	}

	public static int GetTotalStaffs()
	{
		return scores[(int) ScoreType.Staff];
	}

	public static int GetTotalSpears()
	{
		return scores[(int) ScoreType.Spear];
	}
}
