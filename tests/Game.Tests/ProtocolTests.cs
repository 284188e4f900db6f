/*
 * Round-trips the game's protocol messages through their binary Save and Load methods. Save writes
 * a message into a memory stream, and Load reads bytes into a new instance. The fact tests cover
 * one message in full, the byte order of integers and the identifier check. A theory does the same
 * for every concrete IMessage type in the game assembly. For that theory, Filler gives every field
 * a value by reflection and then applies the per-class Rules so that counts and flags agree, and
 * AssertSameFields compares the saved and loaded objects field by field. OneWay types only get
 * their length checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENVIVIA;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Serialises into a fresh memory stream and returns the bytes written, so their length can
        /// be compared with GetLength.
        /// </summary>
        static byte[] Save(IMessage message)
        {
            var ms = new MemoryStream();
            message.Save(new BinaryWriter(ms));
            return ms.ToArray();
        }

        /// <summary>
        /// Reads the bytes into a new T. Load checks the message identifier, so the bytes of
        /// another message type throw, as LoadOfAnotherMessagesBytesThrows shows.
        /// </summary>
        static T Load<T>(byte[] bytes) where T : IMessage, new()
        {
            var message = new T();
            message.Load(new BinaryReader(new MemoryStream(bytes)));
            return message;
        }

        [Fact]
        public void MessageWithListsAndNestedMessagesLoadsBackWhatItSaved()
        {
            // Some values sit near type limits: a user number above 32 bits, a negative
            // transaction id and a score of 4000000000, above int.MaxValue. The null picture URL
            // must load back as null.
            var req = new REQ_V140_EventPlayLevelResult
            {
                nUserNo = 1234567890123L, nTxId = -5, displayName = "Brown", pictureUrl = null,
                nPlayLevel = 65000, isComplete = true, nMedal = 3, nScore = 4000000000u, isChargeHeartAndItem = true,
            };
            req.lstUserItem[7] = new USER_ITEM { nItemCode = 77, nItemType = CommonRewardType.CRT_HAMMER, nItemSeq = 2, nRemainCount = 9 };
            req.lstUserItem[8] = new USER_ITEM { nItemCode = 88, nItemType = CommonRewardType.CRT_MAGIC_HAND, nItemSeq = 1, nRemainCount = 1 };
            req.buyGameItemCodeList.AddRange(new ushort[] { 1, 300 });

            // GetLength must equal the number of bytes Save wrote, counted field by field, lists
            // and nested items included.
            byte[] bytes = Save(req);
            Assert.Equal(req.GetLength(), bytes.Length);

            var back = Load<REQ_V140_EventPlayLevelResult>(bytes);
            Assert.Equal(req.nUserNo, back.nUserNo);
            Assert.Equal(req.nTxId, back.nTxId);
            Assert.Equal("Brown", back.displayName);
            Assert.Null(back.pictureUrl);
            Assert.Equal(req.nPlayLevel, back.nPlayLevel);
            Assert.True(back.isComplete);
            Assert.Equal(req.nMedal, back.nMedal);
            Assert.Equal(req.nScore, back.nScore);
            Assert.True(back.isChargeHeartAndItem);
            Assert.Equal(new ushort[] { 1, 300 }, back.buyGameItemCodeList);
            // The keys are compared as a sequence, so they must come back as 7 then 8.
            Assert.Equal(new ushort[] { 7, 8 }, back.lstUserItem.Keys);
            Assert.Equal(CommonRewardType.CRT_MAGIC_HAND, back.lstUserItem[8].nItemType);
            Assert.Equal(9u, back.lstUserItem[7].nRemainCount);
            // Saving the loaded copy must give the original bytes again, which also covers fields
            // not asserted one by one above.
            Assert.Equal(bytes, Save(back));
        }

        [Fact]
        public void IntegersGoOnTheWireInNetworkOrder()
        {
            // Every field gets distinct bytes, so the expected array shows each field's width and
            // order: 8 bytes of item code, 2 of type, 1 of sequence and 4 of remaining count.
            var item = new USER_ITEM { nItemCode = 0x0102030405060708L, nItemType = (CommonRewardType)0x0A0B, nItemSeq = 0x0C, nRemainCount = 0x0D0E0F10 };
            byte[] bytes = Save(item);
            Assert.Equal(new byte[] { 0x02, 0x3E, 0x20, 0x3A }, bytes[0..4]); // nMsgID 37625914
            // Each multi-byte value has its most significant byte first, the reverse of
            // BinaryWriter's own little-endian integer writes.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 }, bytes[4..]);
        }

        [Fact]
        public void LoadOfAnotherMessagesBytesThrows()
        {
            // A default USER_ITEM's bytes start with its own identifier, which
            // REQ_V140_EventPlayLevelResult.Load rejects with RENVIVIAException.
            byte[] bytes = Save(new USER_ITEM());
            var ex = Assert.Throws<RENVIVIAException>(() => Load<REQ_V140_EventPlayLevelResult>(bytes));
            Assert.Contains("Invalid message identifier", ex.Message);
        }

        // --- Job 27: every request and response message of the game saves and loads back equal.

        /// <summary>
        /// The messages whose fields must agree with each other for Load to read back what Save wrote
        /// (their own rules, not faults), by class name (nested classes too):
        /// "a=0" Load stops when result code a is not 0; "a=true" / "a=false" Load skips the rest, or the
        /// list, by flag a; "a=#b" count field a is written apart from list b and must be its size;
        /// "a=[T,U]" list a holds log entries of these kinds (each is written with its type tag).
        /// </summary>
        static readonly Dictionary<string, string> Rules = new Dictionary<string, string>
        {
            ["DailyLevelRewardInfoBean"] = "rewardListCount=#rewardList",
            ["FRIENDS_PLAYINFO"] = "lstFriendMidList_ItemCount=#lstFriendMidList",
            ["RENVIVIANewbieStampReward"] = "lstCount=#packsDatalst",
            ["REQ_DailyLevelLevelStart"] = "equippedItemIdListCount=#equippedItemIdList",
            ["REQ_OfflineDataSync"] = "lstUserLogs=[LocalCoinLog,LocalLevelLog,LocalLoginLog]",
            ["REQ_PlayAdvanceLevelResult"] = "isItemConsumeOnLevelStart=false consumPropCount=#lstConsumProp",
            ["REQ_PlayDailyLevelLevelResult"] = "equippedItemIdListCount=#equippedItemIdList",
            ["RES_AchievementList"] = "listcount=#packsDatalst",
            ["RES_AchievementListData"] = "lstCount=#packsDatalst",
            ["RES_AddFriend"] = "error=0",
            ["RES_AdvanceLevelList"] = "giftBoxCount=#lstGiftBox levelInfoCount=#lstLevel enterLevelCount=#lstEnter",
            ["RES_AskForHeart"] = "error=0",
            ["RES_DayTaskList"] = "taskInofListCount=#taskInfoList activeRewardlistCount=#activeRewardList",
            ["RES_EveryReward"] = "lstCount=#packsDatalst",
            ["RES_FirstPaymentRewardInfo"] = "rewardCount=#rewardInfo",
            ["RES_FriendRequestList"] = "lstCount=#lst",
            ["RES_GetAchievementReward"] = "nErrorCode=0 lstCount=#packsDatalst",
            ["RES_GetConsumeCoinRankList"] = "lstCount=#lst",
            ["RES_GetDailyLevelKingRankList"] = "rankListCount=#rankList",
            ["RES_GetDailyLevelRankList"] = "rankListCount=#rankList",
            ["RES_GetFirstPaymentReward"] = "error=0 rewardCount=#rewardInfo",
            ["RES_GetFriendList"] = "lstCount=#lst",
            ["RES_GetGoldMedalRankList"] = "lstCount=#lst",
            ["RES_GetLevelRankList"] = "lstCount=#lst",
            ["RES_GetLevelScoreRankInfo"] = "lstCount=#lst",
            ["RES_GetMasterRankList"] = "lstCount=#lst",
            ["RES_GetNoviceReward"] = "error=0 rewardCount=#rewardInfo",
            ["RES_GetSprintReward"] = "rewardnum=#lst",
            ["RES_GetStageOpenFriendHelpList"] = "helpTimes=#sendList",
            ["RES_GetTaskReward"] = "lstCount=#packsDatalst",
            ["RES_GiveHeart"] = "error=0",
            ["RES_ModifyUserName"] = "error=0",
            ["RES_NoviceRewardInfo"] = "rewardCount=#rewardInfo",
            ["RES_OneYuanBuyInfo"] = "rewardCount=#rewardInfo",
            ["RES_PetInfo"] = "userPetClientCount=#userPetClientList petSkillCount=#petSkillList petSkinCount=#petSkinList",
            ["RES_PlayDailyLevelLevelMain"] = "lstFriendLevelScoreRankingCount=#lstFriendLevelScoreRanking levelScoreRankingCount=#levelScoreRanking",
            ["RES_PlayDailyLevelLevelResult"] = "lstFriendLevelScoreRankingCount=#lstFriendLevelScoreRanking levelScoreRankingCount=#levelScoreRanking",
            ["RES_ReceiveMapRewardMedalReward"] = "nErrCode=0",
            ["RES_RecommendFriends"] = "lstCount=#lst",
            ["RES_RegionUserInfoList"] = "listCount=#userList",
            ["RES_SearchFriend"] = "error=0",
            ["RES_SendAddFriend"] = "error=0",
            ["RES_Share"] = "lstCount=#packsDatalst",
            ["RES_ShowUserInfo"] = "resultcode=0 achievementCount=#achievementList isFriend=true",
            ["RES_SprintRewardList"] = "lstCount=#lst",
            ["RES_SprintRewardListData"] = "rewardCount=#lst",
            ["RES_TaskList"] = "taskCount=#taskDatalst rewardCount=#rewardDataLst boxCount=#boxDataLst",
            ["RES_UseCoupon"] = "nErrCode=0 rewardCount=#rewardInfo",
            ["RES_V220_ActivityInfo"] = "lstCount=#activityDatalst",
            ["RES_V220_AddFriend"] = "error=0",
            ["RES_VipGiftInfo"] = "lstCount=#packsDatalst",
            ["ShopItemData"] = "packLen=#shopPackList",
            ["UserPetClientBean"] = "petExtraSkillCount=#pet_extra_skillList petSpSkinCount=#pet_special_skinList skinIdCount=#skin_idList",
            ["UserPetInfoClientBean"] = "skinIdCount=#skin_idList",
        };

        /// <summary>
        /// Messages written for one direction only, as the client uses them: these responses are only loaded
        /// (their Save writes the identifier alone, or lacks the collect-reward part that Load reads and whose
        /// DailyLevelCollectRewardInfo has no Save), these requests are only saved (their Load reads no field).
        /// Only GetLength against Save is checked for them.
        /// </summary>
        static readonly HashSet<string> OneWay = new HashSet<string>
        {
            "REQ_FriendInvitationReceive", "REQ_ThankFriendInvitation",
            "RES_FriendInvitationOpen", "RES_FriendInvitationReceive", "RES_ThankFriendInvitation",
            "RES_OpenDailyLevel", "RES_V244_OpenDailyLevel",
        };

        /// <summary>
        /// The game's assembly, found through BaseMessage. The theory lists message types from it,
        /// and Filler builds nested objects only of types that live in it.
        /// </summary>
        static readonly Assembly Game = typeof(BaseMessage).Assembly;

        /// <summary>Fills an object's fields: every list, dictionary and array two items, every string a text,
        /// every number a distinct non-zero value (counting up in fill order), every bool the same flag,
        /// every object of the game a filled one; then applies the object's <see cref="Rules"/>.</summary>
        sealed class Filler
        {
            /// <summary>
            /// The value given to every bool field in one fill. The theory fills once with true and
            /// once with false, so each flag is saved both ways unless a rule fixes it.
            /// </summary>
            readonly bool flag;
            /// <summary>
            /// Counter raised by every Value call, so values differ in fill order. It never resets
            /// within one Filler.
            /// </summary>
            int n;

            public Filler(bool flag) { this.flag = flag; }

            // the message's own data: not its identifier, sub-message flag or auto-properties (LocalBaseLog.type)
            public static IEnumerable<FieldInfo> Fields(Type type)
            {
                // Walks up from the type through its base classes, stopping at IMessage or object.
                // It takes only the fields declared at each level, so inherited private fields are
                // reached and no field is returned twice.
                for (; type != null && type != typeof(IMessage) && type != typeof(object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.Name != "nMsgID" && f.Name != "bSubMessageFlag" && !f.Name.EndsWith("k__BackingField"))
                            yield return f;
            }

            public object Value(Type t, int depth)
            {
                // Raised first, so the first value uses 1. For example, on the third call a string
                // ends in 3 and a number is 4 (3 % 120 + 1).
                n++;
                if (t == typeof(string)) return "关卡" + n;
                if (t == typeof(bool)) return flag;
                // Enums cycle through their declared values by counter. With n = 5 and three
                // values, index 2 is chosen.
                if (t.IsEnum) { var all = Enum.GetValues(t); return all.GetValue(n % all.Length); }
                // Numbers stay within 1 to 120 so they fit every integer width, byte and sbyte
                // included, and are never zero. Zero is what a fresh instance holds, and
                // AssertSameFields treats that as unset.
                if (t.IsPrimitive) return Convert.ChangeType(n % 120 + 1, t);
                // Past this depth, collections and objects are left null, which ends recursion on
                // types that contain themselves. Numbers, strings, enums and bools above are still
                // filled at any depth.
                if (depth > 5) return null;
                // Arrays are created with two elements and filled in place.
                if (t.IsArray) return Items(Array.CreateInstance(t.GetElementType(), 2), depth);
                // Only List<> and Dictionary<,> are built new. Other generic collections fall
                // through and stay null unless their type is in the game assembly.
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                    return Items(Activator.CreateInstance(t), depth);
                // A game class needs a parameterless constructor to be built, while a struct can
                // always be built. The nested object is filled one level deeper.
                if (t.Assembly == Game && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null))
                    return Fill(Activator.CreateInstance(t), depth + 1);
                return null;
            }

            object Items(object items, int depth)
            {
                var t = items.GetType();
                // Element types: one for an array or list, or the key then the value for a
                // dictionary.
                var args = t.IsArray ? new[] { t.GetElementType() } : t.GetGenericArguments();
                if (items is Array array)
                    for (int i = 0; i < array.Length; i++) array.SetValue(Value(args[0], depth + 1), i);
                else if (items is IDictionary dict)
                {
                    // Clearing first means a collection that already holds items ends up with just
                    // the two added here.
                    dict.Clear();
                    for (int i = 0; i < 2; i++)
                    {
                        object key = Value(args[0], depth + 1), value = Value(args[1], depth + 1);
                        // a value that holds its own key (Reward.rewardType in a dictionary keyed by CommonRewardType) holds this key
                        if (value != null && args[1].Assembly == Game)
                            Fields(args[1]).FirstOrDefault(f => f.FieldType == args[0])?.SetValue(value, key);
                        // The indexer, unlike Add, does not throw on a repeated key. Two enum keys
                        // drawn from a small enum can coincide, which leaves one entry.
                        dict[key] = value;
                    }
                }
                else
                {
                    ((IList)items).Clear();
                    for (int i = 0; i < 2; i++) ((IList)items).Add(Value(args[0], depth + 1));
                }
                return items;
            }

            public object Fill(object o, int depth = 0)
            {
                var fields = Fields(o.GetType()).ToList();
                foreach (var f in fields)
                {
                    var current = f.GetValue(o);
                    // Because && binds first, a non-empty array or any non-null readonly field is
                    // refilled in place. Every other field gets a new value if Value can build
                    // one.
                    if (current is Array a && a.Length > 0 || current != null && f.IsInitOnly)
                        Items(current, depth); // a fixed-size array keeps its size, a read-only list or dictionary is refilled
                    else if (!f.IsInitOnly && Value(f.FieldType, depth) is object v)
                        f.SetValue(o, v);
                }
                // Rules run after all fields are filled, so a count field is overwritten with the
                // real size of its list. For example, lstCount becomes 2 for a two-item
                // packsDatalst.
                if (Rules.TryGetValue(o.GetType().Name, out var rules))
                    foreach (var rule in rules.Split(' '))
                    {
                        // Each rule is name=value. The value is either #list for a count, [kinds]
                        // for a log list, or a literal such as 0, true or false converted to the
                        // field's type.
                        string[] r = rule.Split('=');
                        var f = fields.First(x => x.Name == r[0]);
                        if (r[1].StartsWith("#"))
                            f.SetValue(o, Convert.ChangeType(((ICollection)fields.First(x => x.Name == r[1].Substring(1)).GetValue(o)).Count, f.FieldType));
                        else if (r[1].StartsWith("["))
                        {
                            // The log list is rebuilt with one filled entry per named kind, in the
                            // listed order, so REQ_OfflineDataSync gets three entries.
                            var list = (IList)Activator.CreateInstance(f.FieldType);
                            foreach (var kind in r[1].Trim('[', ']').Split(','))
                                list.Add(Fill(Activator.CreateInstance(Game.GetType(kind)), depth + 1));
                            f.SetValue(o, list);
                        }
                        else
                            f.SetValue(o, Convert.ChangeType(r[1], f.FieldType));
                    }
                return o;
            }
        }

        /// <summary>Each field that Load set (that differs from a new instance's) holds what was saved.</summary>
        static void AssertSameFields(object saved, object loaded, string path)
        {
            // Leaves are compared with Equals, so the loaded value must have the same boxed type.
            // A null on either side is also a leaf, so a saved null must load as null.
            if (saved == null || loaded == null || saved is string || saved.GetType().IsPrimitive || saved.GetType().IsEnum)
                Assert.True(Equals(saved, loaded), path + ": saved " + saved + ", loaded " + loaded);
            else if (saved is IDictionary dict)
            {
                // Dictionary entries are matched by key, not by position.
                Assert.True(dict.Count == ((IDictionary)loaded).Count, path + ".Count");
                foreach (var key in dict.Keys) AssertSameFields(dict[key], ((IDictionary)loaded)[key], path + "[" + key + "]");
            }
            else if (saved is IList list)
            {
                // List items are matched by position.
                Assert.True(list.Count == ((IList)loaded).Count, path + ".Count");
                for (int i = 0; i < list.Count; i++) AssertSameFields(list[i], ((IList)loaded)[i], path + "[" + i + "]");
            }
            else
            {
                // A new instance gives each field's default. A loaded value equal to it, or an
                // empty collection where the default is also empty, counts as not set by Load and
                // is skipped. This is needed because some Load methods stop early or skip parts,
                // per Rules.
                var fresh = Activator.CreateInstance(saved.GetType());
                foreach (var f in Filler.Fields(saved.GetType()))
                {
                    object value = f.GetValue(loaded), unset = f.GetValue(fresh);
                    bool untouched = Equals(value, unset) || value is ICollection c && c.Count == 0 && unset is ICollection u && u.Count == 0;
                    if (!untouched) AssertSameFields(f.GetValue(saved), value, path + "." + f.Name);
                }
            }
        }

        /// <summary>
        /// Gives the theory one case per concrete IMessage class with a parameterless constructor.
        /// Each case is named by its full name so nested classes resolve through Assembly.GetType,
        /// and sorting keeps the case order stable.
        /// </summary>
        public static IEnumerable<object[]> Messages()
        {
            return Game.GetTypes()
                .Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName).Select(t => new object[] { t.FullName });
        }

        [Theory]
        [MemberData(nameof(Messages))]
        public void EveryMessageSavesAndLoadsBackEqual(string name)
        {
            var type = Game.GetType(name);
            foreach (bool flag in new[] { true, false }) // every bool set, then every bool clear (except where Rules say)
            {
                // Each pass uses a new Filler, so counting restarts at 1 and the two passes differ
                // at most in their bool fields.
                var message = (IMessage)new Filler(flag).Fill(Activator.CreateInstance(type));
                byte[] bytes = Save(message);
                // The length check runs for every type, one-way ones included.
                Assert.Equal(message.GetLength(), bytes.Length);
                if (OneWay.Contains(type.Name)) continue;

                var stream = new MemoryStream(bytes);
                var reader = new BinaryReader(stream);
                if (Game.GetType("LocalBaseLog").IsAssignableFrom(type))
                    reader.ReadByte(); // a local log's type tag: LocalBaseLog.CreateAndLoad reads it before Load
                var loaded = (IMessage)Activator.CreateInstance(type);
                loaded.Load(reader);
                // Load must use up exactly the bytes Save wrote. Stopping short would leave bytes
                // in front of the next message in a shared stream.
                Assert.Equal(bytes.Length, stream.Position);
                // Equal bytes on the re-save also cover the fields that AssertSameFields skips as
                // unset.
                Assert.Equal(bytes, Save(loaded));
                AssertSameFields(message, loaded, name);
            }
        }
    }
}
