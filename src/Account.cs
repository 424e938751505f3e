/*
 * Keeps the player's currencies, levels, XP, body armor and unlimited-ammo flag. Init loads each
 * from PlayerPrefs, using the current field value as the default when no key is stored. Save
 * writes them back and then asks Database.instance to save. WeaponInventory is stored by neither
 * method.
 */
using UnityEngine;
using System.Collections.Generic;

public class Account : MonoBehaviour
{
    /// <summary>
    /// Set only by Init, so it is null until Init runs.
    /// </summary>
    public static Account instance;
    public int SoftCurrency;
    public int HardCurrency;
    public int PlayerLevel;
    public int CampaignLevel;
    public int XP;
    public int BodyArmor;
    public bool UnlimitedAmmo;
    public List<int> WeaponInventory = new List<int>();

    public void Init()
    {
        instance = this;
        SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", SoftCurrency);
        HardCurrency = PlayerPrefs.GetInt("HardCurrency", HardCurrency);
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", PlayerLevel);
        CampaignLevel = PlayerPrefs.GetInt("CampaignLevel", CampaignLevel);
        XP = PlayerPrefs.GetInt("XP", XP);
        BodyArmor = PlayerPrefs.GetInt("BodyArmor", BodyArmor);
        // The flag is stored as 0 or 1; any nonzero stored value reads back as true.
        UnlimitedAmmo = System.Convert.ToBoolean(PlayerPrefs.GetInt("UnlimitedAmmo", System.Convert.ToInt32(UnlimitedAmmo)));
    }

    public void Save()
    {
        PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
        PlayerPrefs.SetInt("HardCurrency", HardCurrency);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("CampaignLevel", CampaignLevel);
        PlayerPrefs.SetInt("XP", XP);
        PlayerPrefs.SetInt("BodyArmor", BodyArmor);
        PlayerPrefs.SetInt("UnlimitedAmmo", System.Convert.ToInt32(UnlimitedAmmo));
        Database.instance.Save();
    }

    public void DecreaseSoftCurrency(int amount)
    {
        SoftCurrency -= amount;
    }

    public void DecreaseHardCurrency(int amount)
    {
        HardCurrency -= amount;
    }
}
