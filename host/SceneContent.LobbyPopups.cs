using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The lobby's popups: the lobby buttons that open them and the popups' own buttons,
/// lists and arrays, as the scenes and the popup prefabs hold them.
/// </summary>
public static partial class SceneContent
{
    /// <summary>
    /// The lobby's buttons that call a script elsewhere in the scene: scene, the button's path
    /// (made where the scene holds none), the script (the scene's one object of it), its method.
    /// </summary>
    static readonly (string scene, string button, Type script, string method)[] LobbyButtons =
    {
        // the left-bottom panel's setting button: LobbyUIControl.OnSettingButtonClicked has no caller in code
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/LeftBottom_Panel/_settingBtn", typeof(LobbyUIControl), "OnSettingButtonClicked"),
        // its bag button: LobbyUIControl.OnInventoryButtonClicked
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/LeftBottom_Panel/_bagBtn", typeof(LobbyUIControl), "OnInventoryButtonClicked"),
        // the bottom panel's buttons (TutorialControl finds the mail button at Bottom_Panel/hPanel/h/Message_Btn): mail, daily task, friends, ranking, achievements
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Message_Btn", typeof(LobbyUIControl), "OnMessageButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Mission_Btn", typeof(LobbyUIControl), "OnMissionButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Friend_Btn", typeof(LobbyUIControl), "OnFriendButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Rank_Btn", typeof(LobbyUIControl), "OnRankingButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Achievement_Btn", typeof(LobbyUIControl), "OnAchievementButtonClick"),
        // the top panel's counters (TutorialControl finds the heart shop's at Top_Panel/Heart): heart shop, ruby (AddRubyPopup), the friend-coin treasure box, notices, cash-out
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Heart", typeof(LobbyUIControl), "OnHeartShopButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Ruby", typeof(LobbyUIControl), "OnRubyShopButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Coin", typeof(LobbyUIControl), "OnFriendPointButtonClicked"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Notice", typeof(LPPopupController), "RequestNoticeInfo"),
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Cash", typeof(LobbyUIControl), "OnCashButtonClicked"),
        // the left-bottom panel's sign-in button
        ("Common", "UI_Popup/Camera_UI/UIControl/Anchor/LeftBottom_Panel/_signBtn", typeof(LobbyUIControl), "OnSignButtonClicked"),
        // the lobby map's event buttons (NewLobbyControl's On...Click have no caller in code): activity, turntable, everyday level, first charge, VIP
        ("NewLobby", "UI_HLobby/UIControl/Anchor/Activity_Btn", typeof(NewLobbyControl), "OnActivityClick"),
        ("NewLobby", "UI_HLobby/UIControl/turntableBtn", typeof(NewLobbyControl), "OnTurntableActivityClick"),
        ("NewLobby", "UI_HLobby/UIControl/_everyDayBtn", typeof(NewLobbyControl), "OnEveryDayLevelClick"),
        ("NewLobby", "UI_HLobby/UIControl/Anchor/FirstCharge_Btn", typeof(NewLobbyControl), "OnFirstChargeClick"),
        ("NewLobby", "UI_HLobby/UIControl/Anchor/Vip_Btn", typeof(NewLobbyControl), "OnVipGiftBtnClick"),
    };

    /// <summary>
    /// The popups' lists (UIDraggablePanel2, LPPageView) and the item script their TemplatePrefab carries (the
    /// list's callback casts each item to it): prefab, popup script, the list's field, the item script.
    /// </summary>
    static readonly (string prefab, Type script, string list, Type item)[] PopupLists =
    {
        // InventoryPopup.InitScrollView: a page of the bag
        ("Prefabs/Popup/InventoryPopup", typeof(InventoryPopup), "_scrollview", typeof(InventoryListGridItem)),
        // DayTaskPop.SetInfoView: a daily task
        ("Prefabs/Popup/DayTaskPop", typeof(DayTaskPop), "_dragPanel", typeof(DayTaskListItem)),
        // AchievementPopup.SetInfoView: an achievement
        ("Prefabs/Popup/AchievementPopup", typeof(AchievementPopup), "_dragPanel", typeof(AchievementListItem)),
        // MessagePopup.SetFriendInfo / SetMailInfo / SetGiftInfo: a mail
        ("Prefabs/Popup/MessagePopup", typeof(MessagePopup), "_dragPanel", typeof(MessageListItem)),
        // ActivityPopup.SetInfo: a page an activity (the LPPageView scrollView), a tip a page (_pageviewList)
        ("Prefabs/Popup/ActivityPopup", typeof(ActivityPopup), "scrollView", typeof(ActivityItem)),
        ("Prefabs/Popup/ActivityPopup", typeof(ActivityPopup), "_pageviewList", typeof(PageViewTips)),
    };

    /// <summary>
    /// Labels whose parent the code shows and hides: the badge or background they sit on, not the popup.
    /// Prefab, popup script, the label's field, the path of its parent under the popup (made as a placeholder).
    /// </summary>
    static readonly (string prefab, Type script, string field, string parent)[] PopupNested =
    {
        // MessagePopup.UpdateCount: each tab's count badge, in the _countAnchor that it shows first
        ("Prefabs/Popup/MessagePopup", typeof(MessagePopup), "_friendCount", "_countAnchor/friendCountBg"),
        ("Prefabs/Popup/MessagePopup", typeof(MessagePopup), "_messageCount", "_countAnchor/messageCountBg"),
        ("Prefabs/Popup/MessagePopup", typeof(MessagePopup), "_giftCount", "_countAnchor/giftCountBg"),
        // VipPopup.SetInfo: the month card's remaining time background
        ("Prefabs/Popup/VipPopup", typeof(VipPopup), "residueTimeLabel", "residueTimeBg"),
        // PartnerPopup.UpdateCount: the friend requests' count badge
        ("Prefabs/Popup/PartnerPopup", typeof(PartnerPopup), "_messageCount", "Popup/requestCountBg"),
    };

    /// <summary>Scene objects carrying a project script that the jobs reach: scene, path, script, the method its click calls.</summary>
    static readonly (string scene, string path, Type script, string method)[] LobbyObjects =
    {
        // the lobby's invite entry (InviteEnter.onClick asks the server for the invitation)
        ("NewLobby", "UI_HLobby/UIControl/Anchor/InviteEnter", typeof(InviteEnter), "onClick"),
    };

    /// <summary>References to objects elsewhere in the scene: scene, script, field, path of the object it refers to.</summary>
    static readonly (string scene, Type script, string field, string path)[] LobbyReferences =
    {
        // LobbyUIControl._anchor: NoticePopup.ShowPopup puts itself under it, beside the other popups
        ("Common", typeof(LobbyUIControl), "_anchor", "UI_Popup/Camera_UI/UIControl/Anchor"),
    };

    /// <summary>The popups' button wiring: prefab, its script, the button's path in the prefab (a field's object is its name), the method.</summary>
    static readonly (string prefab, Type script, string button, string method)[] PopupButtons =
    {
        // SettingPopup: music, effects and heart-alert switches (each shows its On or Off button), colour blindness, language, close
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_BGMOn", "OnBGMOnButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_BGMOff", "OnBGMOffButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_EFFOn", "OnEFFOnButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_EFFOff", "OnEFFOffButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_HeartAlertOn", "OnHeartAlertOnButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_HeartAlertOff", "OnHeartAlertOffButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_settingMain/colorblind_button", "OnColorBlindnessButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_settingMain/language_button", "OnLanguageButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/close_button", "OnSettingCloseButtonClicked"),
        // SettingPopup's language page: a button a language (OnLang...ButtonClicked, private, named only by the scene)
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/language/japanese_button", "OnLangJapaneseButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/language/english_button", "OnLangEnglishButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/language/chinese_button", "OnLangTaiwanButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/language/thai_button", "OnLangThailandButtonClicked"),
        ("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "Popup/language/korean_button", "OnLangKoreanButtonClicked"),
        // LanguageChangePopup: ok (SettingPopup's language is kept) and close
        ("Prefabs/Popup/LanguageChangePopup", typeof(LanguageChangePopup), "Popup/ok_button", "OnOkay"),
        ("Prefabs/Popup/LanguageChangePopup", typeof(LanguageChangePopup), "Popup/close_button", "OnClose"),
        // InventoryPopup: the tip's use button (OnUseBtnClick uses the item shown), close
        ("Prefabs/Popup/InventoryPopup", typeof(InventoryPopup), "_tipsUsebtn", "OnUseBtnClick"),
        ("Prefabs/Popup/InventoryPopup", typeof(InventoryPopup), "Popup/close_button", "OnClose"),
        // DayTaskPop: the week tab (OnClickWeekButton)
        ("Prefabs/Popup/DayTaskPop", typeof(DayTaskPop), "_weekButton1", "OnClickWeekButton"),
        // NoticePopup: close (the next notice, then the daily event)
        ("Prefabs/Popup/NoticePopup", typeof(NoticePopup), "Popup/close_button", "OnClosePopupButtonClicked"),
        // AddRubyPopup: the video button (ADManager.PlayReward gives 50 rubies when an ad was watched)
        ("Prefabs/Popup/AddRubyPopup", typeof(AddRubyPopup), "btnVideo", "showVideo"),
        // CashBagPopup: the cash-out button
        ("Prefabs/Popup/CashBagPopup", typeof(CashBagPopup), "Popup/cash_button", "OnEventCashButtonClicked"),
        // ColorBlindnessPopup.OnOkay keeps the selected toggle
        ("Prefabs/Popup/ColorBlindnessPopup", typeof(ColorBlindnessPopup), "Popup/ok_button", "OnOkay"),
        // PurchaseItemPopup: the single item's buy button (OnPurchaseItemClicked buys it with rubies through PurchaseManager)
        ("Prefabs/Popup/PurchaseItemPopup", typeof(PurchaseItemPopup), "_buttonSingle", "OnPurchaseItemClicked"),
    };

    static partial void RegisterLobbyPopups()
    {
        // SettingPopup.SelectLanguage: a button sprite and a selection mark for each LPLanguage, indexed by the language
        SetArray("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_languageButtons", 5);
        // The five entries match the five language buttons that PopupButtons wires below.
        SetArray("Prefabs/Popup/SettingPopup", typeof(SettingPopup), "_languageSelRound", 5);
        // DayTaskPop.Awake: the activity bar's four score marks (25, 50, 75, 100) and their arrows
        SetArray("Prefabs/Popup/DayTaskPop", typeof(DayTaskPop), "_scoreLabels", 4);
        // Four entries, one for each score mark, in the same order as _scoreLabels.
        SetArray("Prefabs/Popup/DayTaskPop", typeof(DayTaskPop), "_scoreArrows", 4);
        foreach (var (prefab, script, button, method) in PopupButtons)
        {
            // Resources.Load hands back the prefab itself, and changes to it reach only the popups
            // made from it afterwards. A wrong prefab path gives null here.
            GameObject root = Resources.Load<GameObject>(prefab);
            Wire(root.GetComponent(script) as MonoBehaviour, root.transform.Find(button).gameObject, method);
        }
        foreach (var (prefab, script, list, item) in PopupLists)
        {
            // The list field holds a UIDraggablePanel2 or an LPPageView, and both keep a
            // TemplatePrefab field. Reading it by name works for either type without a shared
            // base.
            object panel = FieldValue(Resources.Load<GameObject>(prefab).GetComponent(script), list);
            ((GameObject)FieldValue(panel, "TemplatePrefab")).AddComponent(item);
        }
        foreach (var (prefab, script, field, parent) in PopupNested) Nest(Resources.Load<GameObject>(prefab).GetComponent(script), field, parent);
        // InventoryPopup's page: InventoryListGridItem.SetInfo fills its 16 cells (ItemDataManage's PAGECOUNT), each cell clicking OnItemClick
        GameObject page = ((UIDraggablePanel2)FieldValue(Resources.Load<GameObject>("Prefabs/Popup/InventoryPopup").GetComponent<InventoryPopup>(), "_scrollview")).TemplatePrefab;
        // There are 16 cells, numbered _inventoryItemList[0] to [15], and each cell's click calls
        // its own OnItemClick.
        SetList<InventoryListItem>(page.GetComponent<InventoryListGridItem>(), "_inventoryItemList", 16, cell => Wire(cell, cell.gameObject, "OnItemClick"));
        // RubySalePopup.SetInfo: a ruby pack a RubyListItem made from _rubyListItem, whose click buys it with money
        // (RubyListItem.RubyItemButtonClickedSound, private, named only by the prefab)
        GameObject rubyPack = (GameObject)FieldValue(Resources.Load<GameObject>("Prefabs/Popup/RubySalePopup").GetComponent<RubySalePopup>(), "_rubyListItem");
        // The click is wired on the prefab that _rubyListItem holds, so every RubyListItem made
        // from it has the click.
        Wire(rubyPack.GetComponent<RubyListItem>(), rubyPack, "RubyItemButtonClickedSound");
        // ColorBlindnessPopup: the group-1 toggles "...For<type>" (ColorBlindnessFilter's types), each calling OnSelectToggle
        GameObject colorBlindness = Resources.Load<GameObject>("Prefabs/Popup/ColorBlindnessPopup");
        // Each name must match a child "Popup/ToggleFor<type>" of the popup, or Find returns null
        // and the loop throws.
        foreach (string type in new[] { "Normal", "Red", "Green", "Blue" })
        {
            UIToggle toggle = colorBlindness.transform.Find("Popup/ToggleFor" + type).gameObject.AddComponent<UIToggle>();
            // UIToggles that share a group are exclusive, so turning one on turns the other three
            // off.
            toggle.group = 1;
            // All four toggles call the same ColorBlindnessPopup component on the prefab root.
            toggle.onChange.Add(new EventDelegate(colorBlindness.GetComponent<ColorBlindnessPopup>(), "OnSelectToggle"));
        }
    }

    static object FieldValue(object owner, string field)
    {
        // A misspelt or absent field gives null from GetField, so GetValue throws
        // NullReferenceException. Type.GetField doesn't return private fields declared on a base
        // class.
        return owner.GetType().GetField(field, Fields).GetValue(owner);
    }

    /// <summary>Gives the script a list of count components of its element type on the objects "field[0]" ... under it.</summary>
    static void SetList<T>(MonoBehaviour owner, string field, int count, Action<T> each) where T : MonoBehaviour
    {
        var list = new System.Collections.Generic.List<T>();
        for (int i = 0; i < count; i++)
        {
            // Element i is the child literally named field + "[i]" directly under the owner; for
            // example, "_inventoryItemList[3]" is the fourth cell. Only '/' splits a Find path, so
            // the brackets are part of the name.
            T element = owner.transform.Find(field + "[" + i + "]").gameObject.AddComponent<T>();
            // The callback gets each element after its component is added and before the list is
            // assigned.
            each(element);
            list.Add(element);
        }
        // The field is replaced only once every element exists, so a missing child throws before
        // the script's list is touched. The field must accept a List<T>, or SetValue throws
        // ArgumentException.
        owner.GetType().GetField(field, Fields).SetValue(owner, list);
    }

    static partial void LobbyPopupsLoaded(Scene scene)
    {
        // Only the rows for the scene just loaded run, so each scene's paths are looked up only
        // while that scene is present.
        foreach (var (sceneName, script, field, path) in LobbyReferences.Where(r => r.scene == scene.name))
        {
            // FindObjectOfType skips inactive objects and searches every loaded scene. If it finds
            // nothing, the instance SetValue below throws.
            Component target = (Component)UnityEngine.Object.FindObjectOfType(script);
            // The field is looked up on the table's script type, not on the found object's runtime
            // type.
            script.GetField(field, Fields).SetValue(target, GameHost.FindAny(path).transform);
        }
        foreach (var (sceneName, path, script, method) in LobbyObjects.Where(o => o.scene == scene.name))
        {
            // The path is split at its first slash: the root is found with GameHost.FindAny and
            // the rest with Transform.Find under it. For "UI_HLobby/UIControl/Anchor/InviteEnter"
            // the root is "UI_HLobby" and the rest is "UIControl/Anchor/InviteEnter". A path with
            // no slash gives -1, and Substring then throws ArgumentOutOfRangeException.
            int slash = path.IndexOf('/');
            GameObject go = GameHost.FindAny(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
            // The script is added to the scene object on every load of the scene, and Wire gets
            // that new component as the click's target.
            Wire((MonoBehaviour)go.AddComponent(script), go, method);
        }
        foreach (var (sceneName, button, script, method) in LobbyButtons.Where(b => b.scene == scene.name))
        {
            // This uses the same split as LobbyObjects, so each button path needs at least one
            // slash after its root object.
            int slash = button.IndexOf('/');
            GameObject go = GameHost.FindAny(button.Substring(0, slash)).transform.Find(button.Substring(slash + 1)).gameObject;
            // The target is the first active object of the script that FindObjectOfType finds in
            // any loaded scene, not only in this one. If none is active, Wire gets null.
            Wire((MonoBehaviour)UnityEngine.Object.FindObjectOfType(script), go, method);
        }
    }
}
