/*
 * When a collider tagged Player enters, switches the UI radar to level toLevel.
 */
using UnityEngine;

public class HeightTransition : MonoBehaviour
{
    public int toLevel;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        UIManager.instance.SetCurrentRadar(toLevel);
    }
}
