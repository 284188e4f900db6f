/*
 * Turns the purchase in PurchaseInfo.Current into a goods ID string and asks the server to create
 * an order. Each payment callback reports its own kind of success, and on success it hands the
 * order to PushOrderNo. PushOrderNo registers TickCheck with Tick, keyed by the order number, and
 * TickCheck sends an order query. ServerToClientOrder drops that registration when the server
 * answers with status 1 or -1. GetItemID and GetSMSItemID translate between Enum_SMS_B_Item and
 * goods ID strings in opposite directions, so the two tables must stay in step.
 * zhiLiaoBao_Itemtype is shared static state that TickCheck reads for Zhiliaobao orders.
 */
using UnityEngine;
using RENVIVIA;

public static class SMSBillingUtil
{
    /// <summary>
    /// The integer value of each member matters because the Package branch casts Params_[0]
    /// straight to this enum. For example, 10 selects Chaozhilibao and 28 selects YiYuanLiBao.
    /// Inserting or reordering members would shift those numbers, so new members belong at the end.
    /// </summary>
    public enum Enum_SMS_B_Item
    {
        None,
        Mofabang_1,   //魔法棒1个
        Kongqichui_5,   //空气锤5个
        Kongqichui_1,   //空气锤1个
        Hunheqiu_5,   //混合球5个
        Hunheqiu_1,   //混合球1个
        Caihongqiu_5,   //彩虹球5个
        Caihongqiu_1,   //彩虹球1个
        Aixin_5,   //5个爱心
        Aixin_1,    //1个爱心
        Chaozhilibao,   //超值礼包
        Shouchonglibao, //首充礼包
        Baoshi_300,  //28元
        Baoshi_180,   //18元
        Guankajihuo,    //关卡激活
        Zhiliaobao,     //治疗包
        Zhadankaiguan_5,    //5个炸弹打开
        Zhadankaiguan_1,    //1个炸弹打开
        Mofashoutao_5,    //5个魔法手套
        Mofashoutao_1,    //1个魔法手套
        Dafengchui_5,    //5个大风槌
        Dafengchui_1,    //1个大风槌
        Jiawubu_5,    //5个加五步
        Jiawubu_1,    //1个加五步
        Mofabang_5,    //5个魔法棒
        Baoshi_60,   //6元
        Baoshi_600,   //60元
        BAOSHI_1280, //128元
        YiYuanLiBao,   //1元礼包
    }

    /// <summary>
    /// Passed as the time argument every time PushOrderNo registers an order with Tick.
    /// </summary>
    private const float delay = 2f; //默认2秒

    #region game item id

    /// <summary>
    /// Maps an item to the goods ID string sent in order requests. GetSMSItemID inverts this table,
    /// so Baoshi_300 becomes "t3" here and "t3" becomes Baoshi_300 again there.
    /// </summary>
    public static string GetItemID(Enum_SMS_B_Item item)
    {
        Debug.Log("GetItemID"+item);
        switch (item)
        {
            case Enum_SMS_B_Item.Mofabang_1:
                return "014";
            case Enum_SMS_B_Item.Kongqichui_5:
                return "013";
            case Enum_SMS_B_Item.Kongqichui_1:
                return "012";
            case Enum_SMS_B_Item.Hunheqiu_5:
                return "011";
            case Enum_SMS_B_Item.Hunheqiu_1:
                return "010";
            case Enum_SMS_B_Item.Caihongqiu_5:
                return "009";
            case Enum_SMS_B_Item.Caihongqiu_1:
                return "008";
            case Enum_SMS_B_Item.Aixin_5:
                return "007";
            case Enum_SMS_B_Item.Aixin_1:
                return "006";
            case Enum_SMS_B_Item.Chaozhilibao:
                return "z1";
            case Enum_SMS_B_Item.Shouchonglibao:
                return "004";
            case Enum_SMS_B_Item.Guankajihuo:
                return "025";
            case Enum_SMS_B_Item.Zhiliaobao:
                return "024";
            case Enum_SMS_B_Item.Zhadankaiguan_5:
                return "023";
            case Enum_SMS_B_Item.Zhadankaiguan_1:
                return "022";
            case Enum_SMS_B_Item.Mofashoutao_5:
                return "021";
            case Enum_SMS_B_Item.Mofashoutao_1:
                return "020";
            case Enum_SMS_B_Item.Dafengchui_5:
                return "019";
            case Enum_SMS_B_Item.Dafengchui_1:
                return "018";
            case Enum_SMS_B_Item.Jiawubu_5:
                return "017";
            case Enum_SMS_B_Item.Jiawubu_1:
                return "016";
            case Enum_SMS_B_Item.Mofabang_5:
                return "015";
            case Enum_SMS_B_Item.Baoshi_60:
                return "t1";
            case Enum_SMS_B_Item.Baoshi_300:
                return "t3";
            case Enum_SMS_B_Item.Baoshi_180:
                return "t2";
            case Enum_SMS_B_Item.Baoshi_600:
                return "t4";
            case Enum_SMS_B_Item.BAOSHI_1280:
                return "t5";
            case Enum_SMS_B_Item.YiYuanLiBao:
                return "z2";
        }

        // None, and any member without a case, gives an empty string. ClientToServerGetOrderID
        // reads that as nothing to order.
        return string.Empty;
    }

    /// <summary>
    /// Picks an Enum_SMS_B_Item from the type and Params_ of PurchaseInfo.Current, then converts it
    /// through the overload above. Every path that leaves item as None ends in an empty string.
    /// </summary>
    public static string GetItemID()
    {
        PurchaseInfo info = PurchaseInfo.Current;
        Debug.Log("GetItemID info"+info.type);
        if (info.type == PurchaseType.None)
            return string.Empty;

        Enum_SMS_B_Item item = Enum_SMS_B_Item.None;

        switch (info.type)
        {
            case PurchaseType.Chapter:
                item = Enum_SMS_B_Item.Guankajihuo;
                break;
            case PurchaseType.ClearanceFailure:
                item = Enum_SMS_B_Item.Zhiliaobao;
                break;
            case PurchaseType.Diamond:
                {
                    // Params_[0] holds the gem count. Only 60, 180, 280, 600 and 1280 match a
                    // pack, and 280 selects Baoshi_300. A count of 500, for example, leaves item
                    // as None, so the result is empty.
                    uint baseNumb = (uint)info.Params_[0];
                    Logger.Log("GetItemID baseNumb" + baseNumb);
                    switch (baseNumb)
                    {
                        case 60:
                            item = Enum_SMS_B_Item.Baoshi_60;
                            break;
                        case 180:
                            item = Enum_SMS_B_Item.Baoshi_180;
                            break;
                        case 280:
                            item = Enum_SMS_B_Item.Baoshi_300;
                            break;
                        case 600:
                            item = Enum_SMS_B_Item.Baoshi_600;
                            break;
                        case 1280:
                            item = Enum_SMS_B_Item.BAOSHI_1280;
                            break;
                    }
                }
                break;
            case PurchaseType.Heart:
                {
                    int heartNumb = (int)info.Params_[0];
                    // Exactly 1 picks the single heart. Every other count, including 0 or 3, picks
                    // the five-heart item.
                    if (heartNumb == 1)
                    {
                        item = Enum_SMS_B_Item.Aixin_1;
                    }
                    else
                    {
                        item = Enum_SMS_B_Item.Aixin_5;
                    }
                    break;
                }
            case PurchaseType.Item:
                {
                    // For item purchases the reward type is at Params_[6] and the count at
                    // Params_[7]. GetItemBuyNum reads the same two indices.
                    CommonRewardType ctype = (CommonRewardType)info.Params_[6];
                    int iNumber = (int)info.Params_[7];

                    // Every listed reward type follows one rule: a count of 1 picks the single
                    // item and any other count picks the five-pack. A reward type not listed here
                    // leaves item as None.
                    switch (ctype)
                    {
                        //魔法棒
                        case CommonRewardType.CRT_MAGICSTICK:

                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Mofabang_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Mofabang_5;
                            }
                            break;
                        //空气锤
                        case CommonRewardType.CRT_HAMMER:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Kongqichui_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Kongqichui_5;
                            }
                            break;
                        //混合球
                        case CommonRewardType.CRT_MIX_BALL:

                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Hunheqiu_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Hunheqiu_5;
                            }
                            break;
                        //彩虹球
                        case CommonRewardType.CRT_RAINBOW_BALL:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Caihongqiu_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Caihongqiu_5;
                            }
                            break;
                        //炸弹开关
                        case CommonRewardType.CRT_BOMB_TRIGGER:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Zhadankaiguan_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Zhadankaiguan_5;
                            }
                            break;
                        //魔法手套
                        case CommonRewardType.CRT_MAGIC_HAND:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Mofashoutao_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Mofashoutao_5;
                            }
                            break;
                        //大风槌
                        case CommonRewardType.CRT_REFRESH:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Dafengchui_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Dafengchui_5;
                            }
                            break;
                        //加五步
                        case CommonRewardType.CRT_ADDMOVE_FIVE:
                            if (iNumber == 1)
                            {
                                item = Enum_SMS_B_Item.Jiawubu_1;
                            }
                            else
                            {
                                item = Enum_SMS_B_Item.Jiawubu_5;
                            }
                            break;
                    }
                    break;
                }
            case PurchaseType.Package:
                // Package purchases carry the enum's integer itself. A number that matches no
                // member falls through the overload's switch and returns an empty string.
                item = (Enum_SMS_B_Item)info.Params_[0];
                break;
        }


        return GetItemID(item);
    }

    /// <summary>
    /// Gives, as text, the quantity for the same PurchaseInfo.Current that GetItemID reads. It
    /// returns "0" when the type is None, DiamondCost for gem purchases, and "5" for item
    /// five-packs. Otherwise it returns "1".
    /// </summary>
    public static string GetItemBuyNum()
    {
        PurchaseInfo info = PurchaseInfo.Current;
        Logger.Log("GetItemID info" + info.type);
        if (info.type == PurchaseType.None)
            return "0";

        // Types with no case below, and item reward types not listed, keep this default of 1.
        string num = "1";

        switch (info.type)
        {
            case PurchaseType.Chapter:
                num = "1";
                break;
            case PurchaseType.ClearanceFailure:
                num = "1";
                break;
            case PurchaseType.Diamond:
                {
                    // GetItemID picks the gem pack from Params_[0], but the quantity here comes
                    // from DiamondCost instead.
                    num = info.DiamondCost.ToString();
                   
                }
                break;
            case PurchaseType.Heart:
                {
                    // Both branches yield "1", so hearts report 1 whatever Params_[0] holds.
                    int heartNumb = (int)info.Params_[0];
                    if (heartNumb == 1)
                    {
                        num = "1";
                    }
                    else
                    {
                        num = "1";
                    }
                    break;
                }
            case PurchaseType.Item:
                {
                    // Uses the same indices and the same count == 1 test as GetItemID. For
                    // example, CRT_HAMMER with Params_[7] of 5 becomes Kongqichui_5 there and "5"
                    // here.
                    CommonRewardType ctype = (CommonRewardType)info.Params_[6];
                    int iNumber = (int)info.Params_[7];

                    switch (ctype)
                    {
                        //魔法棒
                        case CommonRewardType.CRT_MAGICSTICK:

                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //空气锤
                        case CommonRewardType.CRT_HAMMER:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //混合球
                        case CommonRewardType.CRT_MIX_BALL:

                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //彩虹球
                        case CommonRewardType.CRT_RAINBOW_BALL:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //炸弹开关
                        case CommonRewardType.CRT_BOMB_TRIGGER:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //魔法手套
                        case CommonRewardType.CRT_MAGIC_HAND:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //大风槌
                        case CommonRewardType.CRT_REFRESH:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                        //加五步
                        case CommonRewardType.CRT_ADDMOVE_FIVE:
                            if (iNumber == 1)
                            {
                                num = "1";
                            }
                            else
                            {
                                num = "5";
                            }
                            break;
                    }
                    break;
                }
            case PurchaseType.Package:
                // Every package reports "1", whichever member Params_[0] names.
                Enum_SMS_B_Item gameItem = (Enum_SMS_B_Item)info.Params_[0];
                if (gameItem == Enum_SMS_B_Item.Shouchonglibao)
                {
                    num = "1";
                }
                else if (gameItem == Enum_SMS_B_Item.YiYuanLiBao)
                {
                    num = "1";
                }
                else
                {
                    num = "1";
                }
                break;
        }
       


        return num;
    }

    /// <summary>
    /// Turns a goods ID string back into an item so that TickCheck and ServerToClientOrder can tell
    /// what was bought. Comparison is exact and case-sensitive, so "T3" or a null string is not
    /// matched.
    /// </summary>
    public static Enum_SMS_B_Item GetSMSItemID(string itemId)
    {
        Enum_SMS_B_Item gameItem = Enum_SMS_B_Item.None;
        if (itemId == "014")
        {
            return Enum_SMS_B_Item.Mofabang_1;
        }
        else if (itemId == "013")
        {
            return Enum_SMS_B_Item.Kongqichui_5;
        }
        else if (itemId == "012")
        {
            return Enum_SMS_B_Item.Kongqichui_1;
        }
        else if (itemId == "011")
        {
            return Enum_SMS_B_Item.Hunheqiu_5;
        }
        else if (itemId == "010")
        {
            return Enum_SMS_B_Item.Hunheqiu_1;
        }
        else if (itemId == "009")
        {
            return Enum_SMS_B_Item.Caihongqiu_5;
        }
        else if (itemId == "008")
        {
            return Enum_SMS_B_Item.Caihongqiu_1;
        }
        else if (itemId == "007")
        {
            return Enum_SMS_B_Item.Aixin_5;
        }
        else if (itemId == "006")
        {
            return Enum_SMS_B_Item.Aixin_1;
        }
      
        else if (itemId == "004")
        {
            return Enum_SMS_B_Item.Shouchonglibao;
        }
        else if (itemId == "025")
        {
            return Enum_SMS_B_Item.Guankajihuo;
        }
        else if (itemId == "024")
        {
            return Enum_SMS_B_Item.Zhiliaobao;
        }
        else if (itemId == "023")
        {
            return Enum_SMS_B_Item.Zhadankaiguan_5;
        }
        else if (itemId == "022")
        {
            return Enum_SMS_B_Item.Zhadankaiguan_1;
        }
        else if (itemId == "021")
        {
            return Enum_SMS_B_Item.Mofashoutao_5;
        }
        else if (itemId == "020")
        {
            return Enum_SMS_B_Item.Mofashoutao_1;
        }
        else if (itemId == "019")
        {
            return Enum_SMS_B_Item.Dafengchui_5;
        }
        else if (itemId == "018")
        {
            return Enum_SMS_B_Item.Dafengchui_1;
        }
        else if (itemId == "017")
        {
            return Enum_SMS_B_Item.Jiawubu_5;
        }
        else if (itemId == "016")
        {
            return Enum_SMS_B_Item.Jiawubu_1;
        }
        else if (itemId == "015")
        {
            return Enum_SMS_B_Item.Mofabang_5;
        }
        else if (itemId == "t1")
        {
            return Enum_SMS_B_Item.Baoshi_60;
        }
        else if (itemId == "t2")
        {
            return Enum_SMS_B_Item.Baoshi_180;
        }
        else if (itemId == "t3")
        {
            return Enum_SMS_B_Item.Baoshi_300;
        }
        else if (itemId == "t4")
        {
            return Enum_SMS_B_Item.Baoshi_600;
        }
        else if (itemId == "t5")
        {
            return Enum_SMS_B_Item.BAOSHI_1280;
        }
        else if (itemId =="z1")
    {
            return Enum_SMS_B_Item.Chaozhilibao;
        }

        // Any string not listed above returns None.
        return gameItem;
    }

    /// <summary>
    /// Returns the amount charged for each item. The gem packs agree with the amounts in the enum
    /// comments, so Baoshi_300 gives 28. A five-pack costs less than five singles: Jiawubu_1 is 3
    /// but Jiawubu_5 is 12.
    /// </summary>
    public static int GetMoney(Enum_SMS_B_Item item)
    {
        switch (item)
        {
            case Enum_SMS_B_Item.Mofabang_1:
                return 3;
            case Enum_SMS_B_Item.Mofabang_5:
                return 12;
            case Enum_SMS_B_Item.Kongqichui_1:
                return 2;
            case Enum_SMS_B_Item.Kongqichui_5:
                return 9;
            case Enum_SMS_B_Item.Hunheqiu_1:
                return 2;
            case Enum_SMS_B_Item.Hunheqiu_5:
                return 9;
            case Enum_SMS_B_Item.Caihongqiu_1:
                return 2;
            case Enum_SMS_B_Item.Caihongqiu_5:
                return 9;
            case Enum_SMS_B_Item.Aixin_1:
                return 1;
            case Enum_SMS_B_Item.Aixin_5:
                return 12;
            case Enum_SMS_B_Item.Chaozhilibao:
                return 28;
            case Enum_SMS_B_Item.Shouchonglibao:
                return 6;
            case Enum_SMS_B_Item.Baoshi_60:
                return 6;
            case Enum_SMS_B_Item.Baoshi_180:
                return 18;
            case Enum_SMS_B_Item.Baoshi_300:
                return 28;
            case Enum_SMS_B_Item.Baoshi_600:
                return 60;
            case Enum_SMS_B_Item.BAOSHI_1280:
                return 128;
            case Enum_SMS_B_Item.Guankajihuo:
                return 1;
            case Enum_SMS_B_Item.Zhiliaobao:
                return 3;
            case Enum_SMS_B_Item.Zhadankaiguan_1:
                return 5;
            case Enum_SMS_B_Item.Zhadankaiguan_5:
                return 22;
            case Enum_SMS_B_Item.Mofashoutao_1:
                return 3;
            case Enum_SMS_B_Item.Mofashoutao_5:
                return 12;
            case Enum_SMS_B_Item.Dafengchui_1:
                return 2;
            case Enum_SMS_B_Item.Dafengchui_5:
                return 9;
            case Enum_SMS_B_Item.Jiawubu_1:
                return 3;
            case Enum_SMS_B_Item.Jiawubu_5:
                return 12;
            case Enum_SMS_B_Item.YiYuanLiBao:
                return 1;

        }
        // None, and any member without a case, returns -1. A caller can therefore tell a missing
        // price from a real one.
        return -1;
    }

    /// <summary>
    /// Static value that TickCheck copies into the order query, but only when the goods ID maps to
    /// Zhiliaobao. Nothing in this class resets it, so it keeps whatever value was last assigned.
    /// It must be set before that order's check fires.
    /// </summary>
    public static CommonRewardType zhiLiaoBao_Itemtype = CommonRewardType.NONE;

    #endregion

    #region Pay logic

    /// <summary>
    /// Starts a purchase by sending REQ_Create_Order_V236 to the "rest/" path. The request carries
    /// the current user number, the goods ID from GetItemID() and itemCount as the goods count,
    /// which defaults to 1.
    /// </summary>
    public static void ClientToServerGetOrderID(int itemCount = 1)
    {
        string itemId = GetItemID();

        Logger.Log("__________REQ_Create_Order " + itemId + " itemCount = " + itemCount);

        // An empty ID means PurchaseInfo.Current names nothing purchasable, so no request is sent.
        if (string.IsNullOrEmpty(itemId))
            return;

        // When this offline check returns true, the request is skipped.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        // Reset to null at the start of every order request that gets past both checks.
        fixedGoodsId = null;
        Logger.Log("__________REQ_Create_Order " + itemId + " itemCount = " + itemCount);
        var msg = new REQ_Create_Order_V236();
        msg.userNo = LPCommon.instance.user._number;
        msg.goodsID = itemId;
        msg.goodsCount = itemCount;
        NetworkController.instance.HttpAsyncCall(msg, true, false, -1,"rest/");
    }

    public static bool IsTestPay() {
        bool ret = false;
        return ret;
    }

    public static string fixedGoodsId { get; set; }

    public static void ServerToClientSendOrderID(RES_Create_Order_V236 msg)
    {
       

     
    }

    private static void APPStore_Handler(int resultCode, string result, long order, string goodsID)
    {
        

        
    }

    /// <summary>
    /// Only error_code 11 counts as success here. Every other code is dropped without a dialog.
    /// </summary>
    public static void PayTelbeRoAOSHandler(int error_code, string error_msg, long order, string goodsID)
    {
        if (error_code == 11)
            PushOrderNo(order, goodsID);
    }

    /// <summary>
    /// Success is resultCode 1. Any other code shows the lb_00036 failure text with the result
    /// string appended after a space.
    /// </summary>
    private static void CMCC_Handler(int resultCode, string billingIndex, string result, long order, string goodsID)
    {
        Logger.Log("cmcc ============ " + resultCode);   
        if (resultCode == 1)
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), " " + result), null);
        }
    }

    /// <summary>
    /// Success is the exact string "0". Otherwise the paycode itself fills the lb_00036 failure
    /// text.
    /// </summary>
    private static void TELECOM_Handler(string paycode, long order, string goodsID)
    {
        if (paycode == "0")
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), paycode), null);
        }
    }

    /// <summary>
    /// Only flag decides the outcome, and 1 means success. On failure the error string fills the
    /// failure text.
    /// </summary>
    private static void UNICOM_Handler(string paycode, int flag, int flag2, string error, long order, string goodsID)
    {
        Logger.Log("flagunicom ============ " + flag);
       
        if (flag == 1)
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), error), null);
        }
    }

    /// <summary>
    /// "success" pushes the order and "unSupport" shows the pay_sim_type_unknown hint. Any other
    /// result, including null, shows the generic failure text.
    /// </summary>
    private static void MobilePay_Handler(string result, int code, long order, string goodsID)
    {
        switch (result)
        {
            case "success":
                PushOrderNo(order, goodsID);
                break;
            case "unSupport":
                LPCommonDialog.ShowOkay(Localization.Get("pay_sim_type_unknown"));
                break;
            default:
                LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), string.Empty));
                break;
        }
    }

    /// <summary>
    /// Code 0 is success. Any other code shows the failure text with nothing filled in.
    /// </summary>
    public static void PayHandler(int code, string message, long order, string goodsID)
    {
        Debug.Log("UC pay result: " + code + "|" + message);
        if (code == 0)
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), string.Empty));
        }
    }

    //360 ok
    public static void PayHandler360(int error_code, string error_msg, long order, string goodsID)
    {
        // error_code 0 pushes the order. Other codes are dropped without any dialog.
        if (error_code == 0)
        {
            PushOrderNo(order, goodsID);
        }
    }

    /// <summary>
    /// 支付回调
    /// 0为支付成功
    /// </summary>
    public static void PayHandlerMI(string code, long order, string goodsID)
    {
        Logger.Log("PayHandlerMI = " + code);
        // The code is compared as a string, so only "0" counts. "00" or null shows the failure
        // text.
        if (code == "0")
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), string.Empty), null);
        }
    }
    /// <summary>
    /// 百度支付回调方法
    /// 0为支付成功
    /// </summary>
    public static void PayHandlerBD(int ret, int code, long order ,string goodsID)
    {
        Logger.Log("PayHandlerMI = " + code);
        // ret alone decides success, and code is only shown to the player. For example, code 5
        // appears as "(5)" in the failure text.
        if (ret == 0)
        {
            PushOrderNo(order, goodsID);
        }
        else
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00036"), "(" + code + ")"));
        }
    }

   

    // 支付失败！
    private static void PayFailed()
    {

    }

    /// <summary>
    /// 测试支付
    /// </summary>
    public static void TestPaymentHander(long order, string goodsID)
    {
        
        Logger.Log("TestPaymentHander order = " + order + ", goodsID = " + goodsID + "    ");
        // Goes straight to order checking with no result check.
        PushOrderNo(order, goodsID);
    }

    #region Push order to tick for checking

    /// <summary>
    /// Every success path ends here. The order number becomes the Tick registration's ID and
    /// goodsID its first parameter. TickCheck reads them back from info.id and info.params_[0], and
    /// RemoveOrder unregisters by the same ID, so the positions must stay matched.
    /// </summary>
    public static void PushOrderNo(long order, string goodsID)
    {
        Tick.instance.Reg(TickCheck, delay, order, true, goodsID);
    }

    /// <summary>
    /// Builds REQ_Query_Order from the tick data and sends it to the "rest/" path.
    /// </summary>
    private static void TickCheck(TickTask info)
    {
        REQ_Query_Order rqo = new REQ_Query_Order();
        rqo.userNo = LPCommon.instance.user._number;
        rqo.orderNo = (long)info.id;
        string ss = (string)info.params_[0];
        // Only Zhiliaobao orders send zhiLiaoBao_Itemtype, and all others send NONE. The goods ID
        // must be a string GetSMSItemID recognizes; otherwise it maps to None and gets NONE.
        Enum_SMS_B_Item item = GetSMSItemID(ss);
        if(item == Enum_SMS_B_Item.Zhiliaobao)
        {
            rqo.itemType = zhiLiaoBao_Itemtype;
        }
        else
        {
            rqo.itemType =  CommonRewardType.NONE;
        }
        NetworkController.instance.HttpAsyncCall(rqo, true, false, -1, "rest/");
    }

    /// <summary>
    /// Handles the order query answer. Status 1 means settled and -1 means the order should not be
    /// checked further, and both remove the Tick registration. Any other status returns and leaves
    /// the registration in place.
    /// </summary>
    public static void ServerToClientOrder(RES_Query_Order msg)
    {
        Logger.Log("-ServerToClientOrder------1--:");
        if (msg.status != 1)
        {
            if (msg.status == -1)
            {
                RemoveOrder(msg.orderNo);
            }
            return;
        }

        Logger.Log("-ServerToClientOrder------2--:"+ msg.orderNo);

        Logger.Log("-ServerToClientOrder------3--:" );
        // Removed before errCode is checked, so a settled order is unregistered on both the error
        // and the success path.
        RemoveOrder(msg.orderNo);

        if (msg.errCode != 0)
        {
            // The server's errCode is shown to the player through the lb_00033 text.
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_00033"), msg.errCode));
            return;
        }

        Logger.Log("-ServerToClientOrder------3--:" );
        Enum_SMS_B_Item item = SMSBillingUtil.GetSMSItemID(msg.goodsID);

        Logger.Log("-ServerToClientOrder------3--:" );
        if(item == Enum_SMS_B_Item.Baoshi_60)
        {
            Logger.Log("-ServerToClientOrder----Enum_SMS_B_Item.Baoshi_60--3--:");
        }
        // Only the five gem packs get a confirmation here. When it is dismissed, the
        // first-recharge self-pop flag is cleared and first-recharge info is requested again.
        // Other goods finish in this method with no UI.
        if (item == Enum_SMS_B_Item.Baoshi_60 || item == Enum_SMS_B_Item.Baoshi_180 || item == Enum_SMS_B_Item.Baoshi_300 ||
            item == Enum_SMS_B_Item.Baoshi_600 || item == Enum_SMS_B_Item.BAOSHI_1280)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_recharge"), ()=> {

                LPCommon._isFirstRechargeSelfPop = false;

                LPPopupController.instance.RequestFirstChangeInfo();

            });
        }
    }

    /// <summary>
    /// Uses the order number that PushOrderNo registered as the tick ID.
    /// </summary>
    private static void RemoveOrder(long orderID)
    {
        Tick.instance.UnRegByID(orderID);
    }

    /// <summary>
    /// Only heart items and gem packs request an asset sync, with Aixin_5 through BAOSHI_1280
    /// sharing one body by falling through. Every other member does nothing, and so does None from
    /// an unknown goods ID.
    /// </summary>
    private static void RefreshOrder(string goodsID)
    {
        Enum_SMS_B_Item item = GetSMSItemID(goodsID);
        switch (item)
        {
            case Enum_SMS_B_Item.Mofabang_1:
                break;
            case Enum_SMS_B_Item.Kongqichui_5:
                break;
            case Enum_SMS_B_Item.Kongqichui_1:
                break;
            case Enum_SMS_B_Item.Hunheqiu_5:
                break;
            case Enum_SMS_B_Item.Hunheqiu_1:
                break;
            case Enum_SMS_B_Item.Caihongqiu_5:
                break;
            case Enum_SMS_B_Item.Caihongqiu_1:
                break;
            case Enum_SMS_B_Item.Aixin_5:
            case Enum_SMS_B_Item.Aixin_1:
            case Enum_SMS_B_Item.Baoshi_300:
            case Enum_SMS_B_Item.Baoshi_180:
            case Enum_SMS_B_Item.Baoshi_60:
            case Enum_SMS_B_Item.Baoshi_600:
            case Enum_SMS_B_Item.BAOSHI_1280:
                LPCommon.instance.RequestAssetSync();
                break;
            case Enum_SMS_B_Item.Chaozhilibao:
                break;
            case Enum_SMS_B_Item.Shouchonglibao:
                break;
            case Enum_SMS_B_Item.Guankajihuo:
                break;
            case Enum_SMS_B_Item.Zhiliaobao:
                break;
            case Enum_SMS_B_Item.Zhadankaiguan_5:
                break;
            case Enum_SMS_B_Item.Zhadankaiguan_1:
                break;
            case Enum_SMS_B_Item.Mofashoutao_5:
                break;
            case Enum_SMS_B_Item.Mofashoutao_1:
                break;
            case Enum_SMS_B_Item.Dafengchui_5:
                break;
            case Enum_SMS_B_Item.Dafengchui_1:
                break;
            case Enum_SMS_B_Item.Jiawubu_5:
                break;
            case Enum_SMS_B_Item.Jiawubu_1:
                break;
            case Enum_SMS_B_Item.Mofabang_5:
                break;
        }
    }
    #endregion

    #endregion

}
