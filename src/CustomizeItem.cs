/*
 * Shop record for one clothing, hat or glasses item: unlock flag, prices, index and menu visuals.
 */
using UnityEngine;

public class CustomizeItem : MonoBehaviour {

    public string Name;
    public bool Unlocked;
    public int SoftPrice;
    public int HardPrice;
    public int Index;
    public WeaponItem MenuModel;
    public Sprite MenuIcon;

}
