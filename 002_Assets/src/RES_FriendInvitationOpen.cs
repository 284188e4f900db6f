/*
 * A response mostly filled on the reading side. Load takes two bean lists, each prefixed by a
 * count byte, and sorts the second by inviteValue. It then reads maxInviteNum, startDate, endDate
 * and bShowGanEn in that order. GetLength and Save handle the identifier under the sub-message
 * flag.
 */
using System.Collections.Generic;
using System.Net;
using System.IO;
using RENVIVIA.Translator;

public sealed class RES_FriendInvitationOpen : RENVIVIA.IMessage
{
    public const int nMsgID = 11201;
    bool bSubMessageFlag;
    public List<FriendInviteRewardReceiveBean> friendInviteRewardReceiveBeanList = new List<FriendInviteRewardReceiveBean>();
    public List<FriendInviteRewardBean> friendInviteRewardBeanList = new List<FriendInviteRewardBean>();
    public int maxInviteNum;
    public long startDate;
    public long endDate;
    public bool bShowGanEn;

    public RES_FriendInvitationOpen()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (!bSubMessageFlag)
        {
            nLen += Serializer.GetIntLength(nMsgID);
        }

        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_FriendInvitationOpen.Load() - Invalid message identifier");
            }
        }

        // A single byte counts each list, so each holds at most 255 beans. Every bean reads its
        // own bytes through its Load.
        byte lstFriendInviteRewardReceiveCount = Serializer.LoadByte(stream);
        // Clearing before adding means a reused object holds only the beans from this read.
        friendInviteRewardReceiveBeanList.Clear();
        for (int i = 0; i < lstFriendInviteRewardReceiveCount; i++)
        {
            FriendInviteRewardReceiveBean item = new FriendInviteRewardReceiveBean();
            item.Load(stream);
            friendInviteRewardReceiveBeanList.Add(item);
        }

        byte lstFriendInviteRewardCount = Serializer.LoadByte(stream);
        friendInviteRewardBeanList.Clear();
        for (int i = 0; i < lstFriendInviteRewardCount; i++)
        {
            FriendInviteRewardBean item = new FriendInviteRewardBean();
            item.Load(stream);
            friendInviteRewardBeanList.Add(item);
        }
        // Sorts ascending by inviteValue; for example, values 10, 3, 5 end up as 3, 5, 10.
        // List.Sort is not stable, so beans with equal inviteValue may come out in any order.
        friendInviteRewardBeanList.Sort((FriendInviteRewardBean d1, FriendInviteRewardBean d2) => { 
            if (d1.inviteValue < d2.inviteValue) {
                return -1;
            } 
            else if (d1.inviteValue > d2.inviteValue) {
                return 1;
            } 
            else {
                return 0;
            }
        });
        // These scalars sit after both lists, so each bean's Load must consume exactly its own
        // bytes, or these values come from the wrong offset.
        maxInviteNum = Serializer.LoadInt(stream);
        startDate = Serializer.LoadLong(stream);
        endDate = Serializer.LoadLong(stream);
        bShowGanEn = Serializer.LoadBoolean(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
