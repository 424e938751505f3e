/*
 * Only carries a Transform reference for other code; it has no behaviour.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public Transform MainSelectionCameraPosition;
}
