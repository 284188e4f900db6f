/*
 * A request laid out as identifier, long nUserNo, unsigned short nUnlockStage. This is the same
 * layout as REQ_StageOpen without its trailing money-type byte. GetLength, Save and Load each
 * handle the identifier only while the sub-message flag is false, then the two fields in order.
 */
using System.IO;
using RENVIVIA.Translator;
using System.Net;

public sealed class REQ_StageOpenEnableInfo : RENVIVIA.IMessage
{
	public const int nMsgID = 230570922;
	bool bSubMessageFlag;
	public long nUserNo;
	public ushort nUnlockStage;

    public REQ_StageOpenEnableInfo()
    {
        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return REQ_StageOpenEnableInfo.nMsgID;
    }

    override public int GetLength()
    {
        int nLen = 0;
        // With the flag set, the message is its body alone, so the length is just the long plus
        // the ushort.
        if (!bSubMessageFlag)
        {
            nLen += Serializer.GetIntLength(REQ_StageOpenEnableInfo.nMsgID);
        }

        nLen += Serializer.GetLongLength(nUserNo);
        nLen += Serializer.GetUShortLength(nUnlockStage);

        return nLen;
    }

    override public void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(REQ_StageOpenEnableInfo.nMsgID));
        }

        Serializer.SaveLong(stream, nUserNo);
        // Save's order must mirror Load, which reads nUserNo and then nUnlockStage. Swapping
        // either side shifts every later byte.
        Serializer.SaveUShort(stream, nUnlockStage);
    }

    override public void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != REQ_StageOpenEnableInfo.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_StageOpenEnableInfo.Load() - Invalid message identifier");
            }
        }
        // The fields are read only after the identifier check has passed, or straight away when
        // the flag skips it.
        nUserNo = Serializer.LoadLong(stream);
        nUnlockStage = Serializer.LoadUShort(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
