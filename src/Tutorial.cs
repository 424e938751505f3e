/*
 * Sets itself as the static instance in Awake and holds the cantLockon flag.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;
    public bool cantLockon;

    void Awake()
    {
        instance = this;
    }
}
