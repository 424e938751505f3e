/*
 * Plays the first campaign level through host commands and checks several things: its four
 * objectives, victory and fail reasons, rewards and their saving, wave spawning, exits and the
 * time text. KillRoom deals 1000 damage to each enemy of the current room, so a test can meet the
 * kill objective at once. Some tests shorten the objective list, change waypoint waits or set the
 * campaign level before starting. The changes do not leak because the scene is rebuilt for every
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    static void KillRoom()
    {
        // Iterates a copy because a killed enemy is removed from Enemies, and changing a list
        // during its own foreach throws.
        foreach (Enemy enemy in LevelManager.instance.currentRoom.Enemies.ToArray())
        {
            enemy.GetDamage(1000);
        }
    }

    [Fact]
    public void CampaignLevelRunsItsObjectivesInOrderAndPays()
    {
        Run("click Managers StartCampaign", "wait 0.1");
        Assert.False(Shown("MainMenu"));
        Assert.Equal("1/4", Text("Objective/Number"));
        Assert.Equal("Start the generator", Text("Objective/Description"));
        Assert.Equal(2, LevelManager.instance.currentRoom.Enemies.Count);

        // One second on the action point fills the bar about halfway. Leaving for 1.5 s hides the
        // bar without completing the objective, and a full 2.1 s stay completes it.
        Run("enter ActionPoint", "wait 1");
        Assert.InRange(ObjectiveManager.instance.ActionBarFill.fillAmount, 0.4f, 0.6f);
        Run("leave ActionPoint", "wait 1.5");
        Assert.False(Shown("ActionBar"));
        Assert.Equal("1/4", Text("Objective/Number"));
        Run("enter ActionPoint", "wait 2.1");
        Assert.Equal("2/4", Text("Objective/Number"));

        // The pause list marks entry 0 done and entry 1 current; entry 3 shows the 10-second wait
        // that follows the kill objective.
        Run("click Managers OpenPauseObjectives");
        Assert.True(Shown("Entry0/Completed"));
        Assert.True(Shown("Entry1/Current"));
        Assert.Equal("Clear the camp", Text("Entry2/Description"));
        Assert.Equal("0:10", Text("Entry3/SubText"));
        Run("click Managers ClosePauseObjectives", "enter Keycard", "wait 0.1");
        // Picking up the keycard removes it and advances to the kill objective.
        Assert.False(Shown("Keycard"));
        Assert.Equal("Clear the camp", Text("Objective/Description"));

        // Killing the room moves straight to objective 4, and the level is won once its 10 s pass.
        KillRoom();
        Run("wait 0.1");
        Assert.Equal("4/4", Text("Objective/Number"));
        Run("wait 10.1");
        Assert.True(Shown("Victory"));
        Assert.DoesNotContain("Error", Log.ToString());
        // Soft currency goes from the starting 1000 to 1500 and is written to PlayerPrefs along
        // with the campaign level.
        Assert.Equal("500", Text("SoftReward"));
        Assert.Equal("150", Text("XPReward"));
        Assert.Equal(1500, Account.SoftCurrency);
        Assert.Equal(1, Account.PlayerLevel);
        Assert.Equal(1, Account.CampaignLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("CampaignLevel", 0));
        Assert.Equal(1500, PlayerPrefs.GetInt("SoftCurrency", 0));
        Assert.True(Database.instance.Weapons[0].NewContent);

        // A copy of the first objective set is appended; with CampaignLevel now 1, the next start
        // is expected to use that copy.
        ObjectiveSet second = Object.Instantiate(LevelManager.instance.Campaign[0].gameObject).GetComponent<ObjectiveSet>();
        LevelManager.instance.Campaign.Add(second);
        Run("click Managers QuitToMenu", "click Managers StartCampaign");
        Assert.Same(second, ObjectiveManager.instance.currentObjectiveSet);
    }

    [Theory]
    [InlineData(1, "wait 0.1")]
    [InlineData(3, "enter Keycard")]
    public void LevelEndsCleanlyOnAnActionOrAKillObjectiveMetBeforeItStarts(int kept, string last)
    {
        // Keeps only the first kept objectives. With 1, the action point alone ends the level.
        // With 3, the room is already dead when the kill objective begins, so the keycard ends it.
        // Firing after victory must log no error.
        LevelManager.instance.Campaign[0].Objectives.RemoveRange(kept, 4 - kept);
        Run("click Managers StartCampaign", "wait 0.1");
        KillRoom();
        Run("enter ActionPoint", "wait 2.1", last, "wait 0.1");
        Assert.True(Shown("Victory"));
        Run("click Player StartFiring", "wait 0.1");
        Assert.DoesNotContain("Error", Log.ToString());
    }

    [Fact]
    public void LevelRisesStopAtTheEndOfTheExperienceList()
    {
        // Entering Exit twice pays once: XP goes 500 + 150 = 650 and soft currency 1000 + 500.
        // Player level ends at 3 and every weapon is marked new.
        Account.XP = 500;
        Run("click Managers StartCampaign", "enter Exit", "enter Exit");
        Assert.Equal(650, Account.XP);
        Assert.Equal(3, Account.PlayerLevel);
        Assert.Equal(1500, Account.SoftCurrency);
        Assert.True(Database.instance.Weapons.TrueForAll(w => w.NewContent));
    }

    [Fact]
    public void DetectedUnderUndetectedFails()
    {
        Run("click Managers StartCampaign", "wait 0.1");
        // Entering a zombie's inner zone from here alerts the room, which fails the level with no
        // reward and no currency change.
        Player.transform.position = new Vector3(0, 0, 12);
        Run("enter Inner", "wait 0.1");
        Assert.True(LevelManager.instance.currentRoom.EnemiesAlerted);
        Assert.True(Zombie(1).Alerted);
        Assert.True(Shown("Defeat"));
        Assert.Equal("YOU WERE DETECTED", Text("FailReason"));
        Assert.Equal("0", Text("SoftReward"));
        Assert.Equal(1000, Account.SoftCurrency);
        Assert.False(GameManager.instance.GameStarted);
    }

    [Fact]
    public void OutOfTimeFails()
    {
        ReachKillObjective();
        // The limit runs out between 59.5 and 60.1 s after the kill objective begins, and the
        // campaign level does not advance.
        Run("wait 59.5");
        Assert.True(GameManager.instance.GameStarted);
        Run("wait 0.6");
        Assert.Equal("OUT OF TIME", Text("FailReason"));
        Assert.Equal(0, Account.CampaignLevel);
    }

    [Fact]
    public void KilledPlayerFailsAndEndScreenGoesBackToTheMenu()
    {
        Run("click Managers StartCampaign", "wait 0.1");
        // Death fails the level and saves body armour 0. The reward video after a failure pays +0
        // and shows no double reward.
        Player.GetDamage(1000, Zombie(0).transform);
        Run("wait 1");
        Assert.Equal("OBJECTIVES FAILED", Text("FailReason"));
        Assert.Equal(0, PlayerPrefs.GetInt("BodyArmor", -1));

        Run("click EndScreen ShowRewardVideo");
        Assert.False(Shown("DoubleReward"));
        Assert.Equal("+0", Text("VideoAmount"));
        Run("click EndScreen CloseEndScreen", "wait 1");
        Assert.False(Shown("EndScreenHolder"));

        GameObject zombie = Zombie(0).gameObject;
        // Quitting destroys the level's zombies (a destroyed object tests false), and a new start
        // begins again at objective 1.
        Run("click Managers QuitToMenu", "wait 1");
        Assert.False(zombie);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Level1"));
        Run("click Managers StartCampaign", "wait 0.1");
        Assert.True(GameManager.instance.GameStarted);
        Assert.Equal("1/4", Text("Objective/Number"));
    }

    [Fact]
    public void RewardVideoDoublesTheReward()
    {
        // The video doubles the 500 reward: 1000 + 500 + 500 = 2000, also saved to PlayerPrefs.
        Run("click Managers StartCampaign", "enter Exit", "wait 1", "click EndScreen ShowRewardVideo");
        Assert.Equal("+500", Text("VideoAmount"));
        Assert.Equal(2000, Account.SoftCurrency);
        Assert.Equal(2000, PlayerPrefs.GetInt("SoftCurrency", 0));
    }

    [Fact]
    public void StandYourGroundSpawnsWavesUntilTheTimeIsUp()
    {
        // Campaign level 5 is the wave mode checked here. The spawner is switched off and on so it
        // starts over with the 1 s waypoint waits.
        Account.CampaignLevel = 5;
        foreach (Waypoint spawn in LevelManager.instance.Campaign[0].WaypointSpawn)
        {
            spawn.WaitTime = 1;
        }
        GameObject spawner = GameObject.Find("SpawnSystem");
        spawner.SetActive(false);
        spawner.SetActive(true);
        ReachKillObjective();
        KillRoom();
        Run("wait 0.1");
        TimedActionSystem timer = GameObject.Find("SpawnSystem").GetComponent<TimedActionSystem>();
        // SpawnRate starts at 3 and passes 3.4 within 2 s. By then 5 to 7 live zombies walk the
        // spawn path, armed with weapon mesh 2 and shown on the radar.
        Assert.Equal(3f, timer.SpawnRate, 3);
        Assert.True(Shown("SafeZone"));

        Run("wait 2");
        Zombie[] wave = Engine.Objects().Select(o => o.GetComponent<Zombie>()).Where(z => z != null && !z.Dead && z.gameObject.activeInHierarchy).ToArray();
        Assert.InRange(wave.Length, 5, 7);
        Assert.True(timer.SpawnRate > 3.4f);
        Assert.All(wave, z => Assert.True(z.OnSpawnPath && z.WeaponMeshes[2].activeSelf));
        Assert.Contains(wave[0].transform, UIManager.instance.firstRadar.Enemies);
        Assert.Equal(20, wave.Last().transform.position.z, 3);

        // At victory the wave is destroyed, the safe zone hides and TotalCount stops growing.
        Run("wait 8");
        Assert.True(Shown("Victory"));
        Assert.All(wave, z => Assert.False(z));
        Assert.False(Shown("SafeZone"));
        int total = timer.TotalCount;
        Run("wait 2");
        Assert.Equal(total, timer.TotalCount);
    }

    [Fact]
    public void SpawnSystemResetsBeforeItStarts()
    {
        // Calling Reset on a fresh SpawnSystem next to a TimedActionSystem must not throw, even
        // though Start has not run.
        GameObject obj = new GameObject("Spawner");
        obj.AddComponent<TimedActionSystem>();
        obj.AddComponent<SpawnSystem>().Reset();
    }

    [Fact]
    public void ExitsAndHeightTransitions()
    {
        // The stairs entered with Zombie(Clone) leave radar 1 shown, and the plain enter swaps it
        // for radar 2.
        Run("click Managers StartCampaign", "enter Stairs Zombie(Clone)");
        Assert.True(Shown("Radar1"));
        Run("enter Stairs");
        Assert.False(Shown("Radar1"));
        Assert.True(Shown("Radar2"));

        // The tutorial exit saves NewGame as 1 and returns to the menu with the game stopped.
        Run("enter TutorialExit", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("NewGame", 0));
        Assert.True(Shown("MainMenu"));
        Assert.False(GameManager.instance.GameStarted);
    }

    [Fact]
    public void TimeText()
    {
        UIManager ui = UIManager.instance;
        // 75 s is 1 minute 15 s; zero and negative seconds both read 0:00.
        Assert.Equal("1:15", ui.ConvertToTime(75));
        Assert.Equal("0:00", ui.ConvertToTime(0));
        Assert.Equal("0:00", ui.ConvertToTime(-3));
    }
}
