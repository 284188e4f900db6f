/*
 * Decodes the one-key treasure-box result: an error code, a list of rewards, then nRuby and
 * nFriendsCoin. Each reward is written as its type cast to int followed by its amount as an
 * unsigned int, and a one-byte count comes before the list. Like its request counterpart, the
 * optional message ID goes through Serializer.SaveInt and LoadInt rather than IPAddress calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_OneKeyTreasureBoxOpen : IMessage
{
    public const int nMsgID = 11151;
    public int nErrCode;
    public List<Reward> rewardList = new List<Reward>();
    public int nRuby;
    public int nFriendsCoin;

    private bool bSubMessageFlag;
    
    public RES_OneKeyTreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!bSubMessageFlag)
        {
            num += Serializer.GetIntLength(nMsgID);
        }
        num += Serializer.GetIntLength(nErrCode);
        // One byte for the reward count that Save writes with SaveByte.
        num++;
        foreach (Reward reward in rewardList)
        {
            num += Serializer.GetIntLength((int)reward.rewardType);
            num += Serializer.GetUIntLength(reward.rewardAmount);
        }
        num += Serializer.GetIntLength(nRuby);

        return num + Serializer.GetIntLength(nFriendsCoin);
    }

    public override void Save(BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nErrCode);
        // The count is cast to byte, so only its low 8 bits are written, describing 0 to 255
        // entries; Load then reads exactly that many reward pairs.
        RENVIVIA.Translator.Serializer.SaveByte(SaveStream, (byte)rewardList.Count);
        foreach (Reward reward in rewardList)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, (int)reward.rewardType);
            RENVIVIA.Translator.Serializer.SaveUInt(SaveStream, reward.rewardAmount);
        }
        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nRuby);
        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nFriendsCoin);
    }

    public override void Load(BinaryReader LoadStream)
    {
        if (!bSubMessageFlag && RENVIVIA.Translator.Serializer.LoadInt(LoadStream) != nMsgID)
        {
            throw new RENVIVIAException("RES_V120_TreasureBoxOpen.Load() - Invalid message identifier");
        }
        nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        // Clearing first keeps a reused instance from mixing old rewards with the ones being read.
        rewardList.Clear();
        int num = RENVIVIA.Translator.Serializer.LoadByte(LoadStream);
        for (int i = 0; i < num; i++)
        {
            Reward reward = new Reward();
            // An int with no matching CommonRewardType member is still stored, as an unnamed enum
            // value.
            reward.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
            reward.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(LoadStream);
            rewardList.Add(reward);
        }
        nRuby = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        nFriendsCoin = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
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
