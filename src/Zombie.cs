/*
 * Drives a zombie enemy: at start one model is chosen and shown with pathfinding off, so the base
 * class moves it while idle. Once alerted, pathfinding chases the player; within 2 units it stops
 * and attacks, and damage plays hit clips and, at zero health, the death clip with movement
 * disabled.
 */
using UnityEngine;

public class Zombie : Enemy {

    private AIPath aiPath;
    private Animation zombAnim;
    public string[] zombieNames;
    private bool canMove;
    public GameObject DetectionCircle;

    // Use this for initialization
    public void Start() {
        aiPath = GetComponent<AIPath>();
        // Integer Random.Range excludes its maximum and starts at 1, so entry 0 of zombieNames is
        // never picked; with three names the index is 1 or 2.
        zombAnim = transform.SearchChild(zombieNames[Random.Range(1, zombieNames.Length)]).GetComponent<Animation>();
        zombAnim.gameObject.SetActive(true);
        zombAnim.Play("ZH_idle");
        aiPath.canMove = false;
        aiPath.enabled = false;
    }


    public override void MoveNPC() {
        if (aiPath == null) return;
        // canMove stays false until SetAlerted, so base movement runs only before the chase
        // starts.
        if (!aiPath.canMove) {
            base.MoveNPC();
            if (toPoint == null)
                zombAnim.Play("ZH_idle");
            else
                zombAnim.Play("ZH_walk");
        }
    }

    public override void SetAlerted() {
        Alerted = true;
        if (!Dead) {
            aiPath.target = player.transform;
            aiPath.canMove = true;
            zombAnim.Play("ZH_walk");
            aiPath.enabled = true;
            Destroy(DetectionCircle);
            UIManager.instance.StopAlertDanger();
        }

    }

    public override void AlertedLogic(float distance) {

        if (distance <= 2) {
            aiPath.enabled = false;
            // Damage is dealt only once the previous clip has ended or while walking, so each
            // attack clip deals one hit.
            if (!zombAnim.isPlaying || zombAnim.IsPlaying("ZH_walk")) {
                GameManager.instance.player.GetDamage(myWeapon.Damage, transform);
                // Picks clip suffix 1, 2 or 3.
                zombAnim.Play("ZH_attack" + UnityEngine.Random.Range(1, 4));
                SoundManager.instance.PlayGrunt();
            }
        } else {
            if (!zombAnim.isPlaying) {
                zombAnim.Play("ZH_walk");
                aiPath.enabled = true;
            }
        }
    }

    public override void GetDamage(float damage) {
        base.GetDamage(damage);
        zombAnim.Play("ZH_gethit" + Random.Range(1, 3));
        aiPath.enabled = false;
        if (Health <= 0) {
            aiPath.enabled = false;
            aiPath.target = null;
            GetComponent<CharacterController>().enabled = false;
            aiPath.canMove = false;
            zombAnim.Play("ZH_death");
            if (DetectionCircle != null) {
                Destroy(DetectionCircle);
                UIManager.instance.StopAlertDanger();
            }
        }
    }

}
