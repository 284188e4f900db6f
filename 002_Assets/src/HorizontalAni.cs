/*
 * Plays one looping clip from the object's Animation component and lets the level tool choose the
 * clip and tune its speed. Init caches the clip names once, selects the clip named in the saved
 * AniData and starts it. GetData writes the current clip name, speed and sprite pivot back. While
 * the object is held, W and S step the current clip's speed and A and D cycle through the cached
 * clips; every handler reaches the clip through _index into _listName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// Animation
public class HorizontalAni : HorizontalDeco
{
    [SerializeField]
    Animation _ani;
    public Animation ani
    {
        get
        {
            return _ani;
        }
    }

    public const float MAX_SPEED = 10.0f;
    public const float MIN_SPEED = 0.1f;

    int _index = 0;
    float _defaultSpeed = 1.0f;

    /// <summary>
    /// Filled only by an Init that finds it empty, so a reused object keeps the names it read
    /// before.
    /// </summary>
    List<string> _listName = new List<string>();

    public override void OnDestroy()
    {
        base.OnDestroy();
        _ani = null;
        _listName.Clear();
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor);

        ani.Stop();
        // 등록된 애니메이션 긁어옴
        if (_listName.Count == 0)
        {
            foreach (AnimationState anim in ani)
            {
                _listName.Add(anim.name);
            }
        }
        if (_listName.Count == 0)
        {
            Logger.LogError("Can't find any animation in HorizontalAni.");
            return;
        }

        AniData temp = data as AniData;

        // If no cached name matches aniState, _index stays 0 and the first listed clip plays.
        _index = 0;
        int i = 0;
        Logger.Log (temp.aniState);
        foreach (string eachStr in _listName)
        {

            Logger.Log (eachStr);
            if ( temp.aniState == eachStr)
            {
                _index = i;
                break;
            }
            i++;
        }
        ani[_listName[_index]].speed = temp.speed;
        sprite.pivot = temp.pivot;
        sprite.transform.localPosition = Vector3.zero;

        ani.wrapMode = WrapMode.Loop;
        ani.Play(_listName[_index]);
    }

    public override LobbyData MakeNewData()
    {
        var newData = new AniData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var newData = base.GetData() as AniData;
        newData.aniState = _listName[_index];
        newData.speed = ani[_listName[_index]].speed;
        newData.pivot = sprite.pivot;

        return newData;
    }


    public override void OnButtonW()
    {
        // With no clips, _index 0 equals Count 0, so this check also skips all work on an object
        // that has no animations.
        if (_index >= _listName.Count)
        {
            return;
        }
        float speed = ani[_listName[_index]].speed;
        // Speed moves in steps of MIN_SPEED and is capped at MAX_SPEED; for example 9.95 + 0.1 =
        // 10.05 is clamped to 10.
        speed += MIN_SPEED;
        if (speed > MAX_SPEED)
        {
            speed = MAX_SPEED;
        }
        ani[_listName[_index]].speed = speed;
    }

    public override void OnButtonS()
    {
        if (_index >= _listName.Count)
        {
            return;
        }
        float speed = ani[_listName[_index]].speed;
        speed -= MIN_SPEED;
        if (speed < MIN_SPEED)
        {
            speed = MIN_SPEED;
        }
        ani[_listName[_index]].speed = speed;

    }

    public override void OnButtonA()
    {
        if (_index >= _listName.Count)
        {
            return;
        }

        // Wraps past the last clip back to the first, and the newly selected clip starts at
        // _defaultSpeed.
        _index++;
        if (_index >= _listName.Count)
        {
            _index = 0;
        }

        ani[_listName[_index]].speed = _defaultSpeed;
        ani.Play(_listName[_index]);
    }

    public override void OnButtonD()
    {
        if (_index >= _listName.Count)
        {
            return;
        }

        _index--;
        if (_index < 0)
        {
            _index = _listName.Count - 1;
        }
        ani[_listName[_index]].speed = _defaultSpeed;
        ani.Play(_listName[_index]);
    }

    public override void OnButtonBackSpace()
    {
        // The base call resets scale and rotation, then the current clip's speed returns to
        // _defaultSpeed.
        base.OnButtonBackSpace();

        if (_index >= _listName.Count)
        {
            return;
        }
        ani[_listName[_index]].speed = _defaultSpeed;
    }
}
