/*
 * Runs one objective set at a time. StartObjectiveSet activates a set and makes its first
 * objective current, and CompleteObjective advances through the list in order; after the last
 * objective it calls LevelManager.ContinueCampaign and clears the set. FixedUpdate polls the
 * current objective: a DoActionAtLocation hold fills the action bar, while KillNPCs,
 * StandYourGround and WithinTime conditions go through CheckObjective, which updates the HUD
 * subtext and then completes or fails. SetNewObjective shows only the current objective's trigger
 * or item, and for StandYourGround it configures and runs the components on SpawnSystem. Init must
 * run before triggers reach the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ObjectiveManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned only in Init; ObjectiveTrigger calls through it.
    /// </summary>
    public static ObjectiveManager instance;
	public ObjectiveSet currentObjectiveSet;
	[System.NonSerialized]
	int curIndex;
	public ObjectiveSet.Objective curObjective;
    public GameObject PauseObjectiveScreen;
	public ObjectiveEntry Objective;
	public GameObject ActionBar;
	public Image ActionBarFill;
	/// <summary>
	/// True from the first CompleteObjective call of a hold objective until ExitObjective;
	/// actionStartTime is the Time.time of that call.
	/// </summary>
	bool actionStarted;
	float actionStartTime;

	public GameObject SpawnSystem;

	public List<ObjectiveEntry> interfaceObjectives = new List<ObjectiveEntry>();
	
	public void Init()
	{
		instance = this;
	}

	void FixedUpdate()
	{
		if(currentObjectiveSet == null || curObjective == null || !GameManager.instance.GameStarted) return;		

		switch(curObjective.objectiveType)
		{
			case ObjectiveSet.ObjectiveTypes.DoActionAtLocation: 				
				if(actionStarted)
				{
					// With timeToStayInTrigger 4 and 1 second in the trigger, remaining = 3 and
					// fraction = 0.25.
					float remaining = curObjective.timeToStayInTrigger - (Time.time - actionStartTime);
					float fraction = 1 - (remaining / curObjective.timeToStayInTrigger);
					
					ActionBarFill.fillAmount = fraction;
					
					// Once the hold time has passed, this call gets past both early returns in
					// CompleteObjective and advances.
					if(actionStartTime + curObjective.timeToStayInTrigger < Time.time) CompleteObjective();
				}
				break;
			case ObjectiveSet.ObjectiveTypes.KillNPCs: CheckObjective(); break;
			case ObjectiveSet.ObjectiveTypes.StandYourGround: CheckObjective(); break;
		}

		// The loop re-checks curObjective because CheckObjective can clear the whole set when the
		// last objective completes.
		for(int i = 0; curObjective != null && i < curObjective.Conditions.Count; i++)
		{
			switch(curObjective.Conditions[i].conditionType)
			{
				case ObjectiveSet.ConditionTypes.WithinTime: CheckObjective(); break;
			}
		}
	}
	public void StartObjectiveSet(ObjectiveSet set)
	{
		currentObjectiveSet = set;
		set.gameObject.SetActive(true);

		curIndex = 0;
		// With an empty Objectives list, curObjective is left as it was.
		if(set.Objectives.Count > 0)
		{
			SetNewObjective(set.Objectives[curIndex]);
		}
		
		SetCurrentObjective();
	}

	public void SetCurrentObjective()
	{	
		if(curObjective == null)return;
		string sub = "";
		switch(curObjective.objectiveType)
		{
			case ObjectiveSet.ObjectiveTypes.KillNPCs: sub = "Remaining: " + curObjective.Amount; break;
			case ObjectiveSet.ObjectiveTypes.StandYourGround: sub = UIManager.instance.ConvertToTime(curObjective.time); break;
			default: sub = curObjective.SubText; break;
		}
		// Passes the zero-based index and the total count of objectives in the set.
		Objective.SetEntry(curIndex, currentObjectiveSet.Objectives.Count, curObjective.Description, sub);
	}
	public void OpenPauseObjectives()
	{
		SetInterfaceObjectives();
		PauseObjectiveScreen.SetActive(true);
	}
	public void ClosePauseObjectives()
	{
		PauseObjectiveScreen.SetActive(false);
	}
	public void SetInterfaceObjectives()
	{
		// Slot i shows objective i; slots beyond the objective count, or every slot when no set is
		// running, are hidden.
		for(int i = 0; i < interfaceObjectives.Count; i++)
		{
			if(currentObjectiveSet != null && i < currentObjectiveSet.Objectives.Count)
			{
				string sub = "";
				switch(currentObjectiveSet.Objectives[i].objectiveType)
				{
					case ObjectiveSet.ObjectiveTypes.KillNPCs: sub = "Remaining: " + currentObjectiveSet.Objectives[i].Amount; break;
					case ObjectiveSet.ObjectiveTypes.StandYourGround: sub = UIManager.instance.ConvertToTime(currentObjectiveSet.Objectives[i].time); break;
					default: sub = currentObjectiveSet.Objectives[i].SubText; break;
				}
				interfaceObjectives[i].SetEntry(currentObjectiveSet.Objectives[i].Description, sub);
				interfaceObjectives[i].SetCurrent();	
				if(i < curIndex) interfaceObjectives[i].SetCompleted();
				interfaceObjectives[i].gameObject.SetActive(true);
			}
			else interfaceObjectives[i].gameObject.SetActive(false);
		}
	}
	public void ShowObjectives()
	{
	}
	public void CompleteObjective()
	{
		// For a hold objective, the first call only starts the hold and returns. For example, with
		// timeToStayInTrigger 3 and entry at t=10, calls before t=13 return at the next check, and
		// a later call finishes the objective.
		if(curObjective.timeToStayInTrigger > 0 && !actionStarted)
		{
			actionStartTime = Time.time;
			ActionBar.SetActive(true);
			ActionBarFill.fillAmount = 0;
			                     
			actionStarted = true;
			return;
		}
		
		if(actionStarted && actionStartTime + curObjective.timeToStayInTrigger > Time.time) return;
		
		// Hides the action bar and clears actionStarted so the next objective starts without a
		// hold in progress.
		if(actionStarted) ExitObjective();

		// Needs at least curIndex + 1 interface entries.
		interfaceObjectives[curIndex].SetCompleted();

		if(curIndex + 1 == currentObjectiveSet.Objectives.Count) 
		{
            LevelManager.instance.ContinueCampaign();
			ClearObjectives();
		}
        else
        {
			curIndex++;
			SetNewObjective(currentObjectiveSet.Objectives[curIndex]);
			SetCurrentObjective();
		}
	}

	/// <summary>
	/// Fails the mission only when the current objective has an Undetected condition, and records
	/// that condition in campaignStats.lastCondition first.
	/// </summary>
	public void PlayerDetected()
	{
		if(curObjective == null)return;
		for(int i = 0; i < curObjective.Conditions.Count; i++)
		{
			if(curObjective.Conditions[i].conditionType == ObjectiveSet.ConditionTypes.Undetected)
			{
				LevelManager.instance.campaignStats.lastCondition = curObjective.Conditions[i].conditionType;
				FailObjective();
				break;
			}
		}
	}
	public void FailObjective()
	{
		GameManager.instance.MissionFailed();	
	}
	/// <summary>
	/// Also called on trigger exit, so leaving early cancels the hold and the bar.
	/// </summary>
	public void ExitObjective()
	{
		actionStartTime = Time.time;
		ActionBar.SetActive(false);
		
		actionStarted = false;		
	}

	/// <summary>
	/// Only StandYourGround needs teardown. Nulling the set and objective stops FixedUpdate and
	/// CheckObjective from doing anything.
	/// </summary>
	public void ClearObjectives()
	{
		if(curObjective == null)return;
		switch(curObjective.objectiveType)
		{
			case ObjectiveSet.ObjectiveTypes.DoActionAtLocation: break;
			case ObjectiveSet.ObjectiveTypes.PickUpItem: break;
			case ObjectiveSet.ObjectiveTypes.KillNPCs: break;
			case ObjectiveSet.ObjectiveTypes.StandYourGround: ClearStandYourGround(); break;
			default: break;
		}
		

		currentObjectiveSet.gameObject.SetActive(false);
		currentObjectiveSet = null;
		curObjective = null;
	}
	void ClearStandYourGround()
	{
		SpawnSystem.GetComponent<TimedActionSystem>().Stop();
		SpawnSystem.GetComponent<SpawnWaveModifier>().ClearTriggers();
		SpawnSystem.GetComponent<SpawnWaveModifier>().Reset();
		if(currentObjectiveSet.SafeZoneBox != null) 
		{
			currentObjectiveSet.SafeZoneBox.SetActive(false);		
		}
	}

	public void CheckObjective()
	{
		if(currentObjectiveSet == null || curObjective == null || !GameManager.instance.GameStarted)return;
		
		switch(curObjective.objectiveType)
		{
			case ObjectiveSet.ObjectiveTypes.KillNPCs: 
				{
					// With Amount 10 and 7 kills in campaignStats, the HUD shows "Remaining: 3".
					int remaining = curObjective.Amount - LevelManager.instance.campaignStats.Kills;
					Objective.UpdateSubText("Remaining: " + remaining);
					if(LevelManager.instance.campaignStats.Kills >= curObjective.Amount) CompleteObjective();
				}
				break;
			case ObjectiveSet.ObjectiveTypes.StandYourGround: 
				{
					// With time 60, startTime 100 and Time.time 130, timeLeft is 30.
					float timeLeft = curObjective.time - (Time.time-curObjective.startTime);
					Objective.UpdateSubText(UIManager.instance.ConvertToTime(timeLeft));
					if(curObjective.startTime + curObjective.time <= Time.time)
					{
						// The teardown reads currentObjectiveSet, so it runs before
						// CompleteObjective, which may null the set.
						ClearStandYourGround();
						CompleteObjective();
					}
				}
				break;
		}
		for(int i = 0; curObjective != null && i < curObjective.Conditions.Count; i++)
		{			
			switch(curObjective.Conditions[i].conditionType)
			{
			case ObjectiveSet.ConditionTypes.WithinTime: 
					{
						// WithinTime counts down on the same time and startTime fields as
						// StandYourGround.
						float timeLeft = curObjective.time - (Time.time-curObjective.startTime);
						Objective.UpdateSubText(UIManager.instance.ConvertToTime(timeLeft));
						if(curObjective.startTime + curObjective.time <= Time.time)
						{
							LevelManager.instance.campaignStats.lastCondition = curObjective.Conditions[i].conditionType;
							FailObjective();
						}
					}
					break;
			}
		}
	}

	void SetNewObjective(ObjectiveSet.Objective obj)
	{
		// Hides every trigger and item in the set first, so only the new objective's object ends
		// up active.
		ResetObjectiveItems();
		curObjective = obj;
		switch(obj.objectiveType)
		{
			case ObjectiveSet.ObjectiveTypes.DoActionAtLocation: obj.Trigger.gameObject.SetActive(true); break;
			case ObjectiveSet.ObjectiveTypes.PickUpItem: obj.Item.gameObject.SetActive(true); break;
			// Checks at once, so the HUD shows the remaining count and an already-met kill total
			// completes the objective immediately.
			case ObjectiveSet.ObjectiveTypes.KillNPCs: CheckObjective(); break;
			case ObjectiveSet.ObjectiveTypes.StandYourGround: 
				obj.startTime = Time.time;
				SpawnSystem.GetComponent<SpawnSystem>().SpawnPoints = currentObjectiveSet.WaypointSpawn;
				SpawnSystem.GetComponent<SpawnSystem>().SpawnObjects = SpawnManager.instance.EnemiesPool.ToArray();
				SpawnSystem.GetComponent<TimedActionSystem>().Run();
				SpawnSystem.GetComponent<SpawnWaveModifier>().Init(Account.instance.CampaignLevel/LevelManager.instance.Campaign.Count);
				SpawnSystem.GetComponent<SpawnWaveModifier>().Reset();
				if(currentObjectiveSet.SafeZoneBox != null) 
				{
					currentObjectiveSet.SafeZoneBox.SetActive(true);
				}
				// Runs one extra CheckObjective after time seconds, on top of the FixedUpdate
				// polling.
				StartCoroutine(StartTimer());
				break;
		}

		for(int i = 0; curObjective != null && i < curObjective.Conditions.Count; i++)
		{			
			switch(curObjective.Conditions[i].conditionType)
			{
				case ObjectiveSet.ConditionTypes.WithinTime: 
					// Restarts startTime so the WithinTime countdown begins when the objective
					// does.
					obj.startTime = Time.time;
					StartCoroutine(StartTimer()); 
					break;
			}
		}
	}

	/// <summary>
	/// Requires currentObjectiveSet to be assigned.
	/// </summary>
	void ResetObjectiveItems()
	{
		for(int i = 0; i < currentObjectiveSet.Objectives.Count; i++)
		{
			if(currentObjectiveSet.Objectives[i].Trigger != null)
			{
				currentObjectiveSet.Objectives[i].Trigger.gameObject.SetActive(false);
			}
			if(currentObjectiveSet.Objectives[i].Item != null)
			{
				currentObjectiveSet.Objectives[i].Item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns false when there is no current objective.
	/// </summary>
	public bool checkIsConditionUndetected(){
		bool isCondition = false;
		for(int i = 0; curObjective != null && i < curObjective.Conditions.Count; i++)
		{
			if(curObjective.Conditions[i].conditionType == ObjectiveSet.ConditionTypes.Undetected){
				isCondition = true;
				break;
			}
		}
		return isCondition;
	}

	IEnumerator StartTimer()
	{
		// After the wait, CheckObjective returns early if the set was cleared meanwhile.
		yield return new WaitForSeconds(curObjective.time);
		CheckObjective();
		yield return null;
	}
}
