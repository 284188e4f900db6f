/*
 * Animates the prize wheel. AwakeItem collects the twelve award slots named item1 to item12, and
 * SetAwardData fills each slot's amount label and icon. Rotate turns the move object to the slot
 * of the result plus several whole turns using iTween. iTween calls AnimationStart and
 * AnimationEnd by name on this object. These toggle the popup's award panel, replay the "zhuanpan"
 * animator state and, after 0.8 seconds, pass the result to the lobby's award display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurntableAnim : MonoBehaviour
{
    public Animator _turnAnim;
    /// <summary>
    /// The wheel has 12 slots, so each slot is 30 degrees apart.
    /// </summary>
    private const int MAXPOINT = 12;
    public GameObject move;
    private List<Transform> points;
    /// <summary>
    /// Whole rounds added in Move; for example, position 5 with 5 circles tweens to 5 + 12 × 5 =
    /// 65.
    /// </summary>
    public int CircleCount = 5;
    /// <summary>
    /// Range for the extra whole turns in ExchangeAngel; Random.Range with ints excludes the upper
    /// bound, so 6 and 7 give exactly 6 turns.
    /// </summary>
    public int _max = 7;
    public int _min = 6;
    public float _speed = 205;
    public float _time = 3.6f;
    public iTween.EaseType AnimType = iTween.EaseType.easeInOutQuad;
    List<Transform> awardList = new List<Transform>();

    void Awake()
    {
        AwakeItem();
    }
    public void StartLottery( RES_ExecuteTurnTable msg, int lastTime)
    {
        Rotate(msg, lastTime);
    }
    public void SetAwardData(List<RES_TurnTableItem> itemList)
    {
        if (awardList != null)
        {
            // Exactly twelve entries are read, so an item list shorter than 12 throws.
            for (int i = 0; i < MAXPOINT; i++)
            {
                awardList[i].Find("Label").GetComponent<UILabel>().text = itemList[i].turnTableItem.getRewardAmount().ToString();
                SetImage(itemList[i], awardList[i]);
            }
        }
    }
    private void SetImage(RES_TurnTableItem itemData, Transform item)
    {
        Logger.Log("itemData getPosition  " + itemData.turnTableItem.getPosition()+"   getRewardType   "+ itemData.turnTableItem.getRewardType() + "getType " + itemData.turnTableItem.getType());
        string spritename = "TurntableAwarde_21";
        spritename = "TurntableAwarde_" + itemData.turnTableItem.getRewardType();
        // Type 2 prizes use an atlas sprite chosen by reward type; every other type loads a
        // downloaded activity texture named "TurntableAwarde_" plus the reward type.
        if (itemData.turnTableItem.getType() == 2)
        {
            item.Find("icon").GetComponent<UISprite>().spriteName = ItemUtils.GetSpriteNameByRewardType((CommonRewardType)itemData.turnTableItem.getRewardType());
            item.Find("icon").gameObject.SetActive(true);
            item.Find("physicalIcon").gameObject.SetActive(false);
        }
        else
        {
            spritename = "TurntableAwarde_" + itemData.turnTableItem.getRewardType();
            item.Find("physicalIcon").GetComponent<UITexture>().mainTexture = null;
            Texture2D tex = LPDownload.instance.Load(LPDownload.eResourceType.ACTIVITY, spritename) as Texture2D;
            item.Find("physicalIcon").GetComponent<UITexture>().mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ACTIVITY, spritename) as Texture2D;
            item.Find("icon").gameObject.SetActive(false);
            item.Find("physicalIcon").gameObject.SetActive(true);
        }
        // An amount of exactly 1 hides the amount label; any other amount shows it.
        if (itemData.turnTableItem.getRewardAmount() == 1)
        {
            item.Find("Label").gameObject.SetActive(false);
        }
        else
        {
            item.Find("Label").gameObject.SetActive(true);
        }
        item.Find("Label").GetComponent<UILabel>().text = itemData.turnTableItem.getRewardAmount().ToString();
        item.gameObject.SetActive(true);
    }

    /// <summary>
    ///12个物体初始化的位置
    /// </summary>
    private void AwakeItem()
    {
        if(awardList==null)
        {
            awardList = new List<Transform>();
        }
        awardList.Clear();
        points = new List<Transform>();
        points.Clear();
        // Slot names run from item1 to item12, and each award child stays hidden until SetImage
        // fills it.
        for (int index = 1; index <= MAXPOINT; index++)
        {
            transform.Find("item" + index + "/award").gameObject.SetActive(false);
            awardList.Add(transform.Find("item" + index + "/award"));
        }
    }
    /// <summary>
    /// 拨动轮盘
    /// </summary>
    /// <param name="msg"></param>
    private void Move(RES_ExecuteTurnTable msg,int lastTime)
    {
        // The tween counts slot steps from the last stop to the result plus whole rounds; for
        // example, lastTime 1 and position 3 run from 1 to 63.
        int endValue = msg.position+ MAXPOINT * CircleCount;
        Hashtable args = new Hashtable();
        args.Add("from", lastTime);
        args.Add("to", endValue);
        args.Add("time", _time);
        args.Add("onupdate", "OnUpdateTween");
        args.Add("onupdatetarget", this.gameObject);
        args.Add("easeType", AnimType);
        args.Add("onstart", "AnimationStart");
        // The response message is passed on to both the start and the complete callbacks.
        args.Add("onstartparams", msg);
        args.Add("onstarttarget", this.gameObject);
        args.Add("oncomplete", "AnimationEnd");
        args.Add("oncompleteparams", msg);
        args.Add("oncompletetarget", this.gameObject);

        iTween.ValueTo(move, args);
    }
	public void Rotate( RES_ExecuteTurnTable msg,int lastTime)
	{
        // The target z angle is the slot angle plus whole turns; for example, position 4 gives 90
        // + 6 × 360 = 2250 degrees.
        Vector3 endValue = new Vector3(0, 0, TargetV(msg.position));
		Hashtable args = new Hashtable();
		args.Add("time", 6f);
		args.Add("rotation", endValue);
		args.Add("x", 0f);
		args.Add("y", 0f);
		args.Add("z", endValue.z);
        args.Add("islocal", true);
		args.Add("speed", _speed);
        args.Add("onupdate", "OnUpdateTweenRotate");
        args.Add("onupdateparams", true);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("easeType", AnimType);
        args.Add("onstart", "AnimationStart");
        args.Add("onstartparams", msg);
        args.Add("onstarttarget", this.gameObject);
        args.Add("oncomplete", "AnimationEnd");
        args.Add("oncompleteparams", msg);
        args.Add("oncompletetarget", this.gameObject);

        iTween.RotateTo(move, args);
    }

    float TargetV(int position)
    {
        // Slot 1 sits at 0 degrees, and each following slot adds 30 degrees.
        return ExchangeAngel((position-1) * 30);
    }

    float ExchangeAngel(float angle)
    {
        int num = Random.Range(_min, _max);
        return angle + num * 360;
    }

    void OnUpdateTween(int value)
    {
        int _index = value;
        // Maps the running step count back to slots 1–12; for example, 25 becomes 1, 24 becomes
        // 12, and values up to 12 stay unchanged.
        if (value > MAXPOINT)
        {
            _index = value % MAXPOINT == 0 ? MAXPOINT : value % MAXPOINT;
        }
        DisableAllLight();
        points[_index - 1].gameObject.SetActive(true);
    }
    void AnimationStart(RES_ExecuteTurnTable msg)
    {
        Logger.Log(" AnimationStart  " + msg.position);
        // The popup's award panel is shown for the length of the spin.
        PopupManager.instance.GetPopup<TurntableActivityPopup>().IsShowAwardPanel(true);
    }
    void AnimationEnd(RES_ExecuteTurnTable msg)
    {
        Logger.Log(" AnimationEnd  " + msg.position);
        // Switching the animator object off and on resets it before the "zhuanpan" state is played
        // again.
        _turnAnim.gameObject.SetActive(false);
        _turnAnim.gameObject.SetActive(true);
        _turnAnim.Play("zhuanpan");

        PopupManager.instance.GetPopup<TurntableActivityPopup>().IsShowAwardPanel(false);
        // The award is shown through a coroutine, so it appears only after the delay in ShowItem.
        StartCoroutine(ShowItem(msg));
        LPCommon.instance.RequestAssetSync();

    }
    IEnumerator ShowItem(RES_ExecuteTurnTable msg)
    {
        // The delay runs on this component, so deactivating or destroying it first stops the award
        // from appearing.
        yield return new WaitForSeconds(0.8f);
        LobbyUIControl._instance.ShowTurnTableAwardControl(msg);
    }

    public void DisableAllLight()
    {
        // Loops only over the points the list currently holds.
        for (int index = 0; index < points.Count; index++)
        {
            points[index].gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        move = null;
        if (points != null)
        {
            points.Clear();
            points = null;
        }
        // CircleCount goes back to its default of 5 along with releasing the lists.
        CircleCount = 5;
        if (awardList != null)
        {
            awardList.Clear();
            awardList = null;
        }
    }

    public void OnClickRotate()
    {
        RES_ExecuteTurnTable a = new RES_ExecuteTurnTable();
        a.position = 3;

    }
}
