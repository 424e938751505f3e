using UnityEngine;

/// <summary>
/// Sets the wave's spawn rate from the difficulty and raises it by RateIncrease at each spawn.
/// </summary>
[RequireComponent(typeof(TimedActionSystem))]
public class SpawnWaveModifier : MonoBehaviour
{
    public float StartRate = 0.5f;
    public float RateIncrease = 0.05f;
    private float initRate;
    private TimedActionSystem ts;

    public void Init(float difficulty)
    {
        ts = GetComponent<TimedActionSystem>();
        initRate = StartRate * (1 + difficulty);
        ts.SpawnRate = initRate;
        ts.OnAction -= IncreaseRate;
        ts.OnAction += IncreaseRate;
    }

    void IncreaseRate()
    {
        ts.SpawnRate += RateIncrease;
    }

    public void ClearTriggers()
    {
        ts.OnAction -= IncreaseRate;
    }

    public void Reset()
    {
        ts.SpawnRate = initRate;
        GetComponent<SpawnSystem>().Reset();
    }
}
