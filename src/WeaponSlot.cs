/*
 * Shows a CustomizeItem's name and menu icon, with the lock mark active only while the item is
 * locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    public Camera camera;
    public Text Name;
    public Image Icon;
    public GameObject LockMark;

    public void SetSlot(CustomizeItem item)
    {
        Name.text = item.Name;
        Icon.sprite = item.MenuIcon;
        LockMark.SetActive(!item.Unlocked);
    }
}
