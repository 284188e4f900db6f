/*
 * A UILabel that counts a number up or down from a start value to a target over a duration. Each
 * frame it writes the value with format (default "N0") after an optional prefix. Count starts the
 * _Animate coroutine at once, after a delay, or on Scoreboard.instance. If the object is inactive,
 * it writes the final value straight away. _latch lets only one animation run at a time.
 */
using UnityEngine;
using System.Collections;

public class Counter : UILabel
{
    bool _latch = false;
    float _start;
    float _dest;
    float _duration;

    public string format = "N0";
    public bool usingBuzz = true;

    string append = string.Empty;

    public void Count(int start, int dest, float duration)
    {
        if (gameObject.activeInHierarchy)
        {
            text = start.ToString();
            _start = start;
            _dest = dest;
            _duration = duration;
            StartCoroutine(_Animate());
        }
        else
        {
            // A coroutine cannot start on an inactive object, so the final value is written
            // directly.
            text = dest.ToString(format);
        }
    }

    public void Count(int start, int dest, float duration, float delay, bool isLimit = false)
    {
        if (gameObject.activeInHierarchy)
        {
            if (isLimit)
            {
                // Shows a fixed "99999+" with no animation.
                text = "99999+";
            }
            else
            {
                text = start.ToString();
                _start = start;
                _dest = dest;
                _duration = duration;
                Invoke("ShowCountEff", delay);
            }
        }
        else
        {
            text = dest.ToString(format);
        }
    }

    public void Count(int start, int dest, float duration, string appendText)
    {
        append = appendText;
        if (gameObject.activeInHierarchy)
        {
            text = append + start.ToString();
            _start = start;
            _dest = dest;
            _duration = duration;
            Scoreboard.instance.StartCoroutine(_Animate());
        }
        else
        {
            text = append + dest.ToString(format);
        }
    }

    void ShowCountEff()
    {
        StartCoroutine(_Animate());
    }

    IEnumerator _Animate()
    {
        // A second start while one is running exits here, but the fields were already overwritten,
        // so the running loop picks up the new start, target and duration.
        if (_latch)
            yield break;

        _latch = true;

        float begin = Time.time;

        while (Time.time - begin < _duration)
        {
            float elapsed = Time.time - begin;
            // For example, counting 0 to 100 over 2 s shows 25 after 0.5 s.
            float current = Mathf.Lerp(_start, _dest, elapsed / _duration);
            text = append + current.ToString(format);
            yield return null;
        }
        text = append + _dest.ToString(format);

        _latch = false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopCoroutine("_Animate");
        _latch = false;
    }
}
