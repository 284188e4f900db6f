//自动生成的代码，不要修改

using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Carries the reply to message ID 10835: an error code and, on success, pet_id, pet_max_exp and a
/// list of skill IDs. The list is framed by a one-byte count followed by one short per ID.
/// GetLength, Save and Load all follow that framing inside the same nErrCode == 0 branch. With a
/// nonzero code, only the optional header and the code are sent.
/// </summary>
public sealed class RES_PetLevelUp : IMessage
{
    public const int nMsgID = 10835;
    private bool bSubMessageFlag = false;

    public int nErrCode;

    public short pet_id;

    public short pet_max_exp;

    /// <summary>
    /// Sent and received only on success; its length must fit the one-byte count.
    /// </summary>
    public List<short> skill_idList = new List < short > ();

    public RES_PetLevelUp()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_PetLevelUp.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_PetLevelUp.nMsgID);
        nLen+=Serializer.GetIntLength(nErrCode);
        if( this.nErrCode == 0 )
        {
        nLen+=Serializer.GetShortLength(pet_id);
        nLen+=Serializer.GetShortLength(pet_max_exp);
        // Counts the same one-byte count that Save writes, taken from the list's current size.
        nLen+=Serializer.GetByteLength((byte) this.skill_idList.Count);
        for(int i=0; i<this.skill_idList.Count; i++)
        {
        nLen+=Serializer.GetShortLength(this.skill_idList[i]);
        }
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_PetLevelUp.nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        if( this.nErrCode == 0)
        {
        Serializer.SaveShort(stream, pet_id);
        Serializer.SaveShort(stream, pet_max_exp);
        // The cast keeps only the low 8 bits, so the list must stay at 255 entries or fewer. With
        // 300 entries the count would read as 44, and the shorts after it would be misparsed.
        Serializer.SaveByte(stream, (byte) this.skill_idList.Count);
        for(int i=0; i<this.skill_idList.Count; i++)
        {
        Serializer.SaveShort(stream, this.skill_idList[i]);
        }
        } // end if is ok
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_PetLevelUp.nMsgID)
                throw new RENVIVIAException("RES_PetLevelUp.Load() - Invalid message identifier");
        }
        nErrCode=Serializer.LoadInt(stream);
        if( nErrCode == 0)
        {
        pet_id=Serializer.LoadShort(stream);
        pet_max_exp=Serializer.LoadShort(stream);
        // Cleared only on success, so an error reply leaves the previous skill list in place.
        this.skill_idList.Clear();
        // Held in an int, so the count ranges from 0 to 255; an empty list is a single zero byte.
        int skill_idListCount1 = Serializer.LoadByte(stream);
        for(int i=0; i<skill_idListCount1; i++)
        {
        short var_skill_id = Serializer.LoadShort(stream);
        skill_idList.Add(var_skill_id);
        }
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
