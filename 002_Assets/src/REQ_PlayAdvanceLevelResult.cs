/*
 * Encodes the result a client reports after playing a level: completion, score, medal, the
 * consumed items and an embedded in-game statistics message. The consumed-item list is
 * conditional. A count is always written, but the items after it appear only when
 * isItemConsumeOnLevelStart is false, and GetLength, Save and Load all test that flag the same
 * way. The statistics message is nested at the end through Serializer's message helpers.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_PlayAdvanceLevelResult : IMessage
{
    public const int nMsgID = 10370;

    private bool bSubMessageFlag;
    public short levelId;
    public bool isComplete;
    public int score;
    public byte medal;
    public bool isItemConsumeOnLevelStart;
    /// <summary>
    /// Load fills this from the stream; Save writes lstConsumProp.Count in its place instead of
    /// this field.
    /// </summary>
    public short consumPropCount;
    /// <summary>
    /// Each item travels as a short, not as the enum's underlying type.
    /// </summary>
    public List<CommonRewardType> lstConsumProp = new List<CommonRewardType>();
    public RENVIVIAInGameStat inGameStat;

    public REQ_PlayAdvanceLevelResult()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {   
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }   

        nTotalSize += Serializer.GetShortLength(this.levelId);

        nTotalSize += Serializer.GetBooleanLength(this.isComplete);

        nTotalSize += Serializer.GetIntLength(this.score);

        nTotalSize += Serializer.GetByteLength(this.medal);

        nTotalSize += Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);

        nTotalSize += Serializer.GetShortLength(this.consumPropCount);

        // Items are sized only when they will be written; with the flag true, only the count field
        // is counted.
        if (!this.isItemConsumeOnLevelStart)
        {
            foreach (CommonRewardType item in this.lstConsumProp )
            {
                nTotalSize += Serializer.GetShortLength((short)item);
            }
        }

        nTotalSize += Serializer.GetMessageLength(this.inGameStat);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {   
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }   

        Serializer.SaveShort(stream, this.levelId);

        Serializer.SaveBoolean(stream, this.isComplete);

        Serializer.SaveInt(stream, this.score);

        Serializer.SaveByte(stream, this.medal);

        Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);

        // The count is cast to short, so it only carries lists of up to 32767 items.
        Serializer.SaveShort(stream, (short)this.lstConsumProp.Count);

        if (!this.isItemConsumeOnLevelStart)
        {
            foreach (CommonRewardType item in this.lstConsumProp)
            {
                Serializer.SaveShort(stream, (short)item);
            }
        }

        Serializer.SaveMessage(stream, inGameStat);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_PlayAdvanceLevelResult.Load() - Invalid message identifier");
            }
        }

        this.levelId = Serializer.LoadShort(stream);

        this.isComplete = Serializer.LoadBoolean(stream);

        this.score = Serializer.LoadInt(stream);

        this.medal = Serializer.LoadByte(stream);

        this.isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);

        this.consumPropCount = Serializer.LoadShort(stream);

        // Example: with the flag true and a count of 3, no items are read and the next bytes go to
        // inGameStat, while the 3 still lands in consumPropCount.
        if (!this.isItemConsumeOnLevelStart)
        {
            for (int i = 0; i < this.consumPropCount; i++)
            {
                // Items are appended, so loading into an instance whose list already holds items
                // keeps the old ones in front.
                CommonRewardType lstConsumPropItem = (CommonRewardType)Serializer.LoadShort(stream);
                this.lstConsumProp.Add(lstConsumPropItem);
            }
        }

        // A new stat object is created first so LoadMessage has an instance to fill.
        this.inGameStat = new RENVIVIAInGameStat();
        Serializer.LoadMessage(stream, inGameStat);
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
