using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        static byte[] Save(IMessage message)
        {
            var ms = new MemoryStream();
            message.Save(new BinaryWriter(ms));
            return ms.ToArray();
        }

        static T Load<T>(byte[] bytes) where T : IMessage, new()
        {
            var message = new T();
            message.Load(new BinaryReader(new MemoryStream(bytes)));
            return message;
        }

        [Fact]
        public void MessageWithListsAndNestedMessagesLoadsBackWhatItSaved()
        {
            var req = new REQ_V140_EventPlayLevelResult
            {
                nUserNo = 1234567890123L, nTxId = -5, displayName = "Brown", pictureUrl = null,
                nPlayLevel = 65000, isComplete = true, nMedal = 3, nScore = 4000000000u, isChargeHeartAndItem = true,
            };
            req.lstUserItem[7] = new USER_ITEM { nItemCode = 77, nItemType = CommonRewardType.CRT_HAMMER, nItemSeq = 2, nRemainCount = 9 };
            req.lstUserItem[8] = new USER_ITEM { nItemCode = 88, nItemType = CommonRewardType.CRT_MAGIC_HAND, nItemSeq = 1, nRemainCount = 1 };
            req.buyGameItemCodeList.AddRange(new ushort[] { 1, 300 });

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
            Assert.Equal(new ushort[] { 7, 8 }, back.lstUserItem.Keys);
            Assert.Equal(CommonRewardType.CRT_MAGIC_HAND, back.lstUserItem[8].nItemType);
            Assert.Equal(9u, back.lstUserItem[7].nRemainCount);
            Assert.Equal(bytes, Save(back));
        }

        [Fact]
        public void IntegersGoOnTheWireInNetworkOrder()
        {
            var item = new USER_ITEM { nItemCode = 0x0102030405060708L, nItemType = (CommonRewardType)0x0A0B, nItemSeq = 0x0C, nRemainCount = 0x0D0E0F10 };
            byte[] bytes = Save(item);
            Assert.Equal(new byte[] { 0x02, 0x3E, 0x20, 0x3A }, bytes[0..4]); // nMsgID 37625914
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 }, bytes[4..]);
        }

        [Fact]
        public void LoadOfAnotherMessagesBytesThrows()
        {
            byte[] bytes = Save(new USER_ITEM());
            var ex = Assert.Throws<RENVIVIAException>(() => Load<REQ_V140_EventPlayLevelResult>(bytes));
            Assert.Contains("Invalid message identifier", ex.Message);
        }

        [Fact]
        public void ChineseTextRoundTrips()
        {
            var req = new REQ_V140_EventPlayLevelResult { displayName = "布朗熊的关卡", pictureUrl = "" };
            byte[] bytes = Save(req);
            Assert.Equal(req.GetLength(), bytes.Length);
            var back = Load<REQ_V140_EventPlayLevelResult>(bytes);
            Assert.Equal("布朗熊的关卡", back.displayName);
            Assert.Equal("", back.pictureUrl);
        }
    }
}
