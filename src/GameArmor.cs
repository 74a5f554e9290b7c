/*
 * One armor's objects and durability; PlayerControl subtracts its defense minimum from damage.
 */
using System;
using UnityEngine;

[Serializable]
public class GameArmor
{
	public GameObject armorObject;
	public GameObject subArmor;
	public Animator animator;
	public bool enabled;
	public WeaponDamage defense = new WeaponDamage();
	public int durability;
}
