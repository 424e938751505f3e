/*
 * Raises OnAction at a fixed rate while running. Run and Stop toggle the paused flag and raise
 * OnRun and OnStop, and Update adds frame time until the interval 1/SpawnRate is reached. It
 * starts paused.
 */
using UnityEngine;
using System;

/// <summary>
/// Add and remove Actions, which will be invoked in a specific rate
/// </summary>
[DisallowMultipleComponent]
public class TimedActionSystem : MonoBehaviour
{
    private float rate;
    public float SpawnRate { 
        get{
            return rate;
        }
        set{
            rate = value;
            // A rate of 2 gives an interval of 0.5 seconds.
            actionTime = 1f / rate;
        } 
    }
    public int TotalCount { get; private set; }

    public event Action OnAction;
    public event Action OnRun;
    public event Action OnStop;

    private float actionTime;
    private float currentTime;

    private bool paused = true;

    public void Reset()
    {
        currentTime = 0;
    }
    public void ClearActions()
    {
        OnAction = null;
    }
    public void Run()
    {
        paused = false;

        if (OnRun != null) 
            OnRun();
    }
    public void Stop()
    {
        paused = true;

        if (OnStop != null) 
            OnStop();
    }
    void Update()
    {
        if (paused) return;
        currentTime += Time.deltaTime;
        // Fires at most once per frame. The leftover time carries over: at an interval of 0.5,
        // frames of 0.3 reach 0.6, fire, and keep 0.1.
        if (currentTime >= actionTime)
        {
            currentTime -= actionTime;
            if (OnAction != null)
                OnAction();
            TotalCount++;
        }
    }
}
