/*
 * Serializes a list of ActivityInfo records under message id 10721. After the optional int header
 * comes an int count, then for each activity a fixed sequence: id, name, start and end times, a
 * one-byte type and its int type value, and two text strings. Next come a one-byte reward count
 * with short-id/int-amount pairs, a one-byte goto type, goto args, background id, two booleans and
 * progress. GetLength, Save and Load each spell out this sequence, so a field added or moved in
 * one must change identically in the other two.
 */
using System.IO;
using System;
using RENVIVIA;
using RENVIVIA.Translator;
using System.Collections.Generic;

public class RES_V236_ActivityInfo : IMessage
{
    public const int nMsgID = 10721;
    private bool bSubMessageFlag;

    public List<ActivityInfo> activityList;

    public RES_V236_ActivityInfo()
        : base()
    {
        this.bSubMessageFlag = false;
        // Created here so GetLength and Save can iterate it even before any Load.
        activityList = new List<ActivityInfo>();
    }

    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        // The activity count is a full int, unlike the one-byte reward count inside each activity.
        nLength += Serializer.GetIntLength(activityList.Count);
        foreach (ActivityInfo activityInfo in activityList)
        {
            nLength += Serializer.GetIntLength(activityInfo.getId());
            nLength += Serializer.GetStringLength(activityInfo.getName(), "utf-8");
            nLength += Serializer.GetLongLength(activityInfo.getStartTime());
            nLength += Serializer.GetLongLength(activityInfo.getEndTime());
            nLength += Serializer.GetByteLength(activityInfo.getType());
            nLength += Serializer.GetIntLength(activityInfo.getTypeValue());
            nLength += Serializer.GetStringLength(activityInfo.getContent(), "utf-8");
            nLength += Serializer.GetStringLength(activityInfo.getDetailContent(), "utf-8");
            // Narrowed to a byte exactly as Save writes it, so each activity should hold at most
            // 255 rewards for Load to read them all back.
            byte rewardSize = (byte)activityInfo.getRewardList().Count;
            nLength += Serializer.GetByteLength(rewardSize);
            List<ActivityInfo.RewardInfo> rewardInfos = activityInfo.getRewardList();
            for (int i = 0; i < rewardInfos.Count; i++)
            {
                nLength += Serializer.GetShortLength(rewardInfos[i].id);//goodsid
                nLength += Serializer.GetIntLength(rewardInfos[i].Amount);//number        
            }
            // gotoType is stored as an int but travels as one byte, so only its low eight bits are
            // counted, written and read.
            nLength += Serializer.GetByteLength((byte)activityInfo.getGotoType());
            nLength += Serializer.GetStringLength(activityInfo.getGotoTypeArgs(), "utf-8");
            nLength += Serializer.GetStringLength(activityInfo.getBackgroundID(), "utf-8");
            nLength += Serializer.GetBooleanLength(activityInfo.getIsRewardCanReceive());
            nLength += Serializer.GetBooleanLength(activityInfo.getAlreadyReceive());
            nLength += Serializer.GetIntLength(activityInfo.getProgress());

        }
        return nLength;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
    public override void Load(BinaryReader LoadStream)
    {
        if (!this.bSubMessageFlag)
        {
            int nMessageID = Serializer.LoadInt(LoadStream);
            if (nMessageID != nMsgID)
                throw new RENVIVIAException("RES_V236_ActivityInfo.Load() - Invalid message identifier");
        }

        // Cleared before reading so a reused response holds only the activities from this stream.
        this.activityList.Clear();
        // A count of 0, or a negative one, skips the loop and leaves activityList empty.
        int activityNum = Serializer.LoadInt(LoadStream);//活动数量
        for (int length1 = 0; length1 < activityNum; length1++)
        {
            ActivityInfo activityInfo = new ActivityInfo();
            activityInfo.setId(Serializer.LoadInt(LoadStream));
            activityInfo.setName(Serializer.LoadString(LoadStream, "utf-8"));
            activityInfo.setStartTime(Serializer.LoadLong(LoadStream));
            activityInfo.setEndTime(Serializer.LoadLong(LoadStream));
            // LoadByte yields 0 to 255, so the widened int always fits the byte that getType later
            // returns.
            activityInfo.setType(Serializer.LoadByte(LoadStream));
            activityInfo.setTypeValue(Serializer.LoadInt(LoadStream));
            activityInfo.setContent(Serializer.LoadString(LoadStream, "utf-8"));
            activityInfo.setDetailContent(Serializer.LoadString(LoadStream, "utf-8"));
            byte skillAddMoneyRewardsSize = Serializer.LoadByte(LoadStream);//RewardInfo的长度
            List<ActivityInfo.RewardInfo> rewardInfos = new List<ActivityInfo.RewardInfo>();
            for (int a = 0; a < skillAddMoneyRewardsSize; a++)
            {
                // Both fields are assigned before Add, as C# requires for an unassigned struct
                // local; any new RewardInfo field must be loaded here too.
                ActivityInfo.RewardInfo rewardInfo;
                rewardInfo.id = Serializer.LoadShort(LoadStream);//goodsid
                rewardInfo.Amount = Serializer.LoadInt(LoadStream);//number
                rewardInfos.Add(rewardInfo);
            }
            // Each activity gets its own new list, so no two loaded activities share reward
            // storage.
            activityInfo.setRewardList(rewardInfos);

            activityInfo.setGotoType(Serializer.LoadByte(LoadStream));
            activityInfo.setGotoTypeArgs(Serializer.LoadString(LoadStream, "utf-8"));
            activityInfo.setBckgroundID(Serializer.LoadString(LoadStream, "utf-8"));
            activityInfo.setIsRewardCanReceive(Serializer.LoadBoolean(LoadStream));
            activityInfo.setAlreadyReceive(Serializer.LoadBoolean(LoadStream));
            activityInfo.setProgress(Serializer.LoadInt(LoadStream));

            activityList.Add(activityInfo);
        }
    }
    public override void Save(BinaryWriter saveStream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(saveStream, nMsgID);
        }
        // Writes exactly the sequence Load reads back, so GetLength above must total these same
        // calls.
        Serializer.SaveInt(saveStream, activityList.Count);
        foreach (ActivityInfo activityInfo in activityList)
        {
            Serializer.SaveInt(saveStream, activityInfo.getId());
            Serializer.SaveString(saveStream, activityInfo.getName(), "utf-8");
            Serializer.SaveLong(saveStream, activityInfo.getStartTime());
            Serializer.SaveLong(saveStream, activityInfo.getEndTime());
            Serializer.SaveByte(saveStream, activityInfo.getType());
            Serializer.SaveInt(saveStream, activityInfo.getTypeValue());
            Serializer.SaveString(saveStream, activityInfo.getContent(), "utf-8");
            Serializer.SaveString(saveStream, activityInfo.getDetailContent(), "utf-8");

            Serializer.SaveByte(saveStream, (byte)activityInfo.getRewardList().Count);
            for (int i = 0; i < activityInfo.getRewardList().Count; i++)
            {
                Serializer.SaveShort(saveStream, activityInfo.getRewardList()[i].id);
                Serializer.SaveInt(saveStream, activityInfo.getRewardList()[i].Amount);
            }
            Serializer.SaveByte(saveStream, (byte)activityInfo.getGotoType());
            Serializer.SaveString(saveStream, activityInfo.getGotoTypeArgs(), "utf-8");
            Serializer.SaveString(saveStream, activityInfo.getBackgroundID(), "utf-8");

            Serializer.SaveBoolean(saveStream, activityInfo.getIsRewardCanReceive());
            Serializer.SaveBoolean(saveStream, activityInfo.getAlreadyReceive());
            Serializer.SaveInt(saveStream, activityInfo.getProgress());
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

}
