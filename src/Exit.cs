/*
 * Level exit trigger that fires for any collider: a tutorial exit sets NewGame to 1 and returns to
 * the menu, otherwise the campaign continues.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public bool isTutorial;

    void OnTriggerEnter()
    {
        if (isTutorial)
        {
            PlayerPrefs.SetInt("NewGame", 1);
            UIManager.instance.QuitToMenu();
        }
        else
        {
            LevelManager.instance.ContinueCampaign();
        }
    }
}
