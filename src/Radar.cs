/*
 * Holds enemy transforms for this radar; SetEnemy appends one and hands back its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour
{
    public List<Transform> Enemies = new List<Transform>();

    public void SetEnemy(Transform enemy, out int index)
    {
        Enemies.Add(enemy);
        index = Enemies.Count - 1;
    }
}
