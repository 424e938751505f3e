/*
 * Applies the equipped look to the player model: it sets the skin texture on a material and
 * activates one weapon, hat and glasses object from inspector lists, hiding the previous one. Load
 * reads the four indices from PlayerPrefs, Save writes them back, and SetCharacter loads and then
 * applies all four. One index selects both the weapon model here and the Database weapon whose
 * type drives the animation, so the two lists must share the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCustomization : MonoBehaviour
{
    public Material playerMaterial;
    public WeaponModel curWeapon;
    public GameObject curHat;
    public GameObject curGlasses;
    /// <summary>
    /// These initial values of 1 are replaced by Load, which uses 0 for missing keys.
    /// </summary>
    public int EquippedClothing = 1;
    public int EquippedHat =1;
    public int EquippedGlasses =1;
    public int EquippedWeapon = 1;
    public List<Texture2D> Skins = new List<Texture2D>();
    public List<WeaponModel> Weapons = new List<WeaponModel>();
    public List<GameObject> Hats = new List<GameObject>();
    public List<GameObject> Glasses = new List<GameObject>();

    public void SetCharacter()
    {
        Load();
        CustomizeCharacter(EquippedClothing, EquippedHat, EquippedGlasses, EquippedWeapon);
    }

    public void CustomizeCharacter(int Clothing, int Hat, int Glasses, int Weapon)
    {
        SetWeapon(Weapon);
        SetHat(Hat);
        SetGlasses(Glasses);
        SetClothing(Clothing);
    }

    public void SetClothing(int Clothing)
    {
        // Every renderer that uses this material changes with it.
        playerMaterial.mainTexture = Skins[Clothing];
    }

    public void SetWeapon(int Weapon)
    {
        if (curWeapon != null)
        {
            curWeapon.gameObject.SetActive(false);
        }
        // Index out of range throws; there is no bounds check.
        curWeapon = Weapons[Weapon];
        curWeapon.gameObject.SetActive(true);
        // Needs GameManager.instance.player and Database.instance to be set already.
        GameManager.instance.player.animationCharacter.SetWeapon((int)Database.instance.Weapons[Weapon].WeaponType);
    }

    public void SetHat(int Hat)
    {
        if (curHat != null)
        {
            curHat.gameObject.SetActive(false);
        }
        // The previous hat is hidden first, so only one hat is active at a time.
        curHat = Hats[Hat];
        curHat.gameObject.SetActive(true);
    }

    public void SetGlasses(int _Glasses)
    {
        if (curGlasses != null)
        {
            curGlasses.gameObject.SetActive(false);
        }
        curGlasses = Glasses[_Glasses];
        curGlasses.gameObject.SetActive(true);
    }

    public void Save()
    {
        PlayerPrefs.SetInt("EquippedClothing", EquippedClothing);
        PlayerPrefs.SetInt("EquippedHat", EquippedHat);
        PlayerPrefs.SetInt("EquippedGlasses", EquippedGlasses);
        PlayerPrefs.SetInt("EquippedWeapon", EquippedWeapon);
    }
    public void Load()
    {
        EquippedClothing = PlayerPrefs.GetInt("EquippedClothing", 0);
        EquippedHat = PlayerPrefs.GetInt("EquippedHat", 0);
        EquippedGlasses = PlayerPrefs.GetInt("EquippedGlasses", 0);
        EquippedWeapon = PlayerPrefs.GetInt("EquippedWeapon", 0);
    }

}
