/*
 * Holds one Tick callback with its delay, elapsed timer, call count and extra parameters. When no
 * id is given, the task takes the next value of a static counter shared by all tasks, boxed as an
 * int: 1, 2, 3 and so on.
 */
using System;
using UnityEngine;

public class TickTask
{
	public TickTask(Action<TickTask> action_,float delay_,object id_,bool immediate_,params object[] _params)
	{
		action = action_;
		delay = delay_;
		timer = 0;
		checkCount = 0;
		immediate = immediate_;

		if (id_ == null)
			id = ++_count;
		else
			id = id_;

		params_ = _params;
	}

	public Action<TickTask> action{ get; private set; }
	public float delay{ get; private set; }
	public float timer{ get; set; }
	public object[]params_{ get; private set; } 
	public int checkCount{ get; set; }
	public bool immediate{get;set;}
	public object id{ get; set; } 
    private static int _count = 0;
}
