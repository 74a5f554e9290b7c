using System;
using UnityEngine;

/// <summary>
/// A shot on its way: it flies forward and hands its damage to the first collider of its mask
/// that it reaches within its range.
/// </summary>
[Serializable]
public class WeaponShot : MonoBehaviour
{
	public LayerMask mask;
	public WeaponDamage weaponDamage = new WeaponDamage();
	public float speed;
	public float range;
	internal WeaponControl weapon;
	private float distance;

	/// <summary>
	/// A shot with speed 0 tests its whole range at once.
	/// </summary>
	public virtual void FixedUpdate()
	{
		float step = (speed > 0) ? speed * Time.deltaTime : range;
		RaycastHit hit;
		if (distance + step > range)
		{
			step = range - distance;
		}
		if (Physics.Raycast(transform.position, transform.forward, out hit, step, mask))
		{
			EnemyControl enemy = (EnemyControl)hit.collider.GetComponentInParent(typeof(EnemyControl));
			PlayerControl player = (PlayerControl)hit.collider.GetComponentInParent(typeof(PlayerControl));
			if (enemy != null)
			{
				enemy.AddDamage(weaponDamage);
			}
			else if (player != null)
			{
				player.AddDamage(weaponDamage);
			}
			// A melee weapon wears with every hit.
			if (weapon != null)
			{
				weapon.ReduceShotCount();
			}
			Destroy(gameObject);
			return;
		}
		transform.position += transform.forward * step;
		distance += step;
		if (distance >= range)
		{
			Destroy(gameObject);
		}
	}
}
