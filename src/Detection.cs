/*
 * Turns a trigger volume into enemy alerts. The outer volume raises the room's danger warning
 * while the player is inside and clears it on exit. The inner volume alerts its zombie, and
 * through the room all enemies, once the player stands in front of it. Entries more than 2 units
 * apart in height are ignored.
 */
using UnityEngine;

public class Detection : MonoBehaviour {
    public bool isInnerCircle = false;
    private bool inInner = false;
    private Transform player = null;
    public Zombie myZombie;
    private bool alertOthers = false;

    void FixedUpdate () {
        // Once the room's enemies are alerted, the facing check is skipped.
        if (LevelManager.instance.currentRoom.EnemiesAlerted)
        {
            return;
        }
        if (inInner)
        {
            Vector3 fwd = transform.TransformDirection(Vector3.forward);

            Vector3 toOther = player.position - transform.position;
            // A positive dot product means the player lies within 90 degrees of the facing
            // direction, so a player behind the zombie is not seen.
            if (Vector3.Dot(fwd, toOther) > 0)
            {
                AlertZombie();
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player" || myZombie.Dead)
        {
            return;
        }
        if(Mathf.Abs(transform.position.y-GameManager.instance.player.transform.position.y) > 2)
        {
            return;
        }
        if (isInnerCircle)
        {
            if(player == null)
            {
                player = GameManager.instance.player.transform;
            }

            inInner = true;
        }
        else
        {
            LevelManager.instance.currentRoom.AlertDanger();
        }
    }

    private void AlertZombie()
    {
        myZombie.SetAlerted();
        alertOthers = true;
        LevelManager.instance.currentRoom.AlertEnemies();
        SoundManager.instance.PlayGrunt();
        // Destroying the component stops further checks, so the alert fires once.
        Destroy(this);
    }

    void OnTriggerStay(Collider col)
    {
        if (!alertOthers)
        {
            return;
        }
        if (col.GetComponent<Zombie>())
        {
            col.GetComponent<Zombie>().SetAlerted();
            Destroy(this);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        if (!isInnerCircle)
        {
            LevelManager.instance.currentRoom.StopAlertDanger();
        }
        else
        {
            inInner = false;
        }
    }
}
