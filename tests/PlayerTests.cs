/*
 * Drives the player through weapon switching, lock-on, firing and reloading, damage, cover and
 * pickups. It also checks zombie patrol, detection, chase and death, camera culling and menu
 * fades. Most tests first reach the kill objective so that zombies are live and the player is
 * armed. LockOn turns the player toward a zombie and takes a short step so that targeting picks it
 * up. The firing test advances one frame at a time so each shot can be seen on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void PlayerFiresAtTheLockedZombieAndReloads()
    {
        // Upgrade level 2 is expected to give the rifle a Damage of 30, and a 40% hit chance mixes
        // misses into the clip.
        Database.instance.Weapons[1].DamageUpgrade = 2;
        Database.instance.Weapons[1].hitChance = 40;
        ReachKillObjective();
        Assert.Equal(new[] { "Pistol", "Rifle" }, Player.weaponInventory.Select(w => w.Name));
        Assert.Equal(30, Database.instance.Weapons[1].Damage);
        // NextWeapon wraps from the last weapon back to the first, and PreviousWeapon steps back.
        Run("click Player NextWeapon");
        Assert.Equal("RIFLE", Text("WeaponName"));
        Run("click Player NextWeapon");
        Assert.Equal("PISTOL", Text("WeaponName"));
        Run("click Player PreviousWeapon");
        Assert.Equal("RIFLE", Text("WeaponName"));

        Zombie target = Zombie(1);
        target.Health = 1000;
        LockOn(target);
        Assert.Same(target, Player.targetEnemy);
        // Lock-on must aim the camera at the target's lock-on point, within a dot product of 0.99.
        Vector3 aim = (target.lockOnPoint.position - Player.mainCam.transform.position).normalized;
        Assert.True(Vector3.Dot(aim, Player.mainCam.transform.forward) > 0.99f);

        HashSet<float> damages = new HashSet<float>();
        Run("click Player StartFiring");
        float start = Time.time;
        // A frame in which the clip shrinks is one shot, and its health loss goes into the set.
        // Health 1000 keeps the target alive through the whole clip.
        while (Player.myWeapon.CurrentClip > 0)
        {
            int clip = Player.myWeapon.CurrentClip;
            float before = target.Health;
            Engine.Frame();
            if (Player.myWeapon.CurrentClip < clip)
            {
                damages.Add(before - target.Health);
            }
        }
        // The clip empties in about 6 s, and each shot takes off exactly 0, 30 or 60 health.
        Assert.InRange(Time.time - start, 5.5f, 6.5f);
        Assert.Equal(new float[] { 0, 30, 60 }, damages.OrderBy(d => d));
        Assert.True(target.Alerted);
        Assert.True(Shown("ReloadMark"));
        // After a 1.6 s reload the clip holds 12, "12/30" shows and the reload mark hides.
        Run("click Player StopFiring", "wait 1.6");
        Assert.False(Shown("ReloadMark"));
        Assert.Equal(12, Player.myWeapon.CurrentClip);
        Assert.Equal("12/30", Text("Ammo"));
    }

    [Fact]
    public void LockOnDropsAKilledTarget()
    {
        ReachKillObjective();
        // Facing away, a step finds no target; a locked target that is killed is dropped at once.
        Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Run("axis Vertical 0.01", "wait 0.2", "axis Vertical 0");
        Assert.Null(Player.targetEnemy);
        LockOn(Zombie(1));
        Zombie(1).GetDamage(1000);
        Assert.Null(Player.targetEnemy);
    }

    [Fact]
    public void DamageGoesToArmourFirstThenHealthThenDeath()
    {
        Run("click Managers StartCampaign", "wait 0.1");
        // The fills fit 40 armour and 40 health. 30 damage leaves 10/40 = 0.25 armour. The next 30
        // takes the last 10 armour plus 20 health, leaving 0.5. Then 20 more kills the player.
        Player.GetDamage(30, Zombie(0).transform);
        Assert.Equal(0.25f, UIManager.instance.ArmorBar.fillAmount, 3);
        Assert.Equal(1f, UIManager.instance.HealthBar.fillAmount, 3);
        Assert.True(Shown("HitMark"));
        Player.GetDamage(30, Zombie(0).transform);
        Assert.Equal(0f, UIManager.instance.ArmorBar.fillAmount, 3);
        Assert.Equal(0.5f, UIManager.instance.HealthBar.fillAmount, 3);
        Run("wait 1");
        Assert.False(Shown("HitMark"));
        Player.GetDamage(20, Zombie(0).transform);
        Assert.True(Shown("Defeat"));
    }

    [Fact]
    public void CoverStopsTheWalkAndFiringStandsUp()
    {
        ReachKillObjective();
        // In cover, walking input leaves z at 0 and the player crouches. Firing stands the player
        // up in FiringInCover, and stopping returns to InCover. After leaving cover, the held
        // input walks about 1.5 units in 0.5 s.
        Run("click Player EnterCover", "axis Vertical 1", "wait 0.5");
        Assert.Equal(0, Player.transform.position.z, 3);
        Assert.True(Player.animationCharacter.animator.GetBool("Crouch"));
        Run("click Player StartFiring", "wait 0.1");
        Assert.Equal(Player.PlayerState.FiringInCover, Player.playerState);
        Assert.False(Player.animationCharacter.animator.GetBool("Crouch"));
        Run("click Player StopFiring", "wait 0.1");
        Assert.Equal(Player.PlayerState.InCover, Player.playerState);
        Run("click Player ExitCover", "wait 0.5");
        Assert.Equal(Player.PlayerState.Normal, Player.playerState);
        Assert.InRange(Player.transform.position.z, 1.4f, 1.6f);
    }

    [Fact]
    public void WeaponWithoutSoundReloadsAndLeavesTheFiringPose()
    {
        ReachKillObjective();
        // With no audio source the clip still empties and the reload starts within 3.2 s. Stopping
        // fire returns to InCover.
        Player.myWeapon.audio = null;
        Run("click Player EnterCover", "click Player StartFiring", "wait 3.2");
        Assert.True(Shown("ReloadMark"));
        Run("click Player StopFiring", "wait 0.1");
        Assert.Equal(Player.PlayerState.InCover, Player.playerState);
    }

    [Fact]
    public void PickedUpWeaponGivesItsClipOnceAndTheWeaponOnce()
    {
        Run("click Managers StartCampaign");
        Weapon shotgun = Database.instance.Weapons[2];
        bool picked;
        // Each of the two pickups adds 18 rounds to gauge10 (30 + 36), but the weapon joins the
        // inventory only once, making 3. Once pool 2 is removed, a pickup reports false.
        Player.PickupWeapon(shotgun, out picked);
        Player.PickupWeapon(shotgun, out picked);
        Assert.True(picked);
        Assert.Equal(30 + 2 * 18, Database.instance.GetAmmo(Database.AmmoType.gauge10).Amount);
        Assert.Equal(3, Player.weaponInventory.Count);
        Assert.True(SoundManager.instance.Lootpickup.isPlaying);
        Database.instance.ammoPool.RemoveAt(2);
        Player.PickupWeapon(shotgun, out picked);
        Assert.False(picked);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void ZombiesPatrolForwardAndBack(int spawnWait)
    {
        // The first zombie waits at its spawn for the given time, then walks +x at about 2 units a
        // second to x 6 and heads back toward x 3. Zombie 1 stays put.
        LevelManager.instance.Campaign[0].CustomPath.EnemySpawns[0].GetComponent<Waypoint>().WaitTime = spawnWait;
        Run("click Managers StartCampaign", System.FormattableString.Invariant($"wait {spawnWait * 0.9f}"));
        Zombie patrol = Zombie(0);
        Assert.Equal(new Vector3(0, 0, 10), patrol.transform.position);
        Run(System.FormattableString.Invariant($"wait {spawnWait * 0.1f + 0.5f}"));
        Assert.InRange(patrol.transform.position.x, 0.8f, 1.2f);
        // Picks the active child model, whose walk animation must be playing.
        Animation model = Enumerable.Range(0, patrol.transform.childCount).Select(i => patrol.transform.GetChild(i).GetComponent<Animation>())
            .First(a => a != null && a.gameObject.activeSelf);
        Assert.True(model.IsPlaying("ZH_walk"));
        Run("wait 3");
        Assert.InRange(patrol.transform.position.x, 5.9f, 6);
        Run("wait 2");
        Assert.InRange(patrol.transform.position.x, 2.5f, 3.5f);
        Assert.Equal(new Vector3(-4, 0, 14), Zombie(1).transform.position);
    }

    [Fact]
    public void ZombiesDetectChaseAttackAndDie()
    {
        ReachKillObjective();
        Zombie zombie = Zombie(1);
        GameObject inner = zombie.transform.SearchChild("Inner").gameObject;
        GameObject outer = zombie.transform.SearchChild("Outer").gameObject;
        Collider body = Player.GetComponent<Collider>();

        // The outer trigger only raises the danger warning, and leaving it clears the warning.
        outer.SendMessage("OnTriggerEnter", body);
        Assert.True(Shown("DangerWarning"));
        outer.SendMessage("OnTriggerExit", body);
        Assert.False(Shown("DangerWarning"));

        // Entering the inner zone from 3 units up or from z 10 leaves the zombie calm. From z 17
        // it alerts this zombie and the other one, plays a grunt and destroys both circles.
        Player.transform.position = new Vector3(-4, 3, 17);
        inner.SendMessage("OnTriggerEnter", body);
        Run("wait 0.1");
        Assert.False(zombie.Alerted);
        Player.transform.position = new Vector3(-4, 0, 10);
        inner.SendMessage("OnTriggerEnter", body);
        Run("wait 0.1");
        Assert.False(zombie.Alerted);
        Player.transform.position = new Vector3(-4, 0, 17);
        inner.SendMessage("OnTriggerEnter", body);
        Run("wait 0.1");
        Assert.True(zombie.Alerted);
        Assert.True(Zombie(0).Alerted);
        Assert.True(SoundManager.instance.Grunt.isPlaying);
        Assert.False(zombie.DetectionCircle);
        Assert.False(zombie.AlertCircle);
        Assert.True(GameManager.instance.GameStarted);

        float healthBefore = Player.myCharacter.Health;
        // Within 2 s the zombie closes to within √2 units and has cut armour or health.
        Run("wait 2");
        Assert.True((zombie.transform.position - Player.transform.position).sqrMagnitude <= 2);
        Assert.True(Player.myCharacter.Health < healthBefore || UIManager.instance.ArmorBar.fillAmount < 1);

        // A 1-damage hit plays the hit effect. A lethal hit on an already dead zombie adds no
        // kill, so Kills stays 1. The corpse leaves the room list with its colliders off.
        zombie.GetDamage(1);
        Assert.True(zombie.hitObject.isPlaying);
        zombie.GetDamage(1000);
        zombie.GetDamage(1000);
        Run("wait 0.1");
        Assert.True(zombie.Dead);
        Assert.False(zombie.myBox.enabled);
        Assert.False(zombie.GetComponent<CharacterController>().enabled);
        Assert.Equal(1, LevelManager.instance.campaignStats.Kills);
        Assert.DoesNotContain<Enemy>(zombie, LevelManager.instance.currentRoom.Enemies);
    }

    [Fact]
    public void LayerDistanceCullsCoverBoxes()
    {
        // Cover boxes are culled beyond 30 units from the camera.
        Assert.Equal(30, Player.mainCam.layerCullDistances[LayerMask.NameToLayer("CoverBoxes")]);
    }

    [Fact]
    public void FadeManagerFadesOneScreenOutAndTheOtherIn()
    {
        CanvasGroup main = MenuManager.instance.MainMenu.GetComponent<CanvasGroup>();
        CanvasGroup levels = MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>();
        // The main menu fades out over about 0.3 s, then hides with its alpha restored to 1 while
        // level selection fades in. inTransition clears by 0.95 s.
        FadeManager.instance.DoFade(main, levels);
        Run("wait 0.15");
        Assert.InRange(main.alpha, 0.3f, 0.7f);
        Assert.False(Shown("LevelSelection"));
        Run("wait 0.3");
        Assert.False(Shown("MainMenu"));
        Assert.Equal(1, main.alpha);
        Assert.InRange(levels.alpha, 0.1f, 0.9f);
        Assert.True(FadeManager.instance.inTransition);
        Run("wait 0.5");
        Assert.Equal(1, levels.alpha);
        Assert.False(FadeManager.instance.inTransition);
    }
}
