using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A goal of the level; LevelManager counts the level's tasks and completes it when all are finished.
/// </summary>
public abstract class LevelTask : MonoBehaviour
{
	public virtual void Start ()
	{
	}

	public void TaskFinished ()
	{
		LevelManager.TaskFinished (this);
	}

	public abstract IEnumerable<LevelManager.TQuest> GetTasks ();
}
