/*
 * Keeps the player's cash red-packet state and talks to a single HTTP endpoint for it. Each
 * request posts an opType and handles the reply in a callback. GetTodayCashData fills in the
 * balance, the exchange ratio and the sorted list of withdrawable amounts, then refreshes the
 * lobby label and the bag popup if that popup is open. RequestCash withdraws the selected bag
 * item, re-fetches the data and raises start and end events; RequestCashRecord loads the
 * withdrawal history into a paged popup; RequestCashPacket adds a reward to the local balance. The
 * instance is created on first access and kept across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class CashManager : MonoBehaviour {
    /// <summary>
    /// Withdrawable amounts, sorted ascending by CashPaket; each item's ID keeps its position in
    /// the server's list.
    /// </summary>
    public CashItemData[] CashDatas;
    /// <summary>
    /// Set from outside; the public RequestCash does nothing while it is null.
    /// </summary>
    public CashBagItem SelectedItem;

    private static CashManager instance;
    /// <summary>
    /// Creates a new GameObject carrying this component when no instance has been created yet;
    /// Start then keeps that object alive across scene loads.
    /// </summary>
    public static CashManager Instance {
        get {
            if (instance == null) {
                GameObject obj = new GameObject("CashManager");
                instance = obj.AddComponent<CashManager>();
            }
            return instance;
        }
    }

    public bool Inited = false; 
    /// <summary>
    /// Units of CashPacket per one yuan; replaced by the server's exchange value each time
    /// GetTodayCashData gets a reply.
    /// </summary>
    public float CashRatio = 10000.0f; // 10000/1元

    private readonly string CashHttpUrl = "https://cash-service.example/release/login_wx";

    public int CashPacket { get; set; } // 当前红包金额万元
    /// <summary>
    /// Example: CashPacket 25000 with a ratio of 10000 gives 2.5.
    /// </summary>
    public float Cash { get { return CashPacket / CashRatio; } } // 当前红包金额元

    public readonly uint FirstLevelId = 1; // 第一关卡

    private readonly string HttpKey_Packet = "redpacket";
    private readonly string HttpKey_Packet_Type = "user_redpacket_type";
    private readonly string HttpKey_Packet_Times = "user_redpacket_times";
    private readonly string HttpKey_Packet_Exchange = "redpacket_exchange";
    private readonly string HttpKey_CreateTime = "createtime";
    private readonly string HttpKey_RewardRedPacket = "rewardRedPacket";
    private readonly string HttpKey_Status = "status";

    public void GetTodayCashData() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("opType", "getUserRedPacketData");
        HttpUtils.Instance.POST(CashHttpUrl, data,
            delegate (HttpUtils.HttpDataResult handler) {
                // The reply holds two parallel lists: the amount for each withdrawal type and the
                // remaining times for each type.
                CashPacket = Convert.ToInt32(handler.Data[HttpKey_Packet]);
                List<object> types = handler.Data[HttpKey_Packet_Type] as List<object>;
                List<object> times = handler.Data[HttpKey_Packet_Times] as List<object>;

                // Sized by the types list; slots at or beyond the length of the times list are
                // left unfilled.
                CashDatas = new CashItemData[types.Count];

                int maxSubLen = times.Count;
                for (int i = 0; i < types.Count; i++) {
                    if (maxSubLen > i) {
                        CashItemData item = new CashItemData();
                        // ID is the server-side index, taken before sorting, so it still names the
                        // right type after Array.Sort reorders the array; RequestCash sends it
                        // back as redType.
                        item.ID = i;
                        item.CashPaket = Convert.ToInt32(types[i]);
                        item.RemainTimes = Convert.ToInt32(times[i]);
                        CashDatas[i] = item;
                    }
                }

                // Ascending by amount: amounts 500, 100, 300 become 100, 300, 500, with IDs 1, 2,
                // 0.
                Array.Sort(CashDatas,
                    delegate (CashItemData p1, CashItemData p2) {
                        if (p1.CashPaket < p2.CashPaket) {
                            return -1;
                        } else if (p1.CashPaket > p2.CashPaket) {
                            return 1;
                        } else {
                            return 0;
                        }
                    });

                CashRatio = Convert.ToSingle(handler.Data[HttpKey_Packet_Exchange]);

                // The lobby UI may not exist in the current scene, so it is refreshed only when
                // present.
                if (LobbyUIControl.instance) {
                    LobbyUIControl.instance.SetCashLabel();
                }

                bool shown = PopupManager.instance.IsPopupShown<CashBagPopup>();
                if (shown) {
                    PopupManager.instance.GetPopup<CashBagPopup>().SetItemInfo();
                }
            });
    }

    private void RequestCash(int packet) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("opType", "gainRedPacket");
        data.Add("redType", packet);
        HttpUtils.Instance.POST(CashHttpUrl, data,
            delegate (HttpUtils.HttpDataResult handler) {
                // Reloads the balance and the item list after the withdrawal; the status string
                // from this reply becomes the success popup's text.
                GetTodayCashData();

                string status = Convert.ToString(handler.Data[HttpKey_Status]);
                PopupManager.instance.GetPopup<CashBagPopup>().SetItemInfo();
                if (SelectedItem != null && SelectedItem.Data != null) {
                    CashSuccessPopup popUp = PopupManager.instance.ShowPopup<CashSuccessPopup>();
                    popUp.SetPointTx(status);
                }

                // The end event carries the selected amount, the current balance and the server
                // status.
                Dictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add(EventName.Value, SelectedItem.Data.CashPaket);
                obj.Add(EventName.CurPacket, CashPacket);
                obj.Add(EventName.Status, status);
                EventManager.SendEvent(EventName.Evt_Get_Money_End, obj);
            });
    }

    public void RequestCash() { // 领取红包
        // A withdrawal only goes ahead from the open bag popup, and Evt_Get_Money is raised before
        // the request is posted.
        if (SelectedItem != null && PopupManager.instance.IsPopupShown<CashBagPopup>()) {
            Dictionary<string, object> obj = new Dictionary<string, object>();
            obj.Add(EventName.Value, SelectedItem.Data.CashPaket);
            obj.Add(EventName.CurPacket, CashPacket);
            EventManager.SendEvent(EventName.Evt_Get_Money, obj);

            // Passes the item's ID, which is the original server index, not its amount.
            RequestCash(SelectedItem.Data.ID);
        }
    }

    public void RequestCashRecord() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("opType", "getUserRedPacketConsume");
        HttpUtils.Instance.POST(CashHttpUrl, data,
            delegate (HttpUtils.HttpDataResult handler) {
                List<object> sub = handler.Data["data"] as List<object>;
                CashRecordData[] cashDatas = new CashRecordData[sub.Count];
                for (int i = 0; i < sub.Count; i++) {
                    Dictionary<string, object> obj = sub[i] as Dictionary<string, object>;
                    CashRecordData item = new CashRecordData();
                    // realmoney is kept as an integer; CashRecordItem shows it divided by 100.
                    item.RealMoney = Convert.ToInt32(obj["realmoney"]);
                    item.Time = obj["createtime"].ToString();
                    item.StateDesc = Convert.ToString(obj[HttpKey_Status]);
                    cashDatas[i] = item;
                }

                CashRecordPopup popUp = PopupManager.instance.ShowPopup<CashRecordPopup>();
                popUp.SetPageData(cashDatas);

            });
    }

    public void RequestCashPacket() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("opType", "getRewardRedPacket");
        HttpUtils.Instance.POST(CashHttpUrl, data,
            delegate (HttpUtils.HttpDataResult handler) {
                // Zero or a negative value means no reward: nothing changes and no popup or event
                // is raised.
                int num = Convert.ToInt32(handler.Data[HttpKey_RewardRedPacket]);
                if (num > 0) {
                    // Adds to the local balance directly instead of re-fetching it from the
                    // server.
                    CashPacket += num;
                    CashCongratulationPopup popUp = PopupManager.instance.ShowPopup<CashCongratulationPopup>();
                    popUp.SetPointTx(num);

                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add(EventName.Value, num);
                    obj.Add(EventName.CurPacket, CashPacket);
                    EventManager.SendEvent(EventName.Evt_Open_Packet, obj);
                }
            });
    }

    private void Start() {
        // Keeps the lazily created instance alive when scenes change.
        DontDestroyOnLoad(transform.gameObject);
    }
}
