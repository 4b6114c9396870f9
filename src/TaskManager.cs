using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class TaskManager : MonoBehaviour {

	//This variable stores all the tasks available for this level.
	public List<LevelTask> CurrentLevelTasks;
	//When all tasks are completed, set IsCompleteTask to true.
	[HideInInspector]
	public bool IsCompleteTask = false;
    //Stores all completed tasks.
    public List<TaskResult> TaskDatas;
    public static TaskManager Current;
    // holds last value of IsCompleteTask, used to detect when IsCompleteTask changes
	private bool oldIsCompleteTask;
    /// <summary>
    /// Event, when all the tasks are completed, will execute this Event.
    /// </summary>
    public event EventHandler OnTaskAllComplete;
    /// <summary>
    /// Event, when the status of the task changes, execute this event.
    /// </summary>
    public event EventHandler OnTaskItemUpdate;
	// Use this for initialization
	void Start () {
		// Set before the early returns, so Current is assigned even for a level with no tasks.
		Current = this;

        IsCompleteTask = false;
		//Set initial value to false.
		this.oldIsCompleteTask = false;

        #region //Determine task objectives.

        //If there are no tasks, return directly.
        if (CurrentLevelTasks == null) { return; }
        if (CurrentLevelTasks.Count == 0) { return; }

        //Define TaskDatas, which stores the completion of all tasks with initial values.
        TaskDatas = new List<TaskResult>();
		// True when any TowerCount task exists; those start out complete because having no towers
		// satisfies an upper limit.
		bool hasTowerCountTask = false;
		for(int i=0;i< CurrentLevelTasks.Count;i++)
		{
			//Determine task objectives
			TaskType type=(TaskType)Enum.ToObject(typeof(TaskType), CurrentLevelTasks[i].TaskTypeId);
			if(type==TaskType.TowerCount)
			{
				TaskDatas.Add(new TaskResult{ 
					taskId = CurrentLevelTasks[i].LevelTaskId,
					isComplete = true
				});
				hasTowerCountTask = true;
			}else{
				TaskDatas.Add(new TaskResult{ 
					taskId = CurrentLevelTasks[i].LevelTaskId
				});
			}
		}

		// Listeners may subscribe after Start, so the first refresh waits until OnTaskItemUpdate
		// has a subscriber.
		if (hasTowerCountTask) {
			StartCoroutine(DefaultRefreshTask());
		}
		

        #endregion
    }
	//The task status is refreshed by default.
	IEnumerator DefaultRefreshTask(){
		// Polls once per frame, fires a single update, then ends.
		while(true){
			if(OnTaskItemUpdate!=null){
				OnTaskItemUpdateHandler();
				break;
			}
			yield return null;
		}
	}
    //Trigger the OnTaskItemUpdate event
	void OnTaskItemUpdateHandler(){
		// Sender and event args are always passed as null.
		if (OnTaskItemUpdate != null) {
			OnTaskItemUpdate (null, null);
		}
	}

    /// <summary>
    /// Add mission task, it is invoked each time a unit is removed and determines if the conditions are met.
    /// </summary>
    /// <param name="unit">Unit</param>
    public void AddTask(Unit unit)
    {
        //Determine if the task has been initialized
        if (CurrentLevelTasks == null) { return; }
        if (CurrentLevelTasks.Count == 0) { return; }
        //traverse all current level tasks to determine whether the conditions are met
        foreach (LevelTask item in CurrentLevelTasks)
        {
            TaskType type = (TaskType)Enum.ToObject(typeof(TaskType),item.TaskTypeId);
            AddData(type, unit);
        }
        //Check if all tasks have been completed.
        CheckAllTaskIsComplete();

        //when the completion status changes and the completion status becomes true, this event is executed.
        if (IsCompleteTask != oldIsCompleteTask)
        {
            oldIsCompleteTask = IsCompleteTask;
            if (IsCompleteTask && OnTaskAllComplete != null)
            {
                OnTaskAllComplete(null, null);
            }
        }
        //Execute
        OnTaskItemUpdateHandler();
    }
    /// <summary>
    /// Mission data processing
    /// </summary>
    /// <param name="type">Mission target type</param>
    /// <param name="unit">Unit</param>
    void AddData(TaskType type, Unit unit) {
		if (type == TaskType.BuildTurret) { Tower(type, unit); }
		else if(type == TaskType.PlantingSeeds){
			Seed(type, unit);
		}else if(type == TaskType.TowerCount){
			TowerCount(type, unit);
		}
    }

    #region

    void Tower(TaskType type, Unit unit){
        UnitTower tower = unit as UnitTower;

        if (tower == null)
        {
            return;
        }
        //Determine if the mission task type and target ID meet the criteria
        LevelTask target = CurrentLevelTasks.SingleOrDefault(T => T.TaskTypeId == (int)type && T.TargerId == unit.ID);
        if (target == null)
        {
            return;
        }
        //Target estimates the result mode
        TaskTargetResults targetMode=(TaskTargetResults)Enum.ToObject(typeof(TaskTargetResults),target.TargetResults);
        //Find out the task results that need to be saved.
        TaskResult taskResult = TaskDatas.SingleOrDefault(T => T.taskId == target.LevelTaskId);
        //Determine the conditions for raising the level of the tower.
        if (targetMode == TaskTargetResults.HighestLevel && tower.IsLevelCapped() && !taskResult.unitId.Contains(unit.GetInstanceID()))
        {
            taskResult.Count++;
            taskResult.unitId.Add(unit.GetInstanceID());
            if (taskResult.Count >= target.TargerNumber)
            {
                taskResult.isComplete = true;
            }
        }

    }

	/// <summary>
	/// Treats TargerNumber as an upper limit: the task stays complete while the count is at or
	/// below it, and can become incomplete again.
	/// </summary>
	void TowerCount(TaskType type, Unit unit){
		UnitTower tower = unit as UnitTower;

		if (tower == null)
		{
			return;
		}
		//Determine if the mission task type and target ID meet the criteria
		LevelTask target = CurrentLevelTasks.SingleOrDefault(T => T.TaskTypeId == (int)type && T.TargerId == unit.ID);
		if (target == null)
		{
			return;
		}
		//Target estimates the result mode
		TaskTargetResults targetMode=(TaskTargetResults)Enum.ToObject(typeof(TaskTargetResults),target.TargetResults);
		//Find out the task results that need to be saved.
		TaskResult taskResult = TaskDatas.SingleOrDefault(T => T.taskId == target.LevelTaskId);

		// Under Unlimited every distinct tower counts; under HighestLevel only towers at their
		// level cap count.
		if(!taskResult.unitId.Contains(unit.GetInstanceID())){
			if (targetMode == TaskTargetResults.Unlimited)
			{
				taskResult.unitId.Add(unit.GetInstanceID());
				taskResult.Count++;
			}
			else if (targetMode == TaskTargetResults.HighestLevel && tower.IsLevelCapped())
			{
				taskResult.unitId.Add(unit.GetInstanceID());
				taskResult.Count++;
			}
		}
		if (taskResult.Count <= target.TargerNumber)
		{
			taskResult.isComplete = true;
		}
		else{
			taskResult.isComplete = false;
		}

	}


	void Seed(TaskType type, Unit unit){
		UnitSeed seed = unit as UnitSeed;

		if (seed == null)
		{
			return;
		}

		//Determine if the mission task type and target ID meet the criteria
		LevelTask target = CurrentLevelTasks.SingleOrDefault(
			T => T.TaskTypeId == (int)type && T.TargerId == seed.seed.MaterialType.MaterialTypeId
		);
		if (target == null)
		{
			return;
		}
		//Target estimates the result mode
		TaskTargetResults targetMode=(TaskTargetResults)Enum.ToObject(typeof(TaskTargetResults),target.TargetResults);
		//Find out the task results that need to be saved.
		TaskResult taskResult = TaskDatas.SingleOrDefault(T => T.taskId == target.LevelTaskId);

		if(targetMode==TaskTargetResults.HarvestSeed){
			if(!taskResult.unitId.Contains(seed.GetInstanceID())){
				taskResult.Count+=1;
				taskResult.unitId.Add(seed.GetInstanceID());
			}
			// Once set, completion is never cleared here.
			if (taskResult.Count >= target.TargerNumber){
				taskResult.isComplete = true;
			}
		}
	}


    #endregion

    /// <summary>
    /// Check if all tasks are completed
    /// </summary>
	void CheckAllTaskIsComplete(){
        //if no task, set to complete directly.
		if (CurrentLevelTasks == null) {
			IsCompleteTask = true;
			return;
		}
        //Defaults to all are completed
		IsCompleteTask = true;
        //Traverse all completed tasks, detect whether the task completion status is done, if one is not completed, that is, IsCompleteTask = false;
        foreach (TaskResult item in TaskDatas) {
			if (!item.isComplete){
				IsCompleteTask = false;
			}
		}
	}
}

/// <summary>
/// Task progress detection
/// </summary>
public class TaskResult{
	public int taskId;//Mission id
	public int Count;//How much the completion is.
	public bool isComplete=false;//Is the task complete?
	/// <summary>
	/// Instance ids already counted, so a unit adds to Count once at most.
	/// </summary>
	public List<int> unitId= new List<int>();//Work ID - Avoid counting the completion of multiple such units.
}
