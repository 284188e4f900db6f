/*
 * Drives the lobby's popups end to end with xUnit. Each test builds a lobby on a fresh data root
 * through Lobby, then clicks UI paths through GameHost and steps frames with the host's "frames"
 * command. It then checks PopupManager, the shown dialog's text, PlayerPrefs and LocalStorage.
 * Server answers are played in by calling NetworkController's OnRelayLobby delegate directly.
 * Relayed hooks that same delegate to capture what the game relays to the lobby while an action
 * runs. Dispose runs GameStart.Clean after every test, which resets the player loop and deletes
 * the data roots made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENVIVIA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 13-19: the lobby's popups, each opened from the lobby as a player does, offline.</summary>
    public class LobbyPopupTests : IDisposable
    {
        /// <summary>
        /// Prefix for the lobby's popup paths: a popup's object name is appended, as in Anchor +
        /// "SettingPopup/_BGMOn". Buttons under UI_HLobby are given by full path instead.
        /// </summary>
        const string Anchor = "UI_Popup/Camera_UI/UIControl/Anchor/";

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so Clean runs once
        /// per test even when an assertion has failed.
        /// </summary>
        public void Dispose() { GameStart.Clean(); }

        /// <summary>
        /// A start that stays in the lobby: a first start clears level 1 (else the game plays it at once),
        /// the second start shows the lobby; the cash-out's offline notice that the lobby shows first is closed.
        /// </summary>
        static GameHost Lobby()
        {
            // Each call gets its own temporary root; Lobby(root) needs that one root for both of
            // its starts.
            return Lobby(GameStart.NewRoot());
        }

        static GameHost Lobby(string root)
        {
            var host = GameStart.Run(root);
            // A first start on a new root logs in as a guest; the lobby must be up within 300
            // frames or the test fails here.
            host.Command("click UI_Intro/_guestButton");
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            // The level result goes straight through NetworkController, and the 5 frames give it
            // time to be handled before Quit ends this first start.
            NetworkController.instance.HttpAsyncCall(new REQ_V200_PlayLevelResult { levelId = 1, isComplete = true, medal = 3, score = 9000 });
            host.Command("frames 5");
            host.Quit();

            // The second Run clears LocalStorage's and ItemDataManage's singletons, so the game
            // reads the data the first start left on the root.
            host = GameStart.Run(root);
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            host.Command("frames 30");
            // The ok click happens only if a dialog is up. The Assert.Null after it also fails if
            // closing one dialog brings up another.
            if (Dialog() != null) Click(host, Anchor + "LPCommonDialog/_okStyle/ok_button");
            Assert.Null(Dialog());
            return host;
        }

        /// <summary>A click as the player gives it, then the frames of its answer.</summary>
        static void Click(GameHost host, string path, int frames = 10)
        {
            // Comparing the whole returned string makes any answer other than the click fail at
            // once, with the path in the message, rather than in a later assertion.
            Assert.Equal("clicked " + path, host.Click(path));
            // The default is 10 frames; callers pass 30 where a popup has to close or a slower
            // answer has to show.
            host.Command("frames " + frames);
        }

        /// <summary>The message of the dialog shown, or null.</summary>
        static string Dialog()
        {
            // The label is read only while PopupManager lists the dialog as shown, so a closed
            // dialog's old text gives null.
            return PopupManager.instance.IsPopupShown<LPCommonDialog>() ? LPCommonDialog.instance._message.text : null;
        }

        /// <summary>The popup, listed as shown by PopupManager and up on the screen.</summary>
        static T Shown<T>() where T : LPCommonPopup
        {
            // Each assertion names the popup type, so a failure says which popup failed and
            // whether it was unlisted or inactive.
            Assert.True(PopupManager.instance.IsPopupShown<T>(), typeof(T).Name + " is not shown");
            T popup = PopupManager.instance.GetPopup<T>();
            Assert.True(popup.gameObject.activeInHierarchy, typeof(T).Name + " is hidden");
            return popup;
        }

        /// <summary>The responses relayed to the lobby while the action runs (and some frames after).</summary>
        static List<IMessage> Relayed(GameHost host, Action action, int frames = 10)
        {
            var relayed = new List<IMessage>();
            NetworkController controller = NetworkController.instance;
            // The lambda is kept in a variable because the same delegate instance must be passed
            // to RemoveHandler.
            NetworkController.Handler<IMessage[]> watch = messages => relayed.AddRange(messages);
            // The handler is added to the controller's own OnRelayLobby by ref, so it sees every
            // batch relayed during the action and the frames after it.
            NetworkController.AddHandler(ref controller.OnRelayLobby, watch);
            action();
            host.Command("frames " + frames);
            // Removing the handler keeps later Relayed calls, and later answers, from adding to
            // this list.
            NetworkController.RemoveHandler(ref controller.OnRelayLobby, watch);
            return relayed;
        }

        [Fact]
        public void SettingsSwitchMusicEffectsAndHeartAlertChooseColourBlindnessAndLanguage()
        {
            var host = Lobby();

            Click(host, Anchor + "LeftBottom_Panel/_settingBtn");
            SettingPopup settings = Shown<SettingPopup>();
            // Each On button switches its setting off: afterwards music and effects are at volume
            // 0 and heartAlert is stored as 0.
            Click(host, Anchor + "SettingPopup/_BGMOn");
            Click(host, Anchor + "SettingPopup/_EFFOn");
            Click(host, Anchor + "SettingPopup/_HeartAlertOn");

            Assert.True(settings._BGMOff.gameObject.activeSelf && !settings._BGMOn.gameObject.activeSelf);
            Assert.Equal(0f, Speaker.instance.MusicVolume);
            Assert.Equal(0f, Speaker.instance.EffectVolume);
            // The default 1 given to GetInt makes this fail if the key was never written, not only
            // if it holds 1.
            Assert.Equal(0, PlayerPrefs.GetInt("heartAlert", 1));

            Click(host, Anchor + "SettingPopup/_settingMain/colorblind_button");
            Shown<ColorBlindnessPopup>();
            // Red is picked and confirmed, then read back from PlayerPrefs as the string "Red".
            Click(host, Anchor + "ColorBlindnessPopup/Popup/ToggleForRed");
            Click(host, Anchor + "ColorBlindnessPopup/Popup/ok_button");
            Assert.Equal("Red", PlayerPrefs.GetString("ColorBlind"));

            Click(host, Anchor + "SettingPopup/_settingMain/language_button");
            Click(host, Anchor + "SettingPopup/Popup/language/japanese_button");
            // The confirmation popup's message is checked by its sprite name, not by label text.
            Assert.Equal("text_changelanguage_jp", Shown<LanguageChangePopup>()._message.spriteName);
            Click(host, Anchor + "LanguageChangePopup/Popup/ok_button");
            Assert.Equal("Japanese", PlayerPrefs.GetString("LPLanguage"));
            // the language page opened again shows the language chosen
            Click(host, Anchor + "SettingPopup/Popup/close_button");
            Click(host, Anchor + "SettingPopup/_settingMain/language_button");
            // Reopening the page must leave the stored language as it was.
            Assert.Equal("Japanese", PlayerPrefs.GetString("LPLanguage"));
            host.Quit();
        }

        [Fact]
        public void SettingsAreKeptInPlayerPrefsForTheNextStart()
        {
            // The root is kept so that the second Run below starts on the data this one saves.
            string root = GameStart.NewRoot();
            var host = Lobby(root);
            Click(host, Anchor + "LeftBottom_Panel/_settingBtn");
            Click(host, Anchor + "SettingPopup/_BGMOn");
            Click(host, Anchor + "SettingPopup/Popup/close_button");
            host.Quit();

            // A start as a new process would make it. Only music was switched off, so music must
            // come back at 0 while effects stay at Speaker.DEFAULT_VOLUME.
            host = GameStart.Run(root);
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));

            Assert.Equal(0f, Speaker.instance.MusicVolume);
            Assert.Equal(Speaker.DEFAULT_VOLUME, Speaker.instance.EffectVolume);
            Click(host, Anchor + "LeftBottom_Panel/_settingBtn");
            SettingPopup settings = Shown<SettingPopup>();
            // The popup opened on the new start must show the stored state: music's Off icon and
            // effects' On icon.
            Assert.True(settings._BGMOff.gameObject.activeSelf && !settings._BGMOn.gameObject.activeSelf);
            Assert.True(settings._EFFOn.gameObject.activeSelf);
            host.Quit();
        }

        [Fact]
        public void InventoryListsTheUsersItemsAndUsingOneSendsUseInven()
        {
            var host = Lobby();
            // two 2-hour hearts in the user's bag (a new guest has none; the server's rewards fill it)
            LocalStorage.instance.saveInventoryItem(CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR, 2);

            // Opening the bag must relay exactly one RES_UserInven within the click's frames;
            // Single fails on none and on two.
            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "LeftBottom_Panel/_bagBtn"));

            Assert.Single(relayed.OfType<RES_UserInven>());
            Shown<InventoryPopup>();
            // This is the first cell of the first grid row. It must show the count 2 and the
            // heart2h icon of the two stored items.
            string cell = Anchor + "InventoryPopup/_scrollview/InventoryListGridItem0/_inventoryItemList[0]";
            Assert.Equal("2", GameHost.Find(cell + "/_numLable").GetComponent<UILabel>().text);
            Assert.Equal("heart2h", GameHost.Find(cell + "/_icon").GetComponent<UISprite>().spriteName);

            // Selecting the cell, then the tips' use button, leads to a yes/no dialog; only the
            // yes click is watched for the use answer.
            Click(host, cell);
            Click(host, Anchor + "InventoryPopup/_tipsUsebtn");
            // the hearts are full: the popup asks before it uses the item
            relayed = Relayed(host, () => Click(host, Anchor + "LPCommonDialog/_yesnoStyle/yes_button"));

            // nErrCode 0 comes back, and the count drops from 2 to 1 both in LocalStorage and in
            // the cell's label. The time-based heart is then enabled with time remaining.
            Assert.Equal(0, relayed.OfType<RES_UseInven>().Single().nErrCode);
            Assert.Equal(1, LocalStorage.instance.getInvenItemCount(CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR));
            Assert.Equal("1", GameHost.Find(cell + "/_numLable").GetComponent<UILabel>().text);
            Assert.True(LPCommon.instance.isTimeBaseHeartEnabled);
            Assert.True(LPCommon.instance.remainingForHeart > 7000);
            host.Quit();
        }

        [Fact]
        public void MailButtonShowsTheOfflineNoticeAndTheMailListAnswerFillsTheMailPopup()
        {
            var host = Lobby();

            // Clicked offline, the mail button relays nothing and shows the offline notice rather
            // than MessagePopup.
            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "Bottom_Panel/hPanel/h/Message_Btn"));

            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            Assert.False(PopupManager.instance.IsPopupShown<MessagePopup>());
            Click(host, Anchor + "LPCommonDialog/_okStyle/ok_button");

            // past its network check the mail button opens the popup, whose request NetworkProxy answers
            relayed = Relayed(host, () => PopupManager.instance.ShowPopup<MessagePopup>().InitPopup(false));

            // Opening the popup directly relays exactly one message list.
            Assert.Single(relayed.OfType<RES_V220_MessageList>());
            MessagePopup mail = Shown<MessagePopup>();
            // That first list holds no mail: the no-message view and _checkFriend show, and no
            // dialog is up.
            Assert.True(mail._noMessage.activeSelf);
            Assert.True(mail._checkFriend.activeSelf);
            Assert.Null(Dialog());

            // the server's answer with two hearts sent by friends: the friend tab lists them, its badge counts them
            var mails = new RES_V220_MessageList();
            mails.friendMessageList.Add(new MAILINFO_V220 { nMailID = 1, nMailType = 1, playerName = "Brown" });
            mails.friendMessageList.Add(new MAILINFO_V220 { nMailID = 2, nMailType = 1, playerName = "Cony" });
            // The delegate is called directly, as an arriving answer would be, after the popup is
            // already open.
            NetworkController.instance.OnRelayLobby(new IMessage[] { mails });
            host.Command("frames 10");

            Shown<MessagePopup>();
            // The items are sorted by Index so that the name check follows list positions, not
            // mList's storage order.
            MessageListItem[] items = mail._dragPanel.mList.Cast<MessageListItem>().OrderBy(i => i.Index).ToArray();
            Assert.Equal(new[] { "Brown", "Cony" }, items.Select(i => i._nick.text));
            Assert.All(items, i => Assert.Equal(Localization.Get("lb_msg_desc_rec_heart"), i._message.text));
            // The friend badge counts the two mails, and its parent must be active in the
            // hierarchy for the badge to be seen.
            Assert.Equal("2", mail._friendCount.text);
            Assert.True(mail._friendCount.transform.parent.gameObject.activeInHierarchy);
            host.Quit();
        }

        [Fact]
        public void NoticesAreAnsweredOfflineAndAServerNoticeIsShownInTheNoticePopup()
        {
            var host = Lobby();

            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "Top_Panel/Notice"));

            // no notice stored: the daily event is asked next, and no popup shows
            Assert.Empty(relayed.OfType<RES_NoticeList>().Single().noticeList);
            Assert.Single(relayed.OfType<RES_DailyPopType>());
            Assert.False(PopupManager.instance.IsPopupShown<NoticePopup>());

            var notices = new RES_NoticeList();
            // One stored notice is marked as always shown; after it arrives, NoticePopup opens
            // with its detail button and its expose checkbox visible.
            notices.noticeList.AddLast(new LOBBY_NOTICEINFO { llNoticeSeq = 7, isAlways = true, strContent = "http://notice/7" });
            NetworkController.instance.OnRelayLobby(new IMessage[] { notices });
            host.Command("frames 30");

            NoticePopup popup = Shown<NoticePopup>();
            Assert.True(popup._detailButton.activeSelf);
            Assert.True(popup._exposeCheck.gameObject.activeSelf);
            // Closing the notice popup asks for the daily event again, relaying one
            // RES_DailyPopType.
            relayed = Relayed(host, () => Click(host, Anchor + "NoticePopup/Popup/close_button"));
            Assert.False(PopupManager.instance.IsPopupShown<NoticePopup>());
            Assert.Single(relayed.OfType<RES_DailyPopType>());
            host.Quit();
        }

        [Fact]
        public void DailyTaskButtonShowsTheOfflineNoticeAndAServerTaskListFillsTheDailyTaskPopup()
        {
            var host = Lobby();

            // The mission button relays nothing offline and shows the offline notice instead.
            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "Bottom_Panel/hPanel/h/Mission_Btn"));

            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            Click(host, Anchor + "LPCommonDialog/_okStyle/ok_button");

            var tasks = new RES_DayTaskList { curActive = 30 };
            // Task 2 is complete (2 of 2, isCompleted) and task 1 is not (1 of 3). The popup is
            // expected to list them as task 2, then task 1, reversing the answer's order.
            tasks.taskInfoList.Add(new TaskInfo { id = 1, name = "play 3 levels", completeNumber = 1, completeTotalNum = 3, active = 10, forwardId = 1 });
            tasks.taskInfoList.Add(new TaskInfo { id = 2, name = "send 2 hearts", completeNumber = 2, completeTotalNum = 2, active = 20, isCompleted = true });
            NetworkController.instance.OnRelayLobby(new IMessage[] { tasks });
            host.Command("frames 10");

            DayTaskPop popup = Shown<DayTaskPop>();
            DayTaskListItem[] items = popup._dragPanel.mList.Cast<DayTaskListItem>().OrderBy(i => i.Index).ToArray();
            // completed tasks first, with their get button
            Assert.Equal(new[] { "send 2 hearts", "play 3 levels" }, items.Select(i => i.transform.Find("_title").GetComponent<UILabel>().text));
            // Only the completed task's item shows its get button.
            Assert.True(items[0].getButton.activeSelf);
            Assert.False(items[1].getButton.activeSelf);

            // the week tab needs the network: the offline notice, and the popup closes
            Click(host, Anchor + "DayTaskPop/_weekButton1", 30);
            // After the week tab click and 30 frames, the offline notice is up and DayTaskPop is
            // no longer listed as shown.
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            Assert.False(PopupManager.instance.IsPopupShown<DayTaskPop>());
            host.Quit();
        }

        [Fact]
        public void ShopHeartTabNeedsTheNetworkAndTheRubyShopsVideoCreditsNothing()
        {
            var host = Lobby();
            // The ruby count before any click; at the end both LPCommon and LocalStorage must
            // still hold it.
            int ruby = LPCommon.instance.ruby;

            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "Top_Panel/Heart"));

            // The heart button relays nothing and shows the offline notice, with no ShopPopup.
            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            Assert.False(PopupManager.instance.IsPopupShown<ShopPopup>());
            Click(host, Anchor + "LPCommonDialog/_okStyle/ok_button");

            // The ruby button opens AddRubyPopup. Its video button then gets 30 frames to show its
            // dialog and close the popup.
            Click(host, Anchor + "Top_Panel/Ruby");
            Shown<AddRubyPopup>();
            Click(host, Anchor + "AddRubyPopup/btnVideo", 30);

            // no ad to watch: the popup says so and closes, no ruby given
            Assert.Equal("视频加载中...", Dialog());
            Assert.False(PopupManager.instance.IsPopupShown<AddRubyPopup>());
            Assert.Equal(ruby, LPCommon.instance.ruby);
            Assert.Equal(ruby, LocalStorage.instance.getAsset(CommonRewardType.CRT_RUBY));
            host.Quit();
        }

        [Fact]
        public void ARealMoneyPurchaseThroughPurchaseManagerStaysUnpaid()
        {
            var host = Lobby();
            int ruby = LPCommon.instance.ruby;
            // the server's ruby sale (Sally's) with a 60-ruby pack, bought with money (PurchaseType.Diamond)
            var sale = new RES_RubyPromotionPopup { promotionPopupType = 1 };
            // One 60-ruby pack; RubySalePopup's item row must show 60 in _curCount once the answer
            // is handled.
            sale.rubyGoods.Add(new RUBYGOODS { nGoodsNo = 1, nGoodsAmount = 60 });
            NetworkController.instance.OnRelayLobby(new IMessage[] { sale });
            host.Command("frames 30");
            Shown<RubySalePopup>();
            Assert.Equal("60", GameHost.Find(Anchor + "RubySalePopup/_scroll/rubyListItem/_curCount").GetComponent<UILabel>().text);

            // Clicking the row starts the purchase for that pack.
            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "RubySalePopup/_scroll/rubyListItem"));

            // the billing needs the server for its order: no order, nothing credited
            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            Assert.Equal(ruby, LPCommon.instance.ruby);
            Assert.Equal(ruby, LocalStorage.instance.getAsset(CommonRewardType.CRT_RUBY));
            host.Quit();
        }

        [Fact]
        public void ARubyPurchaseWithTooLittleRubyIsRefusedAndOffersTheRubyShop()
        {
            var host = Lobby();
            // Precondition: the fresh lobby holds fewer rubies than the 10-ruby price set below,
            // so the purchase must be refused.
            Assert.True(LPCommon.instance.ruby < 10);
            // the server's goods for the hammer (as the stage's item button asks for them): one for 10 rubies
            var goods = new RES_V130_GetGameGoodsListByItemType { itemType = CommonRewardType.CRT_HAMMER, discountEventId = string.Empty, bonusEventId = string.Empty };
            // One hammer for 10 rubies; this answer opens PurchaseItemPopup for the single buy.
            goods.goods.Add(new GAMEGOODS_V120 { no = 7, count = 1, price = 10 });
            NetworkController.instance.OnRelayLobby(new IMessage[] { goods });
            host.Command("frames 10");
            Shown<PurchaseItemPopup>();

            List<IMessage> relayed = Relayed(host, () => Click(host, Anchor + "PurchaseItemPopup/_buttonSingle"));

            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("lobby_shortage_of_ruby"), Dialog());
            // Saying yes to the shortage dialog opens AddRubyPopup, and no hammer is added to
            // LocalStorage.
            Click(host, Anchor + "LPCommonDialog/_yesnoStyle/yes_button");
            Shown<AddRubyPopup>();
            Assert.Equal(0, LocalStorage.instance.getItemCount(CommonRewardType.CRT_HAMMER));
            host.Quit();
        }

        [Fact]
        public void AnOfflineAnswerNeedsNoNetworkButAFeatureThatChecksTheNetworkFirstShowsTheOfflineNotice()
        {
            var host = Lobby();

            // the activity request has its Offline method (answered as RES_V220_ActivityInfo) ...
            List<IMessage> relayed = Relayed(host, () => NetworkController.instance.HttpAsyncCall(new REQ_V236_ActivityInfo()));
            // Exactly one activity answer comes back from the direct call, with lstCount 0, and no
            // dialog shows.
            Assert.Equal(0, relayed.OfType<RES_V220_ActivityInfo>().Single().lstCount);
            Assert.Null(Dialog());

            // ... but the lobby's activity button asks for the network before it sends it
            relayed = Relayed(host, () => Click(host, "UI_HLobby/UIControl/Anchor/Activity_Btn"));
            Assert.Empty(relayed);
            Assert.Equal(Localization.Get("offline_need_network"), Dialog());
            host.Quit();
        }

        [Fact]
        public void FeaturesThatNeedTheGameServerEndInTheOfflineNotice()
        {
            var host = Lobby();
            // Each entry pairs a button path with the dialog text it must end in. Most buttons
            // give offline_need_network, the coin button gives offline_need_for_box, and the
            // invitation gives lobby_forced_disconnection.
            var buttons = new (string path, string notice)[]
            {
                (Anchor + "Bottom_Panel/hPanel/h/Friend_Btn", Localization.Get("offline_need_network")),
                (Anchor + "Bottom_Panel/hPanel/h/Rank_Btn", Localization.Get("offline_need_network")),
                (Anchor + "Bottom_Panel/hPanel/h/Achievement_Btn", Localization.Get("offline_need_network")),
                (Anchor + "Top_Panel/Coin", Localization.Get("offline_need_for_box")),
                (Anchor + "LeftBottom_Panel/_signBtn", Localization.Get("offline_need_network")),
                ("UI_HLobby/UIControl/turntableBtn", Localization.Get("offline_need_network")),
                ("UI_HLobby/UIControl/_everyDayBtn", Localization.Get("offline_need_network")),
                ("UI_HLobby/UIControl/Anchor/FirstCharge_Btn", Localization.Get("offline_need_network")),
                ("UI_HLobby/UIControl/Anchor/Vip_Btn", Localization.Get("offline_need_network")),
                // the invitation is sent without a check: no Offline method, the offline dialog
                ("UI_HLobby/UIControl/Anchor/InviteEnter", Localization.Get("lobby_forced_disconnection")),
            };
            foreach (var (path, notice) in buttons)
            {
                // Nothing may be relayed for any of these buttons before its dialog shows.
                List<IMessage> relayed = Relayed(host, () => Click(host, path));
                Assert.Empty(relayed);
                Assert.Equal(notice, Dialog());
                // The disconnection dialog is a yes/no dialog closed with no; the others are ok
                // dialogs. The 30 frames let each close fully, so the next button starts with no
                // dialog.
                Click(host, Anchor + (notice == Localization.Get("lobby_forced_disconnection") ? "LPCommonDialog/_yesnoStyle/no_button" : "LPCommonDialog/_okStyle/ok_button"), 30);
                Assert.Null(Dialog());
            }

            // cash-out: the cash bag opens, its cash button needs the network
            Click(host, Anchor + "Top_Panel/Cash");
            Shown<CashBagPopup>();
            Click(host, Anchor + "CashBagPopup/Popup/cash_button");
            // The cash button's dialog is compared with a literal string, not a Localization key.
            Assert.Equal("请链接网络！", Dialog());
            host.Quit();
        }

        [Fact]
        public void TheGameServersResponsesUpdateTheirPopups()
        {
            var host = Lobby();
            // Plays one server message through OnRelayLobby, then steps 10 frames, so each popup
            // below is checked after its answer is handled.
            Action<IMessage> answer = message =>
            {
                NetworkController.instance.OnRelayLobby(new[] { message });
                host.Command("frames 10");
            };

            var sign = new RES_SignInfo { canSign = true, signDay = 2 };
            // Seven empty rewards are added before sending; the answer opens SignInPopup and sets
            // LPCommon.isCanSign.
            for (int i = 0; i < 7; i++) sign.rewards.Add(new SignReward());
            answer(sign);
            Shown<SignInPopup>();
            Assert.True(LPCommon.instance.isCanSign);

            answer(new RES_V120_TreasureBoxOpenEnableInfo { nOpenPrice = 10, openCount = 5, openNum = 2 });
            Shown<FriendPointPopup>();
            // The expected 3 is openCount 5 less openNum 2.
            Assert.Equal("3", GameHost.Find(Anchor + "FriendPointPopup/_countLabel").GetComponent<UILabel>().text);

            answer(new RES_FriendInvitationOpen());
            Shown<InviteFriendpopup>();

            // an unpaid month card: no time left, its time's background hidden; a paid one shows the days left
            var vip = new RES_VipGiftInfo { hasPay = false, everyRewardData = new Reward { rewardType = CommonRewardType.CRT_FRIEND_COIN, rewardAmount = 100 } };
            answer(vip);
            VipPopup vipPopup = Shown<VipPopup>();
            // The label shows the daily reward's amount, 100, from everyRewardData.
            Assert.Equal("100", vipPopup.everyRewardObj.GetComponent<RewardItem>().amountLabel.text);
            Assert.False(vipPopup.residueTimeLabel.transform.parent.gameObject.activeSelf);
            // The same answer object is changed and sent again. vipPopup still refers to the popup
            // checked above, which must now show its time.
            vip.hasPay = true;
            // Three days in milliseconds: 3 × 24 × 3600 × 1000 = 259,200,000. The label is
            // expected to read 4 days, one more than the whole days given.
            vip.residueTime = 3 * 24 * 3600 * 1000L;
            answer(vip);
            Assert.Equal(string.Format(Localization.Get("lb_msg_date_d"), 4), Shown<VipPopup>().residueTimeLabel.text);
            Assert.True(vipPopup.residueTimeLabel.transform.parent.gameObject.activeSelf);

            // the activities (the first answer is kept for the lobby map, the next one shows them): a page an activity, a tip a page
            var activities = new RES_V236_ActivityInfo();
            foreach (string name in new[] { "spring sale", "login stamp" })
            {
                var activity = new ActivityInfo();
                activity.setName(name);
                activities.activityList.Add(activity);
            }
            answer(activities);
            answer(activities);
            ActivityPopup activityPopup = Shown<ActivityPopup>();
            // The page whose Index equals the scroll view's current page is the first one, titled
            // spring sale. Of the two page tips, only the first shows as selected.
            ActivityItem page = activityPopup.scrollView.GetComponentsInChildren<ActivityItem>().Single(i => i.Index == activityPopup.scrollView.curPage);
            Assert.Equal("spring sale", page._ActivityTitle.text);
            Assert.Equal(new[] { true, false }, activityPopup._pageviewList.mList.Cast<PageViewTips>().Select(t => t._selected.gameObject.activeSelf));

            // the friend popup on its request tab (past the friend button's network check): an empty request list hides the tab's count badge
            PopupManager.instance.ShowPopup<PartnerPopup>().InitPopup(false);
            answer(new RES_FriendRequestList());
            PartnerPopup friends = Shown<PartnerPopup>();
            Assert.False(friends._messageCount.transform.parent.gameObject.activeSelf);
            // The request tab's empty text is checked through Localization, like the hidden count
            // badge.
            Assert.Equal(Localization.Get("lb_meiyouxinqingqiu"), GameHost.Find(Anchor + "PartnerPopup/Popup/requestContainer/noDataDesc").GetComponent<UILabel>().text);

            var achievement = new RES_AchievementListData { id = 1, name = "first clear", desc = "clear level 1" };
            achievement.packsDatalst.Add(new Reward { rewardType = CommonRewardType.CRT_RUBY, rewardAmount = 5 });
            var achievements = new RES_AchievementList();
            achievements.packsDatalst.Add(achievement);
            answer(achievements);
            Shown<AchievementPopup>();
            // The achievement's name from the answer shows in the popup's _name label.
            Assert.Equal("first clear", GameHost.Find(Anchor + "AchievementPopup/_name").GetComponent<UILabel>().text);

            var firstCharge = new RES_FirstPaymentRewardInfo { isGet = false, canGet = true, rewardCount = 1 };
            firstCharge.rewardInfo.Add(new Reward { rewardType = CommonRewardType.CRT_RUBY, rewardAmount = 60 });
            answer(firstCharge);
            // A first-charge answer that can be claimed and has not been opens GiftPopup.
            Shown<GiftPopup>();

            // the first one-yuan answer is the login's; the next one shows the offer
            var oneYuan = new RES_OneYuanBuyInfo { isReceive = false, rewardCount = 1 };
            oneYuan.rewardInfo.Add(new Reward { rewardType = CommonRewardType.CRT_HAMMER, rewardAmount = 3 });
            answer(oneYuan);
            answer(oneYuan);
            Shown<OneYuanBuyInfoPopup>();

            // All three lists are given as empty lists in the answer, with 1 of 3 help times used.
            var help = new RES_GetStageOpenFriendHelpList { levelRankList = new List<RES_GetFriendListData>(), markList = new List<long>(), sendList = new List<long>(), helpTimes = 1, maxHelpTimes = 3 };
            answer(help);
            Shown<AskForHelpPopup>();

            // a player without a name: the language file's lb_default_name
            answer(new RES_ShowUserInfo());
            // The default name is compared with a literal string.
            Assert.Equal("游客", GameHost.Find(Anchor + "LPCommonFriendInfo/_nameLabel").GetComponent<UILabel>().text);

            answer(new RES_UseCoupon());
            // Only the first line of the coupon success text is matched, as a prefix of the
            // dialog's message.
            Assert.StartsWith(Localization.Get("lobby_coupon_success").Split('\n')[0], Dialog());
            host.Quit();
        }
    }
}
