/*
 * Runs registered callbacks from one persistent GameObject created on first access to instance.
 * Reg adds a TickTask unless one with the same id exists. Each Update adds the frame time to every
 * task's timer and calls the task's action when the timer reaches its delay, then resets the timer
 * to zero. Tasks repeat until they are unregistered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tick : MonoBehaviour {

	private List<TickTask> fnList;

	public static Tick instance
	{
		get {
			if (_instance == null) {
				var go = new GameObject ("Tick");
				_instance = go.AddComponent<Tick> ();
				GameObject.DontDestroyOnLoad (go);
			}
			return _instance;
		}
	}

	private void Awake()
	{
		fnList = new List<TickTask>();
	}

	public void Reg(Action<TickTask> action_,float delay_,object id,bool immediate,params object[] _params)
	{
		// A null id skips the duplicate check; TickTask then assigns a fresh numeric id.
		if (id != null) {
			for (int i = 0; i < fnList.Count; i++) {
				if (fnList [i].id.Equals (id)) {
					return;
				}
			}
		}

		fnList.Add(new TickTask(action_,delay_,id,immediate,_params));
	}

	public void UnReg(TickTask info)
	{
		for(int i = fnList.Count - 1; i >= 0;i--)
		{
			if(fnList[i].Equals(info))
			{
				fnList.RemoveAt(i);
				break;
			}
		}
	}

	public void UnRegByID(object id)
	{
		for(int i = fnList.Count-1; i >= 0; i--)
		{
			if(fnList[i].id.Equals(id))
			{
				fnList.RemoveAt(i);
				break;
			}
		}
	}

	public void UnRegByAction(Action<TickTask> action_)
	{
		for(int i = fnList.Count-1; i >= 0; i--)
		{
			if(fnList[i].action.Equals(action_))
			{
				fnList.RemoveAt(i);
				break;
			}
		}
	}

	public TickTask FindByID(object id)
	{
		for(int i = fnList.Count-1; i >= 0; i--)
		{
			if(fnList[i].id.Equals(id))
			{
				return fnList[i];
			}
		}
		return null;
	}

	public TickTask FindByAction(Action<TickTask> action)
	{
		for(int i = fnList.Count-1; i >= 0; i--)
		{
			if(fnList[i].action.Equals(action))
			{
				return fnList[i];
			}
		}

		return null;
	}

	void Update () 
	{
		float dt = Time.deltaTime;
		// Iterating a copy lets callbacks register or unregister tasks mid-loop. The Contains
		// check skips tasks removed earlier in this frame, and tasks added now first run next
		// frame.
		TickTask[] tasks = fnList.ToArray();
		for(int i = 0;i < tasks.Length;i++)
		{
			TickTask task = tasks[i];
			if(!fnList.Contains(task))
			{
				continue;
			}
			// An immediate task fires on its first Update without waiting, then follows the normal
			// delay cycle.
			if(task.immediate)
			{
				if(task.action != null)
				{
					task.checkCount += 1;

					task.action(task);
				}
				task.immediate = false;
			}
			else
			{
				task.timer += dt;
				if(task.timer >= task.delay)
				{
					if(task.action != null)
					{
						task.checkCount += 1;
						
						task.action(task);
					}

					task.timer = 0;
				}
			}
		}
	}

	private static Tick _instance = null;
}
