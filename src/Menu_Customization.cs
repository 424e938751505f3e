/*
 * Switches the customization screen to its weapons tab by showing WeaponsTab and hiding
 * CustomizeTab.
 */
using UnityEngine;

public class Menu_Customization : MonoBehaviour
{
    public GameObject WeaponsTab;
    public GameObject CustomizeTab;

    public void SelectWeapons()
    {
        WeaponsTab.SetActive(true);
        CustomizeTab.SetActive(false);
    }
}
