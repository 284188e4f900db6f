/*
 * Encodes one record of a level ID, a medal byte and a boolean, with the usual optional message ID
 * header in front. Besides standing alone, instances are read and written as list entries of
 * RES_AdvanceLevelList through Serializer's message helpers. GetLength, Save and Load must keep
 * the order enterLevelID, enterMedal, isGetMedal.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_AdvanceEnter : IMessage
{
    public const int nMsgID = 10354;

    private bool bSubMessageFlag;
    public short enterLevelID;
    /// <summary>
    /// One byte, so values range from 0 to 255.
    /// </summary>
    public byte enterMedal;
    public bool isGetMedal;

    public RES_AdvanceEnter()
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

        nTotalSize += Serializer.GetShortLength(this.enterLevelID);

        nTotalSize += Serializer.GetByteLength(this.enterMedal);

        nTotalSize += Serializer.GetBooleanLength(this.isGetMedal);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveShort(stream, this.enterLevelID);

        Serializer.SaveByte(stream, this.enterMedal);

        Serializer.SaveBoolean(stream, this.isGetMedal);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The check throws RENVIVIAException rather than reading fields from a message of
            // another type.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_AdvanceEnter.Load() - Invalid message identifier");
            }
        }

        this.enterLevelID = Serializer.LoadShort(stream);

        this.enterMedal = Serializer.LoadByte(stream);

        this.isGetMedal = Serializer.LoadBoolean(stream);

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
