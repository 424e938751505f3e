/*
 * AlertEnemies acts once per room: it alerts every enemy and tells ObjectiveManager the player was
 * detected. EnemyKilled acts once per enemy. It marks the enemy dead, disables its box, clears it
 * as the player's target, counts the kill and removes it from the list, all before OnEnemyKill is
 * raised.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The enemies of the level being played, and whether they have been alerted.
/// </summary>
public class Room
{
    public bool EnemiesAlerted;
    public List<Enemy> Enemies = new List<Enemy>();
    public event Action<GameObject> OnEnemyKill;

    public void AlertDanger()
    {
        UIManager.instance.AlertDanger();
    }

    public void StopAlertDanger()
    {
        UIManager.instance.StopAlertDanger();
    }

    public void AlertEnemies()
    {
        if (EnemiesAlerted)
        {
            return;
        }
        EnemiesAlerted = true;
        // The loop runs over a copy, so changes to Enemies during SetAlerted do not break the
        // enumeration.
        foreach (Enemy enemy in Enemies.ToArray())
        {
            enemy.SetAlerted();
        }
        ObjectiveManager.instance.PlayerDetected();
    }

    public void EnemyKilled(Enemy enemy)
    {
        if (enemy.Dead)
        {
            return;
        }
        enemy.Dead = true;
        enemy.myBox.enabled = false;
        Player player = GameManager.instance.player;
        if (player.targetEnemy == enemy)
        {
            player.ResetTarget();
        }
        LevelManager.instance.campaignStats.Kills++;
        Enemies.Remove(enemy);
        if (OnEnemyKill != null)
        {
            OnEnemyKill(enemy.gameObject);
        }
    }
}
