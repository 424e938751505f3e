/*
 * Drives the first-person player during a level. It builds the weapon inventory from account data,
 * fires at a locked-on enemy with a random hit roll per shot, takes damage through body armor
 * before health, and switches cover states. Update runs the firing logic every frame, while
 * StartFiring and StopFiring only toggle a flag. FixedUpdate turns toward the target and repeats a
 * centre-screen lock-on raycast every fourth qualifying physics step. SetData must run first,
 * since it fills the inventory, weapon, ammo pool and stats that later calls use. Inventory
 * entries are Database's own Weapon objects, so stats and clip counts written here carry across
 * rounds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : MonoBehaviour
{

    #region statevars
    public FirstPersonController playerController;

    public Camera mainCam;

    public enum PlayerState { Normal, InCover, FiringInCover };
    public PlayerState playerState;
    #endregion

    #region weaponvars
    public List<Weapon> weaponInventory = new List<Weapon>();
    public int weaponID;
    public Weapon myWeapon;


    /// <summary>
    /// Database's shared pool for the current weapon's ammo type. SetWeapon reassigns it.
    /// </summary>
    public Database.AmmoPool myAmmo;
    #endregion

    public Database.CharacterStats myCharacter;

    public Character animationCharacter;
    public PlayerCustomization myCustomization;



    #region lockonvars
    public LayerMask LockOnLayers;
    public LayerMask IgnoreLayers;
    /// <summary>
    /// Holds the layer index of Default from NameToLayer, which is compared with a hit object's
    /// layer.
    /// </summary>
    LayerMask LayerGround;
    public Enemy targetEnemy;
    public bool isRotating;
    /// <summary>
    /// Counts qualifying FixedUpdate steps between lock-on raycasts.
    /// </summary>
    int lockOnCounter = 0;
    #endregion

    #region ShootVars
    bool firing;
    /// <summary>
    /// Time of the last shot. SetWeapon sets it to -1 so the first shot after a switch is not
    /// delayed.
    /// </summary>
    float fireStart;
    #endregion

    /// <summary>
    /// Both values are in health units. Armor is MaxHealth scaled by Account.BodyArmor as a
    /// percentage.
    /// </summary>
    float currentBodyArmor;
    float maxBodyArmor;

    void Start()
    {
        if (playerController == null)
        {
            playerController = GetComponent<FirstPersonController>();
        }
    }
    #region setdata

    /// <summary>
    /// Each stat moves from Start toward End in quarter steps by its upgrade counter. For example,
    /// DamageStart 10 and DamageEnd 30 with upgrade 2 gives 10 + 2 * 5 = 20. Speed and reload time
    /// use Start minus steps, which is the same interpolation toward a smaller End. Clip size uses
    /// integer division: start 10 and end 21 gives a step of 2, so upgrade 4 yields 18, not 21.
    /// </summary>
    public void SetData()
    {
        myWeapon = null;
        weaponInventory.Clear();
        weaponID = 0;
        for (int i = 0; i < Account.instance.WeaponInventory.Count; i++)
        {
            weaponInventory.Add(Database.instance.Weapons[Account.instance.WeaponInventory[i]]);
            weaponInventory[i].Damage = weaponInventory[i].DamageStart + weaponInventory[i].DamageUpgrade * ((weaponInventory[i].DamageEnd - weaponInventory[i].DamageStart) / 4);
            weaponInventory[i].ClipSize = weaponInventory[i].ClipSizeStart + weaponInventory[i].ClipSizeUpgrade * ((weaponInventory[i].ClipSizeEnd - weaponInventory[i].ClipSizeStart) / 4);
            weaponInventory[i].Speed = weaponInventory[i].SpeedStart - weaponInventory[i].SpeedUpgrade * ((weaponInventory[i].SpeedStart - weaponInventory[i].SpeedEnd) / 4);
            weaponInventory[i].ReloadSpeed = (weaponInventory[i].ReloadTimeStart - weaponInventory[i].ReloadTimeUpgrade * ((weaponInventory[i].ReloadTimeStart - weaponInventory[i].ReloadTimeEnd) / 4));
            weaponInventory[i].CurrentClip = weaponInventory[i].ClipSize;
        }
        // An empty account inventory makes SetWeapon index out of range.
        SetWeapon();
        // This is Database's own PlayerStats object, so SetHealth writes into shared data.
        myCharacter = Database.instance.GetPlayerStats();
        animationCharacter.GameReset();
        LayerGround = LayerMask.NameToLayer("Default");
    }

    #endregion

    #region SetHealth

    /// <summary>
    /// Neither parameter is read. Max health comes from the first enemy's HealthList at the clamped
    /// campaign level: with 3 entries at level 7, index 2 is used. Armor is max / 100 * BodyArmor,
    /// so max 200 at 50 gives 100.
    /// </summary>
    public void SetHealth(Weapon largestWeapon, int enemyCount)
    {
        myCharacter.MaxHealth = Database.instance.Enemies[0].HealthList[Mathf.Clamp(Account.instance.CampaignLevel, 0, Database.instance.Enemies[0].HealthList.Count - 1)];
        myCharacter.Health = myCharacter.MaxHealth;
        UIManager.instance.PlayerHealthBar(myCharacter);
        maxBodyArmor = myCharacter.MaxHealth;

        currentBodyArmor = maxBodyArmor / 100 * Account.instance.BodyArmor;
        UIManager.instance.PlayerArmorBar(currentBodyArmor, maxBodyArmor);
    }

    public void SaveArmor()
    {
        // Converts armor back to a percentage, with negative armor counted as 0 and an unset max
        // giving 0. For example, 60 of 200 is stored as 30.
        Account.instance.BodyArmor = (Mathf.RoundToInt(maxBodyArmor > 0 ? Mathf.Max(0, currentBodyArmor) / maxBodyArmor * 100 : 0));
        Account.instance.Save();
    }
    #endregion

    #region RoundResets

    /// <summary>
    /// Restores clips to the current ClipSize without recomputing upgraded stats. That work happens
    /// only in SetData.
    /// </summary>
    public void ResetData()
    {
        myWeapon = null;
        weaponInventory.Clear();
        weaponID = 0;
        for (int i = 0; i < Account.instance.WeaponInventory.Count; i++)
        {
            weaponInventory.Add(Database.instance.Weapons[Account.instance.WeaponInventory[i]]);
            weaponInventory[i].CurrentClip = weaponInventory[i].ClipSize;
            // myAmmo here is still the pool from before the reset, so that pool goes back to its
            // checkpoint. SetWeapon below then selects the pool for weapon 0.
            myAmmo.Amount = myAmmo.StartAmount;
        }
        weaponID = 0;
        myCharacter.Health = myCharacter.MaxHealth;
        UIManager.instance.PlayerHealthBar(myCharacter);

        SetWeapon();

        maxBodyArmor = myCharacter.MaxHealth;
        currentBodyArmor = maxBodyArmor / 100 * Account.instance.BodyArmor;
        UIManager.instance.PlayerArmorBar(currentBodyArmor, maxBodyArmor);

        animationCharacter.GameReset();
    }
    #endregion

    #region Weaponfunctions
    /// <summary>
    /// Copies the pool's live count into its checkpoint, so a later ResetData rolls ammo back to
    /// this moment. A weapon whose ammo type has no pool throws here. myIndex picks the visible
    /// model in PlayerCustomization.
    /// </summary>
    public void SetWeapon()
    {
        myWeapon = weaponInventory[weaponID];
        fireStart = -1;
        myAmmo = Database.instance.GetAmmo(myWeapon.ammoType);
        myAmmo.StartAmount = myAmmo.Amount;
        UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);
        UIManager.instance.SetWeaponLabel(myWeapon);
        myCustomization.SetWeapon(myWeapon.myIndex);
    }

    /// <summary>
    /// Wraps around: with 3 weapons, index 2 goes to 0.
    /// </summary>
    public void NextWeapon()
    {
        weaponID++;
        if (weaponID == weaponInventory.Count)
        {
            weaponID = 0;
        }
        SetWeapon();
    }

    /// <summary>
    /// Wraps around: index 0 goes to Count - 1.
    /// </summary>
    public void PreviousWeapon()
    {
        weaponID--;
        if (weaponID < 0)
        {
            weaponID = weaponInventory.Count - 1;
        }
        SetWeapon();
    }

    /// <summary>
    /// The first pool matching the weapon's ammo type gains ClipSize rounds, and pickedUp is true
    /// even if the weapon is already held. The weapon is added only if no held weapon has the same
    /// Name. pickedUp is false only when no pool matches. The UI shows the current weapon's pool,
    /// so a pickup for another ammo type leaves the shown number unchanged.
    /// </summary>
    public void PickupWeapon(Weapon weapon, out bool pickedUp)
    {
        for (int i = 0; i < Database.instance.ammoPool.Count; i++)
        {
            if (weapon.ammoType == Database.instance.ammoPool[i].ammoType)
            {
                Database.instance.ammoPool[i].Amount += weapon.ClipSize;
                UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);
                pickedUp = true;
                SoundManager.instance.PlayLootpickup();

                for (int e = 0; e < weaponInventory.Count; e++)
                {
                    if (weaponInventory[e].Name == weapon.Name)
                    {
                        return;
                    }
                }
                weaponInventory.Add(weapon);
                return;
            }
        }
        pickedUp = false;
    }
    #endregion

    #region firestuff

    void Update()
    {
        FireLogic();
    }
    /// <summary>
    /// A shot happens only when Time.time &gt; fireStart + Speed. With Speed 0.5 and the last shot
    /// at 10.0, the next shot comes after 10.5.
    /// </summary>
    void FireLogic()
    {
        if (firing)
        {
            // A clip holding fewer rounds than AmmoPerShot blocks firing until ReloadComplete
            // refills it. Reload starts on its own once a shot leaves the clip below that amount.
            if (myWeapon.CurrentClip >= myWeapon.AmmoPerShot)
            {
                if (Time.time > fireStart + myWeapon.Speed)
                {
                    myWeapon.CurrentClip -= myWeapon.AmmoPerShot;
                    UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);

                    if (myWeapon.CurrentClip < myWeapon.AmmoPerShot)
                    {
                        if (myWeapon.audio != null)
                        {
                            myWeapon.audio.Stop();
                        }
                        Reload();
                        if (myWeapon.ReloadSound != null)
                        {
                            myWeapon.ReloadSound.Play();
                        }
                    }
                    else
                    {

                        if (myWeapon.audio != null)
                        {
                            // OneShotAudio restarts the sound on every shot. Otherwise the sound
                            // plays only if it is not already playing, so a looping sound is not
                            // restarted.
                            if (myWeapon.OneShotAudio || (!myWeapon.OneShotAudio && !myWeapon.audio.isPlaying))
                            {
                                myWeapon.audio.Play();
                            }
                        }
                    }


                    myCustomization.curWeapon.FireWeapon();

                    // While the room is unalerted and the undetected condition holds, a shot
                    // alerts the target, stops firing, and skips the damage roll.
                    if (!LevelManager.instance.currentRoom.EnemiesAlerted && ObjectiveManager.instance.checkIsConditionUndetected())
                    {
                        firing = false;
                        if (targetEnemy != null)
                        {
                            targetEnemy.GetComponent<Zombie>().SetAlerted();
                        }
                        return;
                    }
                    else
                    {
                        if (targetEnemy != null)
                        {
                            targetEnemy.GetComponent<Zombie>().SetAlerted();
                        }
                    }

                    if (targetEnemy != null)
                    {
                        // Range is compared with the squared distance, so Range 100 reaches 10
                        // units. Range 0 means unlimited.
                        if (myWeapon.Range == 0 || (transform.position - targetEnemy.transform.position).sqrMagnitude <= myWeapon.Range)
                        {
                            // rng runs from 0 to 99. With hitChance 60, unhit is 20 and the crit
                            // band is 30: rolls 0 to 20 miss, 21 to 50 deal double damage, and 51
                            // to 99 deal normal damage.
                            int unhitChance = (100 - myWeapon.hitChance) / 2;
                            int accuracyHitChance = myWeapon.hitChance / 2;
                            float damageAmount = myWeapon.Damage;
                            int rng = Random.Range(0, 100);
                            if (rng <= unhitChance)
                            {
                                //miss
                                damageAmount = 0;
                            }
                            if (rng > unhitChance && rng <= unhitChance + accuracyHitChance)
                            {
                                //critical
                                damageAmount = damageAmount * 2;
                            }

                            targetEnemy.GetDamage(damageAmount);
                            if (myWeapon.HitSound != null)
                            {
                                myWeapon.HitSound.Play();
                            }
                        }
                    }
                    fireStart = Time.time;
                    animationCharacter.ShootPistol(myWeapon.Speed, myWeapon.animation.length);
                }
            }
        }
        else
        {
            if (myWeapon.audio != null && myWeapon.audio.isPlaying)
            {
                myWeapon.audio.Stop();
            }
        }

        // The cover pose follows the firing flag: firing while InCover switches to FiringInCover,
        // and stopping switches back.
        if (firing && playerState == PlayerState.InCover)
        {
            FireInCover();
        }
        else if (!firing && playerState == PlayerState.FiringInCover)
        {
            StopFireInCover();
        }
    }

    #endregion

    void FixedUpdate()
    {
        if (targetEnemy != null)
        {
            AdjustRotation();
        }
        // Lock-on is rechecked while the player moves or rotates. With a target, it is also
        // rechecked while that target is unalerted. The counter spaces checks to every fourth
        // qualifying step: three increments, then a check.
        if ((playerController.isMoving || isRotating) && targetEnemy == null || targetEnemy != null && (playerController.isMoving || isRotating || (targetEnemy.Alerted == false)))
        {
            if (lockOnCounter > 2)
            {
                lockOnCounter = 0;
                CheckLockOn();
            }
            else
            {
                lockOnCounter++;
            }
        }
    }

    #region PlayerFunctions

    public void ForceQuitMovement()
    {
        playerController.ForceQuitMovement();
    }

    public void GetDamage(float amount, Transform source)
    {
        // Armor takes the hit first and any overflow reaches health: armor 10 hit for 25 ends at
        // -15, and health drops 15. Once armor is at or below 0, the full amount hits health.
        // Negative armor stays as is until SaveArmor counts it as 0.
        if (currentBodyArmor > 0)
        {
            currentBodyArmor -= amount;
            if (currentBodyArmor < 0)
            {
                float diff = Mathf.Abs(currentBodyArmor);
                myCharacter.Health -= diff;
            }
        }
        else
        {
            myCharacter.Health -= amount;
        }
        // On death, only PlayerKilled runs and the damage UI is not refreshed.
        if (myCharacter.Health <= 0)
        {
            //Died;
            GameManager.instance.PlayerKilled();
        }
        else
        {
            UIManager.instance.GetDamage(transform, source);
            UIManager.instance.PlayerHealthBar(myCharacter);
            UIManager.instance.PlayerArmorBar(currentBodyArmor, maxBodyArmor);
        }
    }

    public void EnterCover()
    {
        playerState = PlayerState.InCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
        playerController.jumpTimer = Time.time;
    }

    public void FireInCover()
    {
        playerState = PlayerState.FiringInCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
    }

    public void StopFireInCover()
    {
        playerState = PlayerState.InCover;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
    }

    public void ExitCover()
    {
        playerState = PlayerState.Normal;
        playerController.CoverLogic(playerState);
        animationCharacter.SetPlayerState((int)playerState);
        playerController.goingToJump = false;

        UIManager.instance.CoverJumpButton.SetActive(false);
    }

    /// <summary>
    /// A full clip skips reloading. Otherwise the UI and animation start, and the clip is refilled
    /// only when ReloadComplete runs.
    /// </summary>
    public void Reload()
    {
        if (myWeapon.CurrentClip==myWeapon.ClipSize)
        {
            return;
        }
        UIManager.instance.Reload(myWeapon.ReloadSpeed);
        animationCharacter.SetReload(myWeapon.ReloadSpeed);
    }

    /// <summary>
    /// Sets the clip to ClipSize, then rechecks lock-on so a target can be picked up again right
    /// away.
    /// </summary>
    public void ReloadComplete()
    {
        myWeapon.CurrentClip = myWeapon.ClipSize;
        UIManager.instance.SetAmmo(myWeapon.CurrentClip, myAmmo.Amount);
        CheckLockOn();
    }

    public void StartFiring()
    {
        firing = true;
    }

    public void StopFiring()
    {
        firing = false;
    }

    /// <summary>
    /// Casts 50 units from the screen centre against LockOnLayers and IgnoreLayers. A hit on
    /// Default clears the target. Any other hit must carry an Enemy component, and a hit on an
    /// invisible or dead enemy leaves the current target unchanged. A tutorial flag can block the
    /// whole check.
    /// </summary>
    public void CheckLockOn()
    {

        int halfh = Screen.width / 2;
        int halfv = Screen.height / 2;
        Ray ray = mainCam.ScreenPointToRay(new Vector3(halfh, halfv));
        LayerMask mask = LockOnLayers | IgnoreLayers;
        RaycastHit hit;
        if (GameManager.instance.GameIsTutorial)
        {
            if (Tutorial.instance.cantLockon)
            {
                return;
            }
        }
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 50, mask.value))
        {
            if (hit.transform.gameObject.layer != LayerGround)
            {
                Enemy enemy = hit.collider.gameObject.GetComponent<Enemy>();
                if (enemy.visible && !enemy.Dead)
                {
                    SetTarget(hit.collider.gameObject);
                }
            }
            else
            {
                ResetTarget();
            }
        }
        else
        {
            ResetTarget();
        }
    }

    /// <summary>
    /// Does nothing without a target, so Lockon(false) is never sent twice.
    /// </summary>
    public void ResetTarget()
    {
        if (targetEnemy == null)
        {
            return;
        }
        animationCharacter.Lockon(false);
        targetEnemy = null;
    }

    /// <summary>
    /// Clears the old target only when switching to a different object. Re-targeting the same enemy
    /// sends Lockon(true) again and re-aims.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        if (targetEnemy != null && targetEnemy.gameObject.GetInstanceID() != target.GetInstanceID())
        {
            ResetTarget();
        }

        targetEnemy = target.GetComponent<Enemy>();
        animationCharacter.Lockon(true);
        AdjustRotation();

    }

    public void AdjustSpawnRotation(Transform spawn)
    {
        Vector3 angle = spawn.eulerAngles;
        playerController.ForceRotation(angle);
    }

    void AdjustRotation()
    {
        // Turns the view from the camera toward the enemy's lockOnPoint. DrawRay shows only in the
        // editor's Scene view.
        var dir = targetEnemy.lockOnPoint.position - mainCam.transform.position;
        var rotation = Quaternion.LookRotation(dir);
        Debug.DrawRay(mainCam.transform.position, dir);
        playerController.AdjustRotation(rotation, rotation.eulerAngles);
    }
    #endregion
}
