/*
 * Offers a DoAction hook that objective triggers call; its body is empty.
 */
using UnityEngine;

public class ObjectiveProp : MonoBehaviour 
{
    public void DoAction()
    {
    }
}
