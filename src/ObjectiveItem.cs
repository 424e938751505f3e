using UnityEngine;

/// <summary>
/// The item of a PickUpItem objective: any collider entering picks it up.
/// </summary>
public class ObjectiveItem : MonoBehaviour
{
    void OnTriggerEnter()
    {
        gameObject.SetActive(false);
        ObjectiveManager.instance.CompleteObjective();
    }
}
