/*
 * Checks a ranged enemy built by hand, and a few animated scene objects, on the fresh scene that
 * SceneTest builds for each test. PlaceRangedEnemy wires the enemy's collider, effects, weapon
 * mesh, sound and layer masks. It then gives it a one-damage gun and alerts it. HitsIn counts the
 * shots that landed from the player's health loss. Later tests move the enemy, add a wall or
 * shrink the clip, then measure again.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Set by PlaceRangedEnemy; gun is kept so a test can shrink its clip and reload.
    /// </summary>
    Enemy ranged;
    Weapon gun;

    /// <summary>An enemy that is not a zombie, alerted at that distance in front of the player.</summary>
    void PlaceRangedEnemy(float distance)
    {
        // With no body armour every hit lands on health, which is what HitsIn reads.
        Account.BodyArmor = 0;
        ReachKillObjective();
        // Enough health to absorb every shot of a long wait without the player dying.
        Player.myCharacter.Health = Player.myCharacter.MaxHealth = 100000;
        GameObject obj = new GameObject("Ranged");
        // The enemy sits on the negative z axis; the first test expects it to turn to a yaw of 0
        // to face the player.
        obj.transform.position = new Vector3(0, 0, -distance);
        ranged = obj.AddComponent<Enemy>();
        ranged.myBox = obj.AddComponent<BoxCollider>();
        ranged.AlertCircle = new GameObject("RangedAlert");
        ranged.hitObject = obj.AddComponent<ParticleSystem>();
        GameObject mesh = new GameObject("RangedGun");
        mesh.AddComponent<WeaponModel>().MuzzleFlash = mesh.AddComponent<ParticleSystem>();
        ranged.WeaponMeshes.Add(mesh);
        ranged.WeaponSounds.Add(mesh.AddComponent<AudioSource>());
        // 1 << layer gives a mask with only that layer's bit set.
        ranged.LockOnLayers = 1 << LayerMask.NameToLayer("Player");
        ranged.IgnoreLayers = 1 << LayerMask.NameToLayer("Default");
        ranged.SetData(null);
        ranged.GiveWeapon(0);
        // One damage per sure hit makes health lost equal shots landed, and a 1000-round clip
        // keeps reloads out of these waits.
        gun = obj.AddComponent<Weapon>();
        gun.Damage = 1;
        gun.hitChance = 100;
        gun.AmmoPerShot = 1;
        gun.ClipSize = 1000;
        gun.ReloadSpeed = 1;
        ranged.myWeapon = gun;
        // Comes after myWeapon is replaced, so the reload applies to this gun.
        ranged.Reload();
        ranged.SetAlerted();
    }

    /// <summary>
    /// Invariant formatting writes 0.5 as "0.5" in every culture, and the int cast truncates the
    /// health difference.
    /// </summary>
    static int HitsIn(float seconds)
    {
        float before = Player.myCharacter.Health;
        Run(System.FormattableString.Invariant($"wait {seconds}"));
        return (int)(before - Player.myCharacter.Health);
    }

    [Fact]
    public void RangedEnemyFacesAndHitsThePlayerUpClose()
    {
        PlaceRangedEnemy(2);
        // 100 hits in 2 s up close means 50 landed shots a second.
        Assert.Equal(100, HitsIn(2));
        Assert.Equal(0, ranged.transform.eulerAngles.y, 1);
        Assert.True(ranged.WeaponMeshes[0].GetComponent<WeaponModel>().MuzzleFlash.isPlaying);

        // In cover no shot lands; once the player fires from cover, roughly half of them land
        // again.
        Run("click Player EnterCover");
        Assert.Equal(0, HitsIn(2));
        Run("click Player StartFiring", "wait 0.1");
        Assert.InRange(HitsIn(2), 30, 70);
    }

    [Fact]
    public void RangedEnemyHitsHalfAsOftenAtTwentyUnitsAndNeverPastItsRange()
    {
        PlaceRangedEnemy(20);
        // At 20 units about half of the 100 shots hit; moved to 36 units, none does.
        Assert.InRange(HitsIn(2), 35, 65);
        ranged.transform.position = new Vector3(0, 0, -36);
        Assert.Equal(0, HitsIn(1));
    }

    [Fact]
    public void RangedEnemyNeedsAClearLineAndReloads()
    {
        PlaceRangedEnemy(2);
        GameObject wall = new GameObject("Wall");
        // The thin wall at z = -1 stands between the enemy at z = -2 and the player, so no shot
        // lands.
        wall.transform.position = new Vector3(0, -1, -1);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
        Assert.Equal(0, HitsIn(1));
        Object.Destroy(wall);

        gun.ClipSize = 3;
        ranged.Reload();
        // A 3-round clip lands 3 hits in 0.5 s; the next 1.2 s span a reload at ReloadSpeed 1 and
        // 3 more hits.
        Assert.Equal(3, HitsIn(0.5f));
        Assert.Equal(3, HitsIn(1.2f));
    }

    [Fact]
    public void AlertCirclePulsesUntilItIsDisabled()
    {
        // The scale grows to about 1.3 by 0.7 s and is back near 1 by 1.4 s; once the circle is
        // inactive the scale must stay frozen.
        Run("click Managers StartCampaign", "wait 0.35");
        Transform circle = Zombie(1).AlertCircle.transform;
        Assert.InRange(circle.localScale.x, 1.1f, 1.2f);
        Run("wait 0.35");
        Assert.InRange(circle.localScale.x, 1.25f, 1.3f);
        Run("wait 0.7");
        Assert.InRange(circle.localScale.x, 1f, 1.05f);
        Run("wait 0.35");
        circle.gameObject.SetActive(false);
        float frozen = circle.localScale.x;
        Run("wait 0.3");
        Assert.Equal(frozen, circle.localScale.x);
    }

    [Fact]
    public void BasicsAndSequencesAnimateTheirTargets()
    {
        // Samples are taken at once and after 0.5, 1.5, 2.5 and 8.5 more seconds; at the end the
        // target rests at the origin with scale 1.
        Transform cubeA = GameObject.Find("CubeA").transform;
        Transform cubeB = GameObject.Find("CubeB").transform;
        Transform target = GameObject.Find("Sequences/Target").transform;
        Assert.InRange(cubeA.position.x, -1.1f, -0.8f);
        Assert.InRange(cubeB.position.y, 0.8f, 1.1f);
        Run("wait 0.5");
        Assert.InRange(cubeA.position.y, 1.9f, 2);
        Assert.InRange(target.position.y, 1.9f, 2);
        Assert.InRange(target.eulerAngles.y, 130, 135);
        Assert.InRange(target.position.x, 1.9f, 2.1f);
        Run("wait 1");
        Assert.InRange(cubeA.position.x, -0.1f, 0);
        Assert.InRange(target.localScale.y, 0.2f, 0.25f);
        Assert.InRange(target.position.x, 3.9f, 4);
        Run("wait 1");
        Assert.InRange(target.position.x, 1.9f, 2.1f);
        Assert.InRange(target.localScale.y, 0.95f, 1);
        Run("wait 6");
        Assert.Equal(Vector3.zero, target.position);
        Assert.Equal(1, target.localScale.y, 3);
    }
}
