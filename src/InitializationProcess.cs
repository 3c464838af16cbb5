using System;
using UnityEngine;

[Serializable]
public class InitializationProcess
{
	[HideInInspector] public string name;
	public kAsset target;
	public kAsset[] dependencyQueue = new kAsset[0];
	public kAsset[] waitQueue = new kAsset[0];
	public float startTime;
	public float endTime;
	public bool started;
	public bool done;
	public Vector2 guiPosition;
	public InitializationProcess(kAsset _target, kAsset[] _dependencyQueue, kAsset[] _waitQueue)
	{
		target = _target;
		name = target.GetClassName();
		dependencyQueue = _dependencyQueue;
		waitQueue = _waitQueue;
	}
	public virtual void SetDependencyQueue(kAsset[] _dependencyQueue)
	{
		dependencyQueue = _dependencyQueue;
	}
	public virtual void SetWaitQueue(kAsset[] _waitQueue)
	{
		waitQueue = _waitQueue;
	}
	public virtual bool IsInitialized()
	{
		return target.IsInitialized();
	}
	/// <summary>
	/// Returns true only when every asset in both queues reports initialized, so empty queues count
	/// as fulfilled.
	/// </summary>
	public virtual bool DependenciesFulfilled()
	{
		foreach (kAsset dependency in dependencyQueue){if (!dependency.IsInitialized()){return false;}}
		foreach (kAsset waitAsset in waitQueue){if (!waitAsset.IsInitialized()){return false;}}
		return true;
	}
	/// <summary>
	/// Returns true only on the call that starts the target; with startProcess false the status is
	/// still polled but nothing is started.
	/// </summary>
	public virtual bool Update(bool startProcess)
	{
		bool processStarted = false;
		if (!done)
		{
			// Checking initializationStarted keeps the target from being initialized twice across
			// repeated calls.
			if (!target.initializationStarted && DependenciesFulfilled())
			{
				if (startProcess)
				{
					started = true;
					target.Initialize();
					startTime = Time.time;
					processStarted = true;
				}
			}
			if (target.InitializingInProgress()){name = "" + target.GetClassName() + " - In Progress!";}
			else
			{
				if (target.IsInitialized())
				{
					endTime = Time.time;
					// Rounds to two decimals: startTime 1.234 and endTime 3.456 give an elapsed
					// time of 2.22 and an end time of 3.46.
					name = "" + target.GetClassName() + " - Done! [" + (Mathf.Round((endTime - startTime) * 100) / 100) + "] (" + (Mathf.Round(endTime * 100) / 100) + ")";
					// Once done is set, later Update calls do nothing.
					done = true;
				}
			}
		}
		return processStarted;
	}
}
