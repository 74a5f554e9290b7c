/*
 * Reads the input axes and fire buttons each frame and turns them into rotation, movement and
 * weapon calls on the PlayerControl and MoveControl found beside it in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInput : MonoBehaviour
{
	public float speedMove = 4;
	public float speedRotation = 90;
	internal PlayerControl player;
	internal MoveControl mover;

	public virtual void Awake()
	{
		player = (PlayerControl)GetComponent(typeof(PlayerControl));
		mover = (MoveControl)GetComponent(typeof(MoveControl));
	}

	/// <summary>
	/// "Fire1" attacks while held; "Horizontal" turns and "Vertical" walks.
	/// </summary>
	public virtual void Update()
	{
		float turn = Input.GetAxis("Horizontal");
		float walk = Input.GetAxis("Vertical");
		if (Input.GetButtonDown("Fire1"))
		{
			player.weapon.Attack();
		}
		else if (Input.GetButtonUp("Fire1"))
		{
			player.weapon.StopAttack();
		}
		if (Input.GetButtonUp("Next Weapon"))
		{
			player.weapon.NextWeapon();
		}
		// Rotation is scaled by Time.deltaTime, so speedRotation is degrees per second: Horizontal
		// at 1 with 90 turns 1.8 degrees in a 0.02 s frame.
		transform.Rotate(new Vector3(0, turn * speedRotation * Time.deltaTime, 0));
		// A negative Vertical value walks backwards.
		mover.Run(transform.forward * walk, speedMove);
		player.weapon.Move(Mathf.Abs(walk));
	}
}
