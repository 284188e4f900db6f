/*
 * Fills one page of an activity page view from an ActivityInfo. SetInfo stores the data, then
 * shows or hides the title, date range, content, background image and progress bar depending on
 * which values the data carries. The background image is requested asynchronously by name, and the
 * progress section appears only for activity types 1 to 3.
 */
using UnityEngine;
using RENVIVIA;
using System;

public class ActivityItem : LPPageViewItem
{
    public UILabel _ActivityTitle;
    public UILabel _ActivityTimeTitle;
    public GameObject _ActivityTimeTitleBG;
    public UILabel _ActivityInfoTitle;
    public GameObject _ActivityInfoTitleBG;
    // 活动完成进度条
    [SerializeField]
    private UISlider _progressBar;

    // 进度标签
    public UILabel _progressLabel;

    public UISprite _progressBG;

    public GameObject _progressContainer;

    [SerializeField]
    private UITexture _texture;

    public ActivityInfo activityData;

    public void SetInfo(ActivityInfo data)
    {
        activityData = data;
        // An empty name hides the title label.
        if(data.getName() !=  string.Empty) {
            _ActivityTitle.gameObject.SetActive(true);
            _ActivityTitle.text = data.getName();
        }else{
            _ActivityTitle.gameObject.SetActive(false);
        }

        // A start time of -1 means no date range. Otherwise both the start and the end are split
        // into year, month and day, and the six values are passed in that order to the localized
        // date format.
        if(data.getStartTime() != -1) {
            _ActivityTimeTitleBG.gameObject.SetActive(true);
            int year = TimeManager.GetYears(data.getStartTime());
            int month = TimeManager.GetMonth(data.getStartTime());
            int day = TimeManager.GetDays(data.getStartTime());

            int year2 = TimeManager.GetYears(data.getEndTime());
            int month2 = TimeManager.GetMonth(data.getEndTime());
            int day2 = TimeManager.GetDays(data.getEndTime());
            _ActivityTimeTitle.text = Localization.Get("lb_activity_time") + ":" + string.Format(Localization.Get("lb_msg_date_ymd"), year, month, day, year2, month2, day2);
        }else{
            _ActivityTimeTitleBG.gameObject.SetActive(false);
        }

        if(data.getContent() != string.Empty) {
            _ActivityInfoTitleBG.gameObject.SetActive(true);
            _ActivityInfoTitle.text = data.getContent();
        }else{
            _ActivityInfoTitleBG.gameObject.SetActive(false);
        }
        // The texture is cleared before any new download so the previous image does not remain on
        // the item.
        _texture.mainTexture = null;
        // An empty or null background ID hides the texture; otherwise "<id>.png" is requested.
        if(data.getBackgroundID() != string.Empty && data.getBackgroundID() != null) {
            _texture.gameObject.SetActive(true);
            string Name = string.Format("{0}.png", data.getBackgroundID());
            AsyncImageDownload.Instance.SetAsyncImage(Name, _texture, ()=>{});
        }else{
            _texture.gameObject.SetActive(false);
        }

        _progressBar.foregroundWidget = _progressBG;
        // For types 1, 2 and 3, the slider is progress over the target value, so 3 of 5 gives 0.6.
        // The label caps the shown count at the target, so 7 of 5 reads "5/5".
        if (activityData.getType() == 1 || activityData.getType() == 2 || activityData.getType() == 3)
        {
            _progressContainer.gameObject.SetActive(true);
             _progressBar.value = (float)activityData.getProgress() / (float)activityData.getTypeValue();

            _progressLabel.text = (activityData.getProgress() <= activityData.getTypeValue() ? activityData.getProgress() : activityData.getTypeValue()) + "/" + activityData.getTypeValue();

           

        }else
        {
            _progressContainer.gameObject.SetActive(false);
        }
    }

    private string bgBottonName = "active_buttonbg_bottom_";
    private string bgTopName = "active_buttonbg_top_";
    private string modifiedName = "active_modified_";

    private static Action zy;

    public void OnReadButtonClick()
    {
    }

    public void setReadState(bool State)
    {
        
    }

    public void setHotState(bool State)
    {

    }

    public void SetReadInfoShow()
    {
    }

    public void ShowActivitysInfoPopup()
    {
    }
}
