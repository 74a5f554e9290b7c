/*
 * Serializable data of one weapon: objects, kind flags, shot timing and damage, with shot counters
 * kept in GameUtils' encoded form.
 */
using System;
using UnityEngine;

[Serializable]
public class GameWeapon
{
	public string name;
	public GameObject weapon;
	public GameObject subWeapon;
	public GameObject shot;
	public GameObject magicShot;
	public Animator animator;
	public bool enabled;
	public bool unlocked;
	public bool twoHanded;
	public bool melee;
	public bool ranged;
	public bool throwing;
	public bool magical;
	public bool isShot;
	public bool isStartShot;
	public bool isEndShot;
	public float range = 2;
	public float speed;
	/// <summary>
	/// The declared 1 is a plain non-negative value, so GetShotMax reads it as 1 until SetShotMax
	/// stores an encoded one.
	/// </summary>
	public int shotMax = 1;
	public int shotMagic;
	public int shotRounds = 1;
	public float shotStartTime;
	public float shotTime;
	public float shotEndTime;
	public WeaponDamage damage = new WeaponDamage();
	public int shotCount;

	/// <summary>
	/// Shots, ammo or durability, stored through GameUtils like the other counters.
	/// </summary>
	public virtual int GetShotCount()
	{
		return GameUtils.GetInt(shotCount);
	}

	public virtual void SetShotCount(int count)
	{
		// Stored negated minus one: count 3 becomes -4, which GetShotCount turns back into 3.
		shotCount = GameUtils.SetInt(count);
	}

	public virtual int GetShotMax()
	{
		return GameUtils.GetInt(shotMax);
	}

	public virtual void SetShotMax(int max)
	{
		shotMax = GameUtils.SetInt(max);
	}
}
