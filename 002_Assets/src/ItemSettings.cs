/*
 * Queues stage actions and runs one per Process call, oldest first, once the stage has started.
 * When the queue is empty, the object removes itself from the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSettings:Stage.IEvent
{
    
    List<Action<Stage>> _tasks = new List<Action<Stage>>();
    List<Stage.IPassive> _passives = new List<Stage.IPassive>();
    public ItemSettings(StageControl controls)
    {
        
    }

    void InsertPassives(Stage s)
    {
        foreach (Stage.IPassive p in _passives)
        {
            s.AddFirst(p);
        }
        
    }

    public void Process(Stage s)
    {
        // An empty queue removes this event before the started check, so it leaves even a stage
        // that has not started.
        if (_tasks.Count == 0)
        {
            s.Remove(this);
            return;
        }

        if (!s.started)return;
        
        _tasks[0](s);
        _tasks.RemoveAt(0);

    }
    
    //관련 함수
    void Plus5Turn(Stage s) { Logger.Log("Plus5Turn"); }
    void Refresh(Stage s) { Logger.Log("Refresh"); }
    void Plus3Turn(Stage s) { Logger.Log("Plus3Turn"); }
    void RainbowBall(Stage s) { Logger.Log("RainbowBall"); }
    void MixBall(Stage s) { Logger.Log("MixBall"); }
}
