using System.Collections.Generic;
using UnityEngine;

public class WaypointNetwork : MonoBehaviour
{
    public List<Transform> EnemySpawns = new List<Transform>();
}

/// <summary>
/// Spawn Enemies to one of the spawn points and assigns these.
/// </summary>
[RequireComponent(typeof(SpawnSystem))]
public class EnemySpawnSetup : MonoBehaviour
{
    SpawnSystem sp;
    void Start()
    {
        sp = GetComponent<SpawnSystem>();
        sp.OnSpawnTrigger += OnSpawn;
    }
    /// <summary>
    /// Waypoints with radarLevel 0 register on the first radar, all others on the second. The
    /// weapon comes from the first enemy entry's WeaponList at the CampaignLevel index, clamped so
    /// levels past the end of the list reuse its last entry.
    /// </summary>
    void OnSpawn(GameObject obj, Waypoint wp)
    {
        Enemy e = obj.GetComponent<Enemy>();
        if (e != null)
        {
            e.SetData(wp);

            int radarIndex;
            if (wp.radarLevel == 0)
                UIManager.instance.firstRadar.SetEnemy(e.transform, out radarIndex);
            else
                UIManager.instance.secondRadar.SetEnemy(e.transform, out radarIndex);

            e.radarIndex = radarIndex; 

            int wid = Database.instance.Enemies[0].WeaponList[
                Mathf.Clamp(Account.instance.CampaignLevel, 0, Database.instance.Enemies[0].WeaponList.Count - 1)];
            e.GiveWeapon(wid);
            e.OnSpawnPath = true;
        }
    }
}

/// <summary>
/// Spawns one random object at a random spawn point on each TimedActionSystem tick.
/// </summary>
[RequireComponent(typeof(TimedActionSystem))]
public class SpawnSystem : MonoBehaviour
{
    public GameObject[] SpawnObjects;
    public Waypoint[] SpawnPoints;
    public GameObject Parent;

    private TimedActionSystem ts; 
    public delegate void SpawnTrigger(GameObject obj, Waypoint wp);
    public event SpawnTrigger OnSpawnTrigger;

    private List<GameObject> spawned;
    int spawnPointcount;
	void Start()
	{
        spawned = new List<GameObject>();
		ts = GetComponent<TimedActionSystem>();
		ts.OnAction += OnSpawn;
	}
    /// <summary>
    /// Killed enemies leave the list, so Reset destroys only those still alive.
    /// </summary>
    void OnEnemyKill(GameObject g)
    {
        spawned.Remove(g);
    }
	void OnEnable()
	{
        if (ts != null) ts.OnAction += OnSpawn;
    }
	void OnDisable()
	{
        ts.OnAction -= OnSpawn;
    }

	void OnDestroy()
    {
        ts.OnAction -= OnSpawn;
    }
    public void Reset()
    {
        // Removing before adding keeps repeated Reset calls from subscribing twice.
        LevelManager.instance.currentRoom.OnEnemyKill -= OnEnemyKill;
        LevelManager.instance.currentRoom.OnEnemyKill += OnEnemyKill;
        spawnPointcount = 0;
        if (spawned != null)
        {
            foreach (GameObject g in spawned)
            {
                Destroy(g);
            }
            spawned.Clear();
        }

        if (ts == null) ts = GetComponent<TimedActionSystem>();
        ts.Reset();
    }
    public void ClearTimedTrigger(){
        ts.OnAction -= OnSpawn;

    }
    /// <summary>
    /// Select random object and spawnpoint and instantiate the object and invoke the OnSpawnTrigger if there is any subscriber;
    /// </summary>
    void OnSpawn()
	{
        if(ts == null) ts = GetComponent<TimedActionSystem>();
        if (SpawnObjects == null || SpawnPoints == null) return;

		// The int form of Random.Range leaves out its maximum, so both indices stay inside the arrays.
		int oId = Random.Range(0, SpawnObjects.Length);
		int sId = Random.Range(0, SpawnPoints.Length);

        GameObject newGO = Instantiate(SpawnObjects[oId]) as GameObject;
        if(Parent != null)
        {
            newGO.transform.SetParent(Parent.transform);
        }

		Waypoint wp = SpawnPoints[sId];
        newGO.transform.position = wp.transform.position;

        // Subscribers run after the position is set, so they see the spawn point position.
        if (OnSpawnTrigger != null)
            OnSpawnTrigger(newGO, wp);

        spawned.Add(newGO);
    }
	/// <summary>
	/// Spawns immediately, without waiting for the timer.
	/// </summary>
	public void Spawn(int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			OnSpawn();
		}
	}
}
