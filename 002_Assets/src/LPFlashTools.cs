/*
 * Animates a set of light objects with self-restarting coroutines. OnEnable switches every light
 * off and starts the pattern chosen by lightType. Each pattern step changes some lights, waits
 * _interval seconds, then starts itself again while isPlay is true. OnDisable clears isPlay, so
 * the chain ends after the pending wait. _index is the moving position shared by the two order
 * patterns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LPFlashTools : MonoBehaviour {
    [SerializeField]
    private float _interval;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private int _lightCount;
    [SerializeField]
    private LIGHTTYPE lightType;
    private bool isShow = false;
    [SerializeField]
    private List<GameObject> _lightList = new List<GameObject>();
    [SerializeField]
    private bool isPlay = true;
    private int _index=0;
	void OnEnable () {
        isPlay = true;
        ShowHideImage(false);
        switch (lightType) {
            case LIGHTTYPE.ORDERONE:
                StartCoroutine(ShowOrderOne());
                break;
            case LIGHTTYPE.ORDERTWO:
                StartCoroutine(ShowOrderTwo());
                break;
            case LIGHTTYPE.SHOWHIDE:
                StartCoroutine(ShowHide());
                break;
            default:
                StartCoroutine(ShowOrderOne());

                isShow = true;
                
                break;
        }
        
	}
    void OnDisable()
    {
        isPlay = false;
    }
    /// <summary>
    /// Toggles isShow and applies it to all lights, so they blink together every _interval seconds,
    /// starting with on after the first enable.
    /// </summary>
    IEnumerator ShowHide()
    {
        if (isShow)
        {
            isShow = false;
        }
        else {
            isShow = true;
        }
        ShowHideImage(isShow);
        yield return new WaitForSeconds(_interval);
        if (isPlay)
        {
            StartCoroutine(ShowHide());
        }
    }
    IEnumerator ShowOrderTwo()
    {
        ShowImageOrderTwo();
        yield return new WaitForSeconds(_interval);
        if (isPlay)
        {
            StartCoroutine(ShowOrderTwo());
        }
    }
    /// <summary>
    /// Needs at least eight lights: with fewer, _index - 8 + length can stay negative, and C#'s %
    /// keeps the sign, giving an invalid list index; an empty list divides by zero.
    /// </summary>
    private void ShowImageOrderTwo() {
        if (_lightList != null)
        {
            int length = _lightList.Count;
            for (int i = 0; i < _lightCount; i++)
            {
                int preIndex = (_index - 2 + length) % length;
                int curIndex = (_index + _lightCount * i) % length;
                int nextIndex = (_index + 2) % length;
                _lightList[preIndex].SetActive(false);
                _lightList[curIndex].SetActive(true);
                _lightList[nextIndex].SetActive(false);

                int preIndex2 = (_index - 8 + length) % length;
                // The second group is offset by 6 from the first, and its off-lights sit 8 either
                // side of _index.
                int curIndex2 = (_index + 6 + _lightCount * i) % length;
                int nextIndex2 = (_index + 8) % length;
                _lightList[preIndex2].SetActive(false);
                _lightList[curIndex2].SetActive(true);
                _lightList[nextIndex2].SetActive(false);
            }
            _index = (_index + 1) % length;
        }
    }
    IEnumerator ShowOrderOne()
    {
        ShowImageOrderOne();
        yield return new WaitForSeconds(_interval);
        if (isPlay)
        {
            StartCoroutine(ShowOrderOne());
        }
    }

    /// <summary>
    /// For each i, turns on the light _lightCount*i past _index and turns off the neighbours of
    /// _index. Example: with 12 lights, _lightCount 3 and _index 0, lights 0, 3 and 6 go on and
    /// lights 11 and 1 go off; _index then moves to 1.
    /// </summary>
    private void ShowImageOrderOne()
    {
        if (_lightList != null)
        {
            int length = _lightList.Count;
            for (int i = 0; i < _lightCount; i++)
            {
                int curIndex = (_index + _lightCount * i) % length;
                int preIndex = (_index - 1 + length) % length;
                int nextIndex = (_index + 1) % length;
                _lightList[curIndex].SetActive(true);
                _lightList[preIndex].SetActive(false);
                _lightList[nextIndex].SetActive(false);
            }
            _index = (_index + 1) % length;
        }

    }

    private void ShowHideImage(bool isShow) {
        if (_lightList != null)
        {
            int length=_lightList.Count;
            for (int i=0;i<length;i++)
            {
                _lightList[i].SetActive(isShow);
            }
        }
    }
    private void OnDestroy()
    {
        _index = 0;
        _delay = 0;
        _interval = 0;
        StopCoroutine("Show");
    }
}
