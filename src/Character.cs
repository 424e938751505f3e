/*
 * Maps character actions onto named Animator parameters and triggers; every call needs animator
 * assigned.
 */
using UnityEngine;

/// <summary>
/// Drives a character's Animator parameters.
/// </summary>
public class Character : MonoBehaviour
{
    public Animator animator;

    public void SetCrouch(bool crouch)
    {
        animator.SetBool("Crouch", crouch);
    }

    public void SetWeapon(int weaponType)
    {
        animator.SetInteger("WeaponType", weaponType);
    }

    public void Lockon(bool lockon)
    {
        animator.SetBool("Lockon", lockon);
    }

    public void SetWalking(Vector3 move)
    {
        // Only the forward (z) part of the move drives the walk.
        animator.SetFloat("Forward", move.z);
    }

    public void SetReload(float reloadTime)
    {
        animator.SetFloat("ReloadTime", reloadTime);
        animator.SetTrigger("Reload");
    }

    public void ShootPistol(float speed, float length)
    {
        // Shoot speed is clip length over weapon speed: a 0.3 clip at speed 0.5 plays at 0.6. Zero
        // or negative speed gives 1.
        animator.SetFloat("ShootSpeed", speed > 0 ? length / speed : 1);
        animator.SetTrigger("Shoot");
    }

    public void SetPlayerState(int state)
    {
        animator.SetInteger("PlayerState", state);
    }

    /// <summary>
    /// Resets crouch, lock-on, state and walk; WeaponType and ReloadTime keep their last values.
    /// </summary>
    public void GameReset()
    {
        animator.SetBool("Crouch", false);
        animator.SetBool("Lockon", false);
        animator.SetInteger("PlayerState", 0);
        animator.SetFloat("Forward", 0);
    }
}
