/*
 * Awake sets the static instance, calls Init on each manager component on this same GameObject in
 * a fixed order, then calls player.SetData. A failed mission and a player death take the same
 * path: GameStarted goes false, the player's armor is saved, and the end screen shows the campaign
 * stats as a loss.
 */
using UnityEngine;

/// <summary>
/// The start: sets up every manager on this object, then gives the player its weapons.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public Player player;
    public EndScreen endScreen;
    public bool GameStarted;
    public bool GameIsTutorial;

    void Awake()
    {
        instance = this;
        GetComponent<Database>().Init();
        GetComponent<Account>().Init();
        GetComponent<FadeManager>().Init();
        GetComponent<SoundManager>().Init();
        GetComponent<ConfirmPurchase>().Init();
        GetComponent<CustomizeMenu>().Init();
        GetComponent<ObjectiveManager>().Init();
        GetComponent<SpawnManager>().Init();
        GetComponent<LevelManager>().Init();
        GetComponent<UIManager>().Init();
        // MenuManager.Init reads Account.instance and FadeManager.instance, so it must stay after
        // both.
        GetComponent<MenuManager>().Init();
        player.SetData();
    }

    public void MissionFailed()
    {
        GameStarted = false;
        player.SaveArmor();
        endScreen.ShowEndScreen(LevelManager.instance.campaignStats, false);
    }

    public void PlayerKilled()
    {
        MissionFailed();
    }
}
