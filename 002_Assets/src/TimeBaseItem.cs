/*
 * Shows a countdown whose values are in milliseconds. SetRemainTime restarts the _updateRemainTime
 * coroutine, which measures elapsed time from a fixed start and writes the remainder to remainTime
 * once a second. The remainTime setter owns the display: a positive value shows the object and
 * writes hours:minutes:seconds, while zero or less hides it.
 */
using System;
using System.Collections;
using UnityEngine;
using DateTime = System.DateTime;

public class TimeBaseItem : MonoBehaviour
{
  
    [SerializeField]
    private UISprite _sprite;

    [SerializeField]
    private UILabel _time;

    private double _remainTime;

    void OnDestroy()
    {
        _sprite = null;
        _time = null;
    }

    public double remainTime
    {
        set
        {
            // Example: 3,725,000 ms shows 1:02:05. Hours come from TotalHours, so 90,000,000 ms
            // shows 25:00:00 instead of wrapping at a day.
            if (value > 0)
            {
                _remainTime = value;

                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }

              
                if (_time)
                {
                    TimeSpan t1 = TimeSpan.FromMilliseconds(value);
                    _time.text = string.Format("{0}:{1:D2}:{2:D2}", (int)t1.TotalHours, t1.Minutes, t1.Seconds);
                }
            }
            else
            {
                _remainTime = 0;

                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                
            }
        }

        get { return _remainTime; }
    }

    /// <summary>
    /// 设置剩余时间
    /// </summary>
    /// <param name="total"> 剩余时间 毫秒单位 </param>
    public void SetRemainTime(double total)
    {
        StopCoroutine("_updateRemainTime");
        if (total > 0)
        {
            // The object is activated first because Unity will not start a coroutine on an
            // inactive GameObject.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            StartCoroutine("_updateRemainTime", total);
        }
        else
        {
            StopCoroutine("_updateRemainTime");
            remainTime = 0;
        }
    }

    /// <summary>
    /// _coUpdateTimebar 函数不合理， 所以需要自行写个倒计时出来， 注意倒计时不要传0进来， 要加个判断, 传进来的是一段时间长度 
    /// 比如： 3天后买，传进来的就是 3天后的时间 
    /// </summary>
    /// <param name="total"></param>
    /// <returns></returns>
    IEnumerator _updateRemainTime(double total)
    {
        // start and cur use the same hour offset, which cancels in the subtraction, so only the
        // elapsed time matters.
        DateTime start = DateTime.UtcNow.AddHours(TimeUtils.gzHour);
        remainTime = total;

        while (true)
        {
            DateTime cur = DateTime.UtcNow.AddHours(TimeUtils.gzHour);
            // Example: total 5000 ms after 2 seconds leaves 3000 ms. At 0 or below, the object
            // hides and the coroutine ends.
            double remain = total - (cur - start).TotalMilliseconds;
            if (remain > 0)
            {
                remainTime = remain;
            }
            else
            {
                remainTime = 0;
                yield break;
            }

            yield return new WaitForSeconds(1);
        }

    }

    public string spriteName
    {
        // Also resizes the sprite to its pixel-perfect size on every assignment.
        set
        {
            _sprite.spriteName = value;
            _sprite.MakePixelPerfect();
        }

        get
        {
            return _sprite.spriteName;
        }
    }
}
