/*
 * Shows the menu bar by activating its own GameObject.
 */
using UnityEngine;

public class MenuBar : MonoBehaviour
{
    public void ShowMenuBar()
    {
        gameObject.SetActive(true);
    }
}
