/*
 * Drives an enemy that patrols a waypoint graph and, once alerted, shoots at the player. SetData
 * must run first: it loads stats and health, caches the player and starts the wait at the first
 * waypoint. GiveWeapon supplies the model and sound that firing uses. Update alternates waiting
 * (UpdatePoint) with timed walking (MoveNPC) until the enemy is alerted. After that, FixedUpdate
 * passes the squared distance to AlertedLogic, which faces the player in range and, while on
 * screen, fires with clip, reload and a distance-based hit chance.
 */
using UnityEngine;
using System.Collections.Generic;
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Hit chance falls linearly from full at minHitDistance to zero at maxHitDistance, and
    /// maxHitDistance squared (1225) is also the firing range.
    /// </summary>
    private float maxHitDistance = 35f;
    private float minHitDistance = 5;
    public Weapon myWeapon;
    public List<GameObject> WeaponMeshes = new List<GameObject>();
    public Database.CharacterStats myCharacter;
    public Character animationCharacter;
    public List<AudioSource> WeaponSounds = new List<AudioSource>();
    public float Health;
    public float maxHealth;

    private WeaponModel curWeapon;
    private AudioSource curSound;

    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    public Transform healthBarPoint;
    public Transform lockOnPoint;
    public Transform lootPoint;
    private int updateCounter = 0;
    public SkinnedMeshRenderer mySkinnedRender;
    public Material mat;
    public Material targettedMat;
    public ParticleSystem hitObject;
    public Player player;
    public bool OnSpawnPath;
    public bool Alerted;
    private bool firing;
    private int currentClip;
    private float fireStart;
    public GameObject AlertCircle;

    public LayerMask LockOnLayers;
    public LayerMask IgnoreLayers;
    private LayerMask LayerGround;

    public Waypoint fromPoint;
    public Waypoint toPoint;
    private float smooth = 5f;
    private float startTime;
    private float journeyLength;
    private Quaternion targetRotation;
    private bool inWaitTime;
    private float waitStart;
    private bool reverse;
    public bool Dead;
    public bool visible = true;
    public int radarIndex;
    public BoxCollider myBox;

    public void SetData(Waypoint waypoint)
    {
        myWeapon = Database.instance.GetWeapon(0);
        myCharacter = Database.instance.GetEnemy(0);
        currentClip = myWeapon.ClipSize;
        if(animationCharacter != null)
        {
            animationCharacter.SetCrouch(false);
        }

        // The campaign level picks the health entry, clamped to the list, so with five entries
        // level 7 uses index 4 and a negative level uses index 0.
        Health = Database.instance.Enemies[0].HealthList[
            Mathf.Clamp(Account.instance.CampaignLevel, 0, Database.instance.Enemies[0].HealthList.Count - 1)];
        maxHealth = Health;

        player = GameManager.instance.player;
        if(waypoint != null)
        {
            toPoint = waypoint;
            UpdatePoint(waypoint);
        }

        // Stores the layer index of Default; FireLogic gives up a shot when its ray first strikes
        // that layer.
        LayerGround = LayerMask.NameToLayer("Default");
    }
   
    public void GiveWeapon(int index)
    {
        // Stats come from the campaign-level entry of the weapon list, clamped like health; index
        // only chooses which mesh and sound become active.
        myWeapon =Database.instance.GetWeapon( Database.instance.Enemies[0].WeaponList[
            Mathf.Clamp(Account.instance.CampaignLevel, 0, Database.instance.Enemies[0].WeaponList.Count - 1)]);
        WeaponMeshes[index].SetActive(true);
        curWeapon = WeaponMeshes[index].GetComponent<WeaponModel>();
        if(animationCharacter != null)
        {
            animationCharacter.SetWeapon((int)myWeapon.WeaponType);
        }
        curSound = WeaponSounds[index];
    }
    void Update()
    {
        if (Dead || !GameManager.instance.GameStarted)
        {
            return;
        }
        // Equal positions (no leg yet) or an active wait send control to UpdatePoint; walking runs
        // for unalerted patrols on a leg, or always on the spawn path.
        if (toPoint != null && (endPos == startPos || inWaitTime))
        {
            UpdatePoint();
        }
        else if (OnSpawnPath || (!Alerted && toPoint != null && endPos != startPos && !inWaitTime))
        {
            MoveNPC();
        }
        if (toPoint == null && OnSpawnPath)
        {
            Alerted = true;
            OnSpawnPath = false;
        }
    }
    void FixedUpdate()
    {
        if (Dead || !GameManager.instance.GameStarted)
        {
            return;
        }
        if (Alerted)
        {
            float dist = (transform.position - player.transform.position).sqrMagnitude;
            AlertedLogic(dist);
        }
    }

    public virtual void AlertedLogic(float dist)
    {
        firing = dist < maxHitDistance * maxHitDistance ? true : false;
        // visible is set by the renderer visibility callbacks, so an enemy off every camera turns
        // toward the player but does not shoot.
        if (visible)
        {
            FireLogic(dist);
        }
        if(firing)
        {
            transform.LookAt(player.transform.position);
            if (animationCharacter != null)
            {
                animationCharacter.Lockon(true);
            }
        }else if(animationCharacter != null)
        {
            animationCharacter.Lockon(false);
        }


        if (animationCharacter != null )
        {

            if (Alerted || inWaitTime)
            {
                if (animationCharacter.animator.GetFloat("Forward") > 0.01f)
                {
                    Vector3 playerMove = new Vector3(0, 0, 0);
                    animationCharacter.SetWalking(playerMove);
                }
            }

        }
    }

    public virtual void MoveNPC()
    {
        // Position follows elapsed time rather than per-frame steps: with MoveSpeed 2 and a
        // 10-unit leg, 2.5 seconds gives fraction 0.5, the midpoint; Lerp clamps at 1, holding the
        // enemy on endPos.
        float distCovered = (Time.time - startTime) * myCharacter.MoveSpeed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startPos, endPos, fracJourney);

        Vector3 playerMove = new Vector3(0, 0, 1);
        if(animationCharacter != null)
        {
            animationCharacter.SetWalking(playerMove);
        }
        // Within 0.1 units (0.01 squared) the leg counts as done and UpdatePoint begins the wait
        // at the reached point.
        if ((transform.position - endPos).sqrMagnitude < .01f)
        {
            UpdatePoint();
        }
        if (transform.position != endPos)
        {
            targetRotation = Quaternion.LookRotation(endPos - transform.position);
            // Turns toward the leg's end by rotateSpeed times the frame time, capped at 1.
            float str = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, str);
        }
    }
    private float rotateSpeed = 3f;

    /// <summary>
    /// The first call only starts the wait timer; later calls from Update choose the next leg once
    /// WaitTime has passed. The reverse flag keeps one direction through the graph and flips where
    /// a point has no links that way, so a line is walked back and forth.
    /// </summary>
    public virtual void UpdatePoint(Waypoint _startPoint = null)
    {
        if(_startPoint == null && toPoint == null)
        { return; }
        Waypoint startPoint = _startPoint == null ? toPoint : _startPoint;
        if (!inWaitTime)
        {
            waitStart = Time.time;
            inWaitTime = true;
        }

        if (inWaitTime && Time.time >= waitStart + startPoint.WaitTime)
        {
            // A point with no links either way ends patrolling and alerts the enemy.
            if (startPoint.WaypointConnections.Count == 0 && startPoint.ReverseWaypointConnections.Count == 0)
            {
                OnSpawnPath = false;
                Alerted = true;
                return;
            }

            List<Waypoint> connections;
            if (reverse)
            {
                connections = new List<Waypoint>(startPoint.ReverseWaypointConnections);
            }
            else
            {
                connections = new List<Waypoint>(startPoint.WaypointConnections);
            }


            if (startPoint.WaypointConnections.Count == 0 && !reverse)
            {
                reverse = true;
                connections = new List<Waypoint>(startPoint.ReverseWaypointConnections);
            }
            else if (startPoint.ReverseWaypointConnections.Count == 0 && reverse)
            {
                reverse = false;
                connections = new List<Waypoint>(startPoint.WaypointConnections);
            }
            fromPoint = startPoint;
            // Random.Range with integers excludes the upper bound, so each connection is equally
            // likely.
            toPoint = connections[Random.Range(0, connections.Count)];

            // A null connection leaves toPoint null, after which Update starts no further legs and
            // alerts a spawn-path enemy.
            if (toPoint == null)
            {
                MoveNPC();
                return;
            }
            startPos = fromPoint.transform.position;
            endPos = toPoint.transform.position;
            startTime = Time.time;
            journeyLength = Vector3.Distance(startPos, endPos);
            inWaitTime = false;
        }
    }

    public void FireLogic(float dist)
    {
        if (firing)
        {
            if(currentClip >= myWeapon.AmmoPerShot)
            {

                RaycastHit hit;
                LayerMask tempLayers = LockOnLayers | IgnoreLayers;
                Vector3 fwd = player.transform.position - transform.position;


                if (Physics.Raycast(transform.position, fwd, out hit, Mathf.Infinity, tempLayers.value))
                {
                    if (hit.transform.gameObject.layer == LayerGround)
                    { return; }
                    if (Time.time > fireStart + myWeapon.Speed)
                    {
                        curWeapon.FireWeapon();
                        if (!SoundManager.instance.SoundMuted)
                        {

                            // Volume uses squared distance: full at 35 or less, zero at 350,
                            // linear between, so 192.5 gives 1 - 157.5/315 = 0.5.
                            float volume = 1 - Mathf.Clamp((1f/315f) * (fwd.sqrMagnitude - 35f), 0, 1);
                            curSound.volume = volume;
                            curSound.Play();
                        }
                        bool hitPlayer = hitChance(Mathf.Sqrt(dist));

                        if (hitPlayer)
                        {
                            GameManager.instance.player.GetDamage(myWeapon.Damage, transform);
                        }
                        // When the clip can no longer pay for a shot, Reload refills it after
                        // ReloadSpeed seconds; until then the ammo check above blocks firing.
                        currentClip -= myWeapon.AmmoPerShot;
                        if(currentClip < myWeapon.AmmoPerShot)
                        {
                            if(animationCharacter != null)
                            {
                                animationCharacter.SetReload(myWeapon.ReloadSpeed);
                            }
                            Invoke("Reload", myWeapon.ReloadSpeed);
                        }

                        if (animationCharacter != null)
                        {
                            animationCharacter.ShootPistol(myWeapon.Speed, 1);
                        }
                        fireStart = Time.time;
                    }
                }
            }

        }
    }
    bool hitChance(float dist)
    {
        if (GameManager.instance.player.playerState == Player.PlayerState.InCover)
        { return false; }
        // Chance runs from 100 at distance 5 to 0 at 35, about 3.33 points per unit: at 20 it is
        // 50, so weapon hitChance 80 gives 40, and 20 while the player fires from cover. A player
        // in cover is never hit.
        float distanceChance = Mathf.Clamp(100-(100/(maxHitDistance-minHitDistance))*(dist- minHitDistance), 0,100);
        float hit = myWeapon.hitChance * (distanceChance / 100f);
        hit *= GameManager.instance.player.playerState == Player.PlayerState.FiringInCover ? 0.5f : 1f;
        // The integer roll is 0 to 99 and hits when at or below hit, so hit 40 succeeds on 41 of
        // 100 rolls.
        bool hitPlayer = Random.Range(0, 100) <= hit ? true : false;
        return hitPlayer;
    }

    public void Reload()
    {
        currentClip = myWeapon.ClipSize;
    }

    public virtual void SetAlerted()
    {
        Alerted = true;
        AlertCircle.SetActive(false);

        Vector3 playerMove = new Vector3(0, 0, 0);
        if (animationCharacter != null)
        {
            animationCharacter.SetWalking(playerMove);
        }
    }

    public virtual void GetDamage(float damage)
    {
        Health -= damage;
        // At zero or below the enemy is reported to the room and its weapon model is hidden;
        // otherwise only the hit particles play.
        if (Health <= 0)
        {
            LevelManager.instance.currentRoom.EnemyKilled(this);
            curWeapon.gameObject.SetActive(false);
        }
        else
        {
            hitObject.Play();
        }

    }
    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }
}
