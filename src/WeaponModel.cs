/*
 * Plays the muzzle-flash particle system each time FireWeapon is called.
 */
using UnityEngine;

public class WeaponModel : MonoBehaviour
{
    public ParticleSystem MuzzleFlash;

    public void FireWeapon()
    {
        MuzzleFlash.Play();
    }
}
