// The enemy's animator controller is an asset that is not here: this plays its states from the
// parameters the game sets, as that controller would (Idle, Move, Attack, Wound).
using UnityEngine;

public class EnemyAnimator : MonoBehaviour
{
    Animator animator;

    void Awake()
    {
        animator = (Animator)GetComponent(typeof(Animator));
        animator.Play("Idle");
    }

    void Update()
    {
        if (!animator.enabled) return;
        if (!animator.GetBool("Active")) animator.Play("Idle");
        else if (animator.GetBool("Wound")) animator.Play("Wound");
        else if (animator.GetBool("Attack")) animator.Play("Attack");
        else if (animator.GetBool("Move")) animator.Play("Move");
        else animator.Play("Idle");
    }
}
