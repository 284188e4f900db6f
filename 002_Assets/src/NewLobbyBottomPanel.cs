/*
 * Tracks whether a lobby bottom panel is open and shows an achievement badge. Opening it closes
 * NewLeftBottomPanel so only one stays expanded, and Show and Hide only change isShow.
 */
using UnityEngine;

public class NewLobbyBottomPanel : MonoBehaviour {
    public static NewLobbyBottomPanel instance { get; private set; }

	[SerializeField]
	private UILabel _achievementCount;	
	[SerializeField]
	private GameObject _achievementContainer;

    public LPFunctionIcon[] functionIcons;

    private bool isShow = default;

    private void Awake()
    {
        instance = this;
    }

	private void Start () 
	{
        // Starts collapsed without animation.
        Hide(false);
	}

    public void SetAchievementCount(int count)
    {
        // A positive count shows the container with the number. Zero or a negative count hides it
        // and leaves the label text unchanged.
        if (count > 0)
        {
            _achievementContainer.SetActive(true);
			_achievementCount.text = count.ToString ();            
        }
        else
        {
            _achievementContainer.SetActive(false);
        }
    }

	public void OnOpenCloseBtnClicked()
	{
		if (isShow)
			Hide(true);
		else
        {
            Show(true);
            // This mirrors NewLeftBottomPanel: opening here closes the left panel.
            if (NewLeftBottomPanel.instance.GetIsShow())
            {
                NewLeftBottomPanel.instance.Hide(true);
            }
        }
	}

	public void Show(bool useTween)
	{
		// 主要是设置 isShow
        isShow = true;
    }

	public void Hide(bool useTween)
	{
		if (!useTween)
		{
			OnHideTweenComplete();
		}
        isShow = false;
    }

	void OnHideTweenComplete()
	{
	}

    public void LateUpdate()
    {
    }

    public bool GetIsShow()
    {
        return isShow;
    }

    /// <summary>
    /// Always returns the zero vector.
    /// </summary>
    public Vector3 GetCloseBtnPostion()
    {
        return new Vector3(0, 0, 0); 
    }

	public void SetMonthCardBtnShow(bool isShow)
	{
	}

	public bool GetMonthCardBtnShow()
	{
        return false;
	}
}
