/*
 * Definition and live state for one weapon. Database.Weapons and the Player's inventory hold the
 * same object, so clip, stat and upgrade changes show in both.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour {
    public string Name;
    public string NameIngame;
    public string SubnameIngame;

    [Header("Weapon stats")]
    public float DPS;
    public float Damage;
    /// <summary>
    /// Minimum seconds between shots, so lower values fire faster.
    /// </summary>
    public float Speed;
    public int AmmoPerShot;
    public int ClipSize;
    [System.NonSerialized]
    public int CurrentClip;
    public float ReloadSpeed;
    /// <summary>
    /// Player compares this with the squared distance. Zero means unlimited.
    /// </summary>
    public int Range;

    [Header("Properties")]
    public Sprite Icon;
    public Database.WeaponType WeaponType;
    public int myIndex;
    public Database.AmmoType ammoType;
    /// <summary>
    /// Percentage: half of (100 - hitChance) is the miss band and half of hitChance is the
    /// double-damage band.
    /// </summary>
    public int hitChance;
    public WeaponItem MenuModel;

    [Header("Audio")]
    public AudioSource audio;
    public bool OneShotAudio;
    public AudioSource ReloadSound;
    public AudioSource HitSound;
    public AnimationClip animation;

    [Header("Shop")]
    public bool Unlocked;
    public bool NewContent;
    public int SoftPrice;
    public int HardPrice;
    public int LevelRequirement;
    public float Stars;



    [Header("Upgrade Values")]
    public float DropChance;
    public float Weight;
    /// <summary>
    /// Each Start/End pair is interpolated in quarter steps by its upgrade counter, so counter 4
    /// reaches End.
    /// </summary>
    public float DamageStart;
    public float DamageEnd;
    public int ClipSizeStart;
    public int ClipSizeEnd;
    public float SpeedStart;
    public float SpeedEnd;
    public float ReloadTimeStart;
    public float ReloadTimeEnd;


    [Header("Upgrade Counters")]
    public int DamageUpgrade;
    public int ClipSizeUpgrade;
    public int SpeedUpgrade;
    public int ReloadTimeUpgrade;

    [Header("Upgrade Costs")]
    public int FullUpgradeGoldPrice;
    public List<int> UpgradePrices = new List<int>();

}
