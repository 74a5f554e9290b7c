// A weapon's or armor's animator controller is an asset that is not here: this plays its states from the
// "Select" parameter the game sets, as that controller would (Move when selected, Hide when not).
using UnityEngine;

public class WeaponAnimator : MonoBehaviour
{
    Animator animator;

    void Awake()
    {
        animator = (Animator)GetComponent(typeof(Animator));
    }

    void Update()
    {
        animator.Play(animator.GetBool("Select") ? "Move" : "Hide");
    }
}
