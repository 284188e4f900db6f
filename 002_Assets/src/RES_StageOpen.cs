/*
 * Converts a stage-unlock response to and from a binary stream. After the optional 4-byte
 * network-order ID header, it writes an int error code, a ushort stage number and a single byte,
 * all through Serializer. GetLength sums the same three fields, plus the header when the
 * sub-message flag is off.
 */
using RENVIVIA;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class RES_StageOpen : IMessage
{
    public const  int nMsgID = 180515290;
    
    public int  nErrCode;
    public ushort  nUnlockStage;
    /// <summary>
    /// The one-byte field is stored with SaveByte and LoadByte, so its values range from 0 to 255.
    /// </summary>
    public byte  nOpenMoneyType;
    
    bool bSubMessageFlag = false;
    public RES_StageOpen()
    {
        bSubMessageFlag  = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        // The error code comes first in the body, so a reader can inspect it before the remaining
        // fields.
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetUShortLength(nUnlockStage);
        nLength += Serializer.GetByteLength(nOpenMoneyType);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUShort(stream, nUnlockStage);
        Serializer.SaveByte(stream, nOpenMoneyType);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("RES_StageOpen.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(stream);
        nUnlockStage = (ushort)Serializer.LoadShort(stream);
        nOpenMoneyType = Serializer.LoadByte(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
