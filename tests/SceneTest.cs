using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host's scene on empty prefs, as the program starts, and drives it with
/// the host's commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>What the run printed; the engine prints each exception that a message throws.</summary>
    protected readonly System.IO.StringWriter Log = new System.IO.StringWriter();

    protected SceneTest()
    {
        Console.SetOut(Log);
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Scene.Build();
        Engine.Run(0.5f);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(new System.IO.StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    protected static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    protected static Player Player { get { return GameManager.instance.player; } }
    protected static Account Account { get { return Account.instance; } }

    protected static Zombie Zombie(int index)
    {
        return (Zombie)LevelManager.instance.currentRoom.Enemies[index];
    }

    /// <summary>Starts the level and runs its first two objectives.</summary>
    protected static void ReachKillObjective()
    {
        Run("click Managers StartCampaign", "enter ActionPoint", "wait 2.1", "enter Keycard", "wait 0.1");
    }

    /// <summary>Turns the player toward a zombie and walks a step, so that lock-on finds it.</summary>
    protected static void LockOn(Enemy enemy)
    {
        Player.transform.LookAt(new Vector3(enemy.transform.position.x, Player.transform.position.y, enemy.transform.position.z));
        Run("axis Vertical 0.01", "wait 0.1", "axis Vertical 0");
    }
}
