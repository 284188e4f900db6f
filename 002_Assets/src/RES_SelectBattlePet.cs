//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Carries the reply to message ID 10845: an int error code and, only when it is zero, pet_id.
/// GetLength, Save and Load share that condition and the optional ID header controlled by
/// bSubMessageFlag. A failed reply therefore holds nothing but the code.
/// </summary>
public sealed class RES_SelectBattlePet : IMessage
{
    public const int nMsgID = 10845;
    private bool bSubMessageFlag = false;

    /// <summary>
    /// When nonzero, pet_id is neither written nor read.
    /// </summary>
    public int nErrCode;

    public short pet_id;

    public RES_SelectBattlePet()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_SelectBattlePet.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_SelectBattlePet.nMsgID);
        nLen+=Serializer.GetIntLength(nErrCode);
        // Counted only on success, matching Save's branch.
        if( this.nErrCode == 0 )
        {
        nLen+=Serializer.GetShortLength(pet_id);
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_SelectBattlePet.nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        if( this.nErrCode == 0)
        {
        Serializer.SaveShort(stream, pet_id);
        } // end if is ok
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A different ID throws before nErrCode is read, so neither field changes.
            if (nMsgID != RES_SelectBattlePet.nMsgID)
                throw new RENVIVIAException("RES_SelectBattlePet.Load() - Invalid message identifier");
        }
        nErrCode=Serializer.LoadInt(stream);
        // Decided by the code just read, so pet_id keeps its prior value on an error reply.
        if( nErrCode == 0)
        {
        pet_id=Serializer.LoadShort(stream);
        } // end if is ok
        return;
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
