/*
 * Instantiates the first prefab in EnemiesPool at (1000, 1000, 1000) and returns it through the
 * out parameter; an empty pool throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance;
    public List<GameObject> EnemiesPool = new List<GameObject>();

    public void Init()
    {
        instance = this;
    }
    public void SpawnEnemy(out GameObject enemy)
    {
        enemy = (GameObject)Instantiate(EnemiesPool[0],new Vector3(1000,1000,1000),Quaternion.identity);
    }
}
