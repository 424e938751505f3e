/*
 * Holds a level's objective data: spawn waypoints, safe zone, player spawn, exit, and an ordered
 * list of objectives that ObjectiveManager runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectiveSet : MonoBehaviour 
{
	public Waypoint[] WaypointSpawn;
	public GameObject SafeZoneBox;
	public Transform PlayerSpawn;
	public Transform Exit;

	public WaypointNetwork CustomPath;
	public List<Objective> Objectives = new List<Objective>();

	public enum ObjectiveTypes
	{
		DoActionAtLocation,
		PickUpItem,
		KillNPCs,
		StandYourGround
	}
	public enum ConditionTypes
	{
		None,
		Undetected,
		WithinTime
	}

	[System.Serializable]
	public class Condition
	{
		public ConditionTypes conditionType;
	}
	[System.Serializable]
	public class Objective
	{
		public ObjectiveTypes objectiveType;		

		public string Description;
		public string SubText;

		public ObjectiveTrigger Trigger;
		/// <summary>
		/// Seconds the player must stay inside Trigger to finish a DoActionAtLocation objective.
		/// </summary>
		public float timeToStayInTrigger;

		public ObjectiveItem Item;
		/// <summary>
		/// Kill count a KillNPCs objective needs.
		/// </summary>
		public int Amount;

		public float time;
		/// <summary>
		/// Set by ObjectiveManager at run time; time is the countdown length for StandYourGround
		/// and WithinTime.
		/// </summary>
		public float startTime;
		public List<Condition> Conditions = new List<Condition>();
	}
}
