using System;
using UnityEngine;

[Serializable]
public class PlayerControl : MonoBehaviour
{
	public WeaponControl weapon;
	public float life = 100;
	public int maxLife = 100;
	/// <summary>
	/// Keys held, by key index.
	/// </summary>
	public int[] keys = new int[4];
	internal int bonusDefense;

	public virtual void Start()
	{
		weapon.Load();
	}

	public virtual float GetLife()
	{
		return life;
	}

	public virtual int GetMaxLife()
	{
		return maxLife;
	}

	/// <summary>
	/// Returns false when nothing would change, like WeaponControl.AddMagic.
	/// </summary>
	public virtual bool AddLife(int value)
	{
		if ((life >= GetMaxLife() && value >= 0) || (life <= 0 && value <= 0))
		{
			return false;
		}
		life = Mathf.Clamp(life + value, 0, GetMaxLife());
		return true;
	}

	/// <summary>
	/// The worn armor's defense and the bonus defense are taken off the damage.
	/// </summary>
	public virtual void AddDamage(WeaponDamage damage)
	{
		float defense = bonusDefense;
		float value;
		if (weapon.IsArmor(weapon.armorIndex))
		{
			defense += weapon.armors[weapon.armorIndex].defense.GetMinValue();
		}
		value = damage.GetValue() - defense;
		if (value > 0)
		{
			life = Mathf.Clamp(life - value, 0, GetMaxLife());
		}
	}

	public virtual int GetMagic()
	{
		return weapon.GetMagic();
	}

	public virtual int GetMaxMagic()
	{
		return weapon.GetMaxMagic();
	}

	public virtual bool AddMagic(int value)
	{
		return weapon.AddMagic(value);
	}

	/// <summary>
	/// -1 past the last key slot.
	/// </summary>
	public virtual int GetKeyCount(int i)
	{
		return (i >= 0 && i < keys.Length) ? keys[i] : -1;
	}

	public virtual void SetKeyCount(int i, int count)
	{
		if (i >= 0 && i < keys.Length)
		{
			keys[i] = count;
		}
	}

	public virtual void ChangeArmor(int i)
	{
		weapon.ChangeArmor(i);
	}

	public virtual void ChangeWeapon(int i)
	{
		weapon.StartCoroutine(weapon.ChangeWeapon(i));
	}

	/// <summary>
	/// The value comes from InventoryControl.GetWeaponValue: 0 takes the weapon away, -1 gives a
	/// magic weapon, and a positive value gives the weapon with that many shots.
	/// </summary>
	public virtual void EquipWeapon(int i, int value)
	{
		if (value == 0)
		{
			weapon.RemoveWeapon(i);
		}
		else
		{
			weapon.EnableWeapon(i, true);
			if (value > 0)
			{
				weapon.weapons[i].SetShotCount(value);
			}
		}
	}

	/// <summary>
	/// Portals are triggered from here: walking into one moves the player to the linked portal.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		PortalControl portal = (PortalControl)other.GetComponentInParent(typeof(PortalControl));
		if (portal != null)
		{
			StartCoroutine(portal.MoveObject(gameObject));
		}
	}
}
