/*
 * Entering the trigger runs the prop's action and completes, or starts holding, the current
 * objective.
 */
using UnityEngine;

public class ObjectiveTrigger : MonoBehaviour 
{
	public ObjectiveProp prop;
	void OnTriggerEnter()
	{
        if (prop != null){
            prop.DoAction();
        }
		ObjectiveManager.instance.CompleteObjective();
	}
	void OnTriggerExit()
	{
		ObjectiveManager.instance.ExitObjective();
	}
}
