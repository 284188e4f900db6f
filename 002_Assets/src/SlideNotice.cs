/*
 * Scrolls a notice label leftward in a loop. SetNotice places it at its width plus 20, and Update
 * moves it left at 20 units per second until it passes minus that distance, then jumps back.
 * Example: a width of 300 gives a 640-unit pass that lasts 32 seconds.
 */
using UnityEngine;

public class SlideNotice : MonoBehaviour
{

    public UILabel _noticeLabel;
    public Transform _noticeTrs;

    private float _startPos;
    private float _endPos;

    private bool _sliding;

    private float _speed = 20f;

    // Use this for initialization
    void Start()
    {
        SetNotice();
    }

    void OnDestroy()
    {
        _noticeLabel = null;
        _noticeTrs = null;
    }
    /// <summary>
    /// incase something happen
    /// </summary>
    public void SetNotice()
    {
        _noticeLabel.text = _noticeLabel.text;
        // The start and end points depend on the label's width when this runs, so a notice whose
        // text changes needs SetNotice again.
        _startPos = _noticeLabel.width + 20;
        _endPos = -_noticeLabel.width - 20;
        Vector3 localPos = _noticeTrs.localPosition;
        localPos.x = _startPos;
        _noticeTrs.localPosition = localPos;
        _sliding = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_sliding)
        {
            // This reads the label's own x but moves _noticeTrs, so the label must be _noticeTrs
            // or move with it.
            if (_endPos < _noticeLabel.transform.localPosition.x)
            {
                Vector3 localPos = _noticeTrs.localPosition;
                localPos.x -= Time.deltaTime * _speed;
                _noticeTrs.localPosition = localPos;
            }
            else
            {
                Vector3 localPos = _noticeTrs.localPosition;
                localPos.x = _startPos;
                _noticeTrs.localPosition = localPos;
            }
        }
    }
}
