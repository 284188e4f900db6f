/*
 * Two widgets for a weekly mission view. WeeklyMissionItem shows one day's reward slot and reports
 * a click through _onButtonClick with its index. WeeklyMissionLevel shows a level label with a
 * cleared check and forwards a click to WeeklyMissionPopup.OnButtonClickLevel with its stored
 * level. A caller fills both through Set.
 */
using UnityEngine;

public class WeeklyMissionItem : MonoBehaviour 
{
    public System.Action<int> _onButtonClick;

    [SerializeField] private GameObject _open;
    [SerializeField] private GameObject _closed;
    [SerializeField] private GameObject _inactive;
    [SerializeField] private GameObject _today;
    [SerializeField] private GameObject _selected;
    [SerializeField] private UISprite _spriteReward;
    [SerializeField] private UILabel _labelDay;
    [SerializeField] private UILabel _labelCount;
    [SerializeField] private UISprite _spriteResult;
    [SerializeField] private UIButton _buttonContents;

    /// <summary>
    /// Stays -1 until Index is assigned. This value is what OnButtonClicked passes to the handler.
    /// </summary>
    private int _index = -1;

    public int Index
    {
        set { _index = value; }
    }
    public bool isSelected
    {
        // Reads false when _selected is null. The setter changes the day label's colour and shows
        // or hides the selection marker.
        get { return _selected != null ? _selected.activeSelf : false; }
        set
        {
            if (value)
            {
                _labelDay.color = new Color(0.69f, 0.6f, 0.23f);
                _selected.SetActive(true);
            }
            else
            {
                _labelDay.color = new Color(0.22f, 0.42f, 0.68f);
                _selected.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        _onButtonClick = null;

        _open = null;
        _closed = null;
        _inactive = null;
        _today = null;
        _selected = null;
        _spriteReward = null;
        _labelCount = null;
        _spriteResult = null;
        _buttonContents = null;
    }

    public void Set(CommonRewardType type, uint count, bool isOpen, bool isToday, bool isClear)
    {
        // The closed overlay and the button's enabled state both follow isOpen.
        _closed.SetActive(!isOpen);
        _buttonContents.isEnabled = isOpen;
        ItemUtils.SetRewardTypeSprite(type, _spriteReward);
        _labelCount.text = string.Format("X{0}", count);
        _today.SetActive(isToday);

        // On other days the result sprite shows only when the slot is open, using the first name
        // when cleared and the second otherwise. The inactive overlay appears only on open,
        // cleared days.
        if (!isToday)
        {
            _inactive.SetActive(isOpen && isClear);
            _spriteResult.gameObject.SetActive(isOpen);

            if (isClear)
            {
                _spriteResult.spriteName = "chenggong";
            }
            else
            {
                _spriteResult.spriteName = "shibai";
            }
        }
        else
        {
            // On today's slot the inactive overlay is always hidden, and the result sprite appears
            // only once the slot is cleared.
            _inactive.SetActive(false);

            if (isClear)
            {
                _spriteResult.gameObject.SetActive(true);
                _spriteResult.spriteName = "chenggong";
            }
            else
            {
                _spriteResult.gameObject.SetActive(false);
            }
        }
    }

    public void OnButtonClicked()
    {
        // Clicks are ignored when no handler is set.
        if (_onButtonClick != null)
        {
            _onButtonClick.Invoke(_index);
        }
    }
}


public class WeeklyMissionLevel : MonoBehaviour
{
    [SerializeField] private WeeklyMissionPopup _popup;
    [SerializeField] private int _level;
    [SerializeField] private UILabel _label;
    [SerializeField] private GameObject _checked;

    void OnDestroy()
    {
        _popup = null;
        _label = null;
        _checked = null;
    }

    public void Set(uint level, bool isCleard)
    {
        // The level is kept as an int so OnButtonClicked can pass it to the popup.
        _level = (int) level;
        _label.text = string.Format(Localization.Get("lb_weekly_mission_level"), _level.ToString());
        _checked.SetActive(isCleard);
    }

    public void OnButtonClicked()
    {
        _popup.OnButtonClickLevel(_level);
    }
}
