/*
 * Scene singleton that holds the game's data: weapon, outfit and enemy definitions, player stats,
 * an experience table, and one ammo pool per ammo type. Init must run before anything reads
 * instance, because it sets the static and then loads saved progress from PlayerPrefs. Saved keys
 * are built from list positions, such as "Weapons" + i + "Unlocked", so reordering a list in the
 * inspector moves saved state onto different items. Each ammo pool has two counts: Amount is the
 * live count and StartAmount is a checkpoint. SaveAmmo copies live counts into checkpoints,
 * ResetAmmo copies them back, and Save writes checkpoints to disk.
 */
using UnityEngine;
using System.Collections.Generic;
public class Database : MonoBehaviour
{
    /// <summary>
    /// Null until Init runs.
    /// </summary>
    public static Database instance;
    [System.Serializable]
    public class AmmoPool
    {
        public string Name;
        public string shopName;
        public AmmoType ammoType;
        public int Amount;
        public int StartAmount;
    }
    /// <summary>
    /// Lookups scan this list in order, so if one AmmoType appears twice, only the first pool is
    /// ever used. Load writes to element 0, so the list must not be empty.
    /// </summary>
    public List<AmmoPool> ammoPool = new List<AmmoPool>();

    #region public enums
    public enum WeaponType { Pistol, Machinegun, Rifle, Bazooka, };
    public enum AmmoType { mm10_9,mm7_7,gauge10,mm5_56,mm50,mm40,mm80,mm72,mm66};
    #endregion

    [System.Serializable]
    public class CharacterStats
    {
        public string Name;

        public float Health;
        public float MaxHealth;
        public float MoveSpeed;
        /// <summary>
        /// Player.SetHealth indexes this list by campaign level, clamped to the last entry.
        /// </summary>
        public List<float> HealthList = new List<float>();
        public AnimationCurve Difficulty;
        public List<int> WeaponList = new List<int>();
    }

    public CharacterStats PlayerStats;
    public List<Weapon> Weapons = new List<Weapon>();
    public List<CustomizeItem> Clothing = new List<CustomizeItem>();
    public List<CustomizeItem> Hats = new List<CustomizeItem>();
    public List<CustomizeItem> Glasses = new List<CustomizeItem>();
    public List<CharacterStats> Enemies = new List<CharacterStats>();
    public List<int> ExperienceList = new List<int>();

    public void Init()
    {
        instance = this;
        Load();
    }


    /// <summary>
    /// No bounds check, so an out-of-range index throws.
    /// </summary>
    public Weapon GetWeapon(int index)
    {
        return Weapons[index];
    }

    /// <summary>
    /// Exact, case-sensitive match on Name. Returns the first match, or null if nothing matches.
    /// </summary>
    public Weapon GetWeapon(string name)
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            if (Weapons[i].Name == name)
            {
                return Weapons[i];
            }
        }
        return null;
    }

    public CharacterStats GetEnemy(int index)
    {
        return Enemies[index];
    }

    public CharacterStats GetPlayerStats()
    {
        return PlayerStats;
    }

    /// <summary>
    /// Returns the first pool of that type, or null. Player.SetWeapon uses the result without a
    /// null check, so every weapon's ammoType needs a pool here.
    /// </summary>
    public AmmoPool GetAmmo(AmmoType type)
    {
        foreach(AmmoPool pool in ammoPool)
        {
            if (pool.ammoType == type)
            {
                return pool;
            }
        }
        return null;
    }

    /// <summary>
    /// After adding, checkpoints every pool, not just this one, so a later ResetAmmo will not take
    /// the gift back. An unmatched type is a silent no-op. Nothing is written to PlayerPrefs here.
    /// </summary>
    public void GiveAmmo(AmmoType ammo, int amount)
    {
        for(int i = 0; i < ammoPool.Count; i++)
        {
            if (ammoPool[i].ammoType == ammo)
            {
                ammoPool[i].Amount += amount;
                SaveAmmo();
                return;
            }
        }
    }

    /// <summary>
    /// Rolls every pool's live count back to its last checkpoint. This changes memory only.
    /// </summary>
    public void ResetAmmo()
    {
        for(int i = 0; i < ammoPool.Count; i++)
        {
            ammoPool[i].Amount = ammoPool[i].StartAmount;
        }
    }

    /// <summary>
    /// Memory only. PlayerPrefs changes only when Save writes StartAmount.
    /// </summary>
    public void SaveAmmo()
    {
        for (int i = 0; i < ammoPool.Count; i++)
        {
            ammoPool[i].StartAmount = ammoPool[i].Amount;
        }
    }

    /// <summary>
    /// Flags only weapons whose requirement equals the current level exactly. Reaching level 5
    /// flags level-5 weapons, not any from skipped levels. Then it persists everything.
    /// </summary>
    public void CheckNewContent()
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            if (Weapons[i].LevelRequirement == Account.instance.PlayerLevel)
            {
                Weapons[i].NewContent = true;
            }

        }
        Save();
    }

    /// <summary>
    /// Bools are stored as 0 and 1. For ammo, the value written is StartAmount, and SaveAmmo runs
    /// only after the write. So a live Amount changed since the last checkpoint reaches disk only
    /// on the next Save.
    /// </summary>
    public void Save()
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            PlayerPrefs.SetInt("Weapons" + i + "Unlocked", System.Convert.ToInt32(Weapons[i].Unlocked));
            PlayerPrefs.SetInt("Weapons" + i + "NewContent", System.Convert.ToInt32(Weapons[i].NewContent));
            PlayerPrefs.SetInt("Weapons" + i + "DamageUpgrade", Weapons[i].DamageUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ClipSizeUpgrade", Weapons[i].ClipSizeUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "SpeedUpgrade", Weapons[i].SpeedUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ReloadTimeUpgrade", Weapons[i].ReloadTimeUpgrade);
        }
        for (int i = 0; i < Clothing.Count; i++)
        {
            PlayerPrefs.SetInt("Clothing" + i + "Unlocked", System.Convert.ToInt32(Clothing[i].Unlocked));
        }
        for (int i = 0; i < Hats.Count; i++)
        {
            PlayerPrefs.SetInt("Hats" + i + "Unlocked", System.Convert.ToInt32(Hats[i].Unlocked));
        }
        for (int i = 0; i < Glasses.Count; i++)
        {
            PlayerPrefs.SetInt("Glasses" + i + "Unlocked", System.Convert.ToInt32(Glasses[i].Unlocked));
        }
        
        for (int i = 0; i < ammoPool.Count; i++)
        {
            PlayerPrefs.SetInt("ammoPool" + i + "Amount", ammoPool[i].StartAmount);
        }

        SaveAmmo();
        
    }

    /// <summary>
    /// Missing keys read as 0, so a fresh install starts with everything locked, no upgrades, and
    /// an ammo checkpoint of 0.
    /// </summary>
    public void Load()
    {
        for (int i = 0; i < Weapons.Count; i++)
        {
            Weapons[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapons" + i + "Unlocked", 0));
            Weapons[i].NewContent = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapons" + i + "NewContent", 0));
            Weapons[i].DamageUpgrade = PlayerPrefs.GetInt("Weapons" + i + "DamageUpgrade", 0);
            Weapons[i].ClipSizeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ClipSizeUpgrade", 0);
            Weapons[i].SpeedUpgrade = PlayerPrefs.GetInt("Weapons" + i + "SpeedUpgrade", 0);
            Weapons[i].ReloadTimeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ReloadTimeUpgrade", 0);

        }
        // Weapon 0 is forced unlocked whatever was saved. Clothing 0 and 1 and hat 0 are forced
        // the same way below, so those lists need at least that many entries. Glasses get no
        // forced unlock.
        Weapons[0].Unlocked = true;
        for (int i = 0; i < Clothing.Count; i++)
        {
            Clothing[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Clothing" + i + "Unlocked", 0));
        }
        Clothing[0].Unlocked = true;
        Clothing[1].Unlocked = true;
        for (int i = 0; i < Hats.Count; i++)
        {
            Hats[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Hats" + i + "Unlocked", 0));
        }
        Hats[0].Unlocked = true;
        for (int i = 0; i < Glasses.Count; i++)
        {
            Glasses[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Glasses" + i + "Unlocked", 0));
        }
        for (int i = 0; i < ammoPool.Count; i++)
        {
            ammoPool[i].StartAmount = PlayerPrefs.GetInt("ammoPool" + i + "Amount", 0);
        }
        // Every load overrides the first pool's saved checkpoint with 50. Its live Amount is not
        // touched here.
        ammoPool[0].StartAmount = 50;
    }

}
