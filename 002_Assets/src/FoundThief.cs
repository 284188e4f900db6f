/*
 * Plays a "found thief" sequence. Play moves the thief and the hold objects chosen for its
 * category under an anchor, then starts a coroutine that plays the clip, waits, slides this object
 * toward the thief-clear goal, hides the animation and calls next. A null thief returns at once
 * and never calls next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoundThief : MonoBehaviour
{
    public Animation _anim;
    public Transform _anchor;

    public void Play(Thief thief, Action next) 
    {
        if(null == thief) 
        {
            return;
        }

        _anim.gameObject.SetActive(true);
        _anim.Stop();

        // The anchor is reset so that scale or offset left from an earlier play does not carry
        // over to the objects that are reparented onto it.
        _anchor.transform.localScale = Vector3.one;
        _anchor.transform.localPosition = Vector3.zero;
        _anchor.transform.localEulerAngles = Vector3.zero;

        // Any category not matched below keeps ThiefA.
        Fly.Indexer workingIndexer = Fly.Indexer.ThiefA;
        switch(thief._category)
        {
            case ThiefCategory.ThiefA : workingIndexer = Fly.Indexer.ThiefA; break;
            case ThiefCategory.ThiefB : workingIndexer = Fly.Indexer.ThiefB; break;
            case ThiefCategory.ThiefC : workingIndexer = Fly.Indexer.ThiefC; break;
        }

        // Setting the parent keeps the world position, so only z is changed, which flattens the
        // thief onto the anchor's depth.
        thief.transform.parent = _anchor;
        Vector3 position = thief.transform.position;
        position.z = _anchor.transform.position.z;
        thief.transform.position = position;

        foreach(BaseHold hold in thief._list)
        {
            GameObject holdGameObject = hold.GetObject(workingIndexer);
            holdGameObject.transform.parent = _anchor;
            position = holdGameObject.transform.position;
            position.z = _anchor.transform.position.z;
            holdGameObject.transform.position = position;
        }       

        StartCoroutine("_play", next);
    }

    IEnumerator _play(Action next) 
    {
        _anim.Play("FoundThief");

        Vector3 dest = GameUIControl.instance.background.GetGoalPosition(MissionType.ThiefClear, 0);

        // Together these waits give 0.75 seconds before the slide.
        yield return new WaitForSeconds(0.25f);

        yield return new WaitForSeconds(0.5f);

        // A zero goal means there is no target, so the slide is skipped.
        if(dest != Vector3.zero) 
        {
            Vector3 start = transform.position;
            Vector3 delta = dest - start;
            delta.z = 0f;

            float animTime = 0.5f;
            float elapsedTime = 0f;
            while(true)
            {
                yield return null;
                elapsedTime += Time.deltaTime;
                if(elapsedTime < animTime)
                {
                    // This is linear; at 0.25 of 0.5 seconds the object is halfway.
                    transform.position = start + delta * elapsedTime / animTime;                    
                }
                else 
                {
                    // The last step snaps exactly to the goal.
                    transform.position = start + delta; 
                    break;
                }
            }                
        }
        

        _anim.gameObject.SetActive(false);        

        if(null != next) 
        {
            next();
        }
    }
}
