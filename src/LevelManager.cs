/*
 * StartCampaign picks the ObjectiveSet for the account's CampaignLevel and resets the room and
 * stats. It places and readies the player, then spawns and registers one enemy per spawn point on
 * the set's path. Only then does it set GameStarted and start the set's objectives.
 * ContinueCampaign pays a win into Account (currency, XP with any level-ups, and the next campaign
 * level) and shows the end screen. GameStarted is the gate that lets a win be paid only once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the campaign level that CampaignLevel points at and pays for it when it is won.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public List<ObjectiveSet> Campaign = new List<ObjectiveSet>();
    public Room currentRoom;
    public CampaignStats campaignStats;
    public int Reward;
    public int XP;

    public void Init()
    {
        instance = this;
        currentRoom = new Room();
        campaignStats = new CampaignStats();
    }

    public void StartCampaign()
    {
        MenuManager.instance.CloseAllMenus();
        // The campaign wraps around: with 5 sets, CampaignLevel 7 plays set 2. An empty Campaign
        // list makes the modulo throw DivideByZeroException.
        ObjectiveSet set = Campaign[Account.instance.CampaignLevel % Campaign.Count];
        currentRoom = new Room();
        campaignStats = new CampaignStats();

        Player player = GameManager.instance.player;
        player.transform.position = set.PlayerSpawn.position;
        player.AdjustSpawnRotation(set.PlayerSpawn);
        player.SetData();
        player.SetHealth(player.myWeapon, set.CustomPath.EnemySpawns.Count);

        for (int i = 0; i < set.CustomPath.EnemySpawns.Count; i++)
        {
            GameObject obj;
            SpawnManager.instance.SpawnEnemy(out obj);
            obj.transform.position = set.CustomPath.EnemySpawns[i].position;
            Enemy enemy = obj.GetComponent<Enemy>();
            enemy.SetData(set.CustomPath.EnemySpawns[i].GetComponent<Waypoint>());
            enemy.GiveWeapon(0);
            // Each enemy's radarIndex is its position in firstRadar's list.
            UIManager.instance.firstRadar.SetEnemy(enemy.transform, out enemy.radarIndex);
            currentRoom.Enemies.Add(enemy);
        }

        GameManager.instance.GameStarted = true;
        ObjectiveManager.instance.StartObjectiveSet(set);
    }

    /// <summary>
    /// Pays the won level once: the reward, the XP with its level rises, and the next campaign level.
    /// </summary>
    public void ContinueCampaign()
    {
        if (!GameManager.instance.GameStarted)
        {
            return;
        }
        GameManager.instance.GameStarted = false;
        campaignStats.Reward = Reward;
        campaignStats.XP = XP;
        campaignStats.VideoReward = Reward;

        Account account = Account.instance;
        account.SoftCurrency += Reward;
        account.XP += XP;
        // A single win can raise several levels. With ExperienceList [100, 250], level 0 and XP
        // reaching 300, the loop runs twice to level 2 and stops at the list's end.
        while (account.PlayerLevel < Database.instance.ExperienceList.Count && account.XP >= Database.instance.ExperienceList[account.PlayerLevel])
        {
            account.PlayerLevel++;
            Database.instance.CheckNewContent();
        }
        account.CampaignLevel++;

        GameManager.instance.player.SaveArmor();
        GameManager.instance.endScreen.ShowEndScreen(campaignStats, true);
    }

    [System.Serializable]
    public class CampaignStats
    {
        public int Kills;
        public int Reward;
        public int XP;
        public int VideoReward;
        public ObjectiveSet.ConditionTypes lastCondition;
    }
}
