/*
 * Writes an ammo pack's soft and hard prices into its two text labels as plain integers.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoPack : MonoBehaviour
{
    public Database.AmmoType myType;
    public Text Soft;
    public Text Hard;

    public void SetPrices(int soft, int hard)
    {
        Soft.text = soft.ToString();
        Hard.text = hard.ToString();
    }
}
