//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Carries message ID 10836: a nested userPetInfoClientBean followed by disHp. The bean serializes
/// itself through its own GetLength, Save and Load. This class places the bean's bytes right after
/// the optional ID header, so the bean's encoding decides where disHp starts. There is no
/// error-code branch, and every field is always present.
/// </summary>
public sealed class RES_PetResetInfo : IMessage
{
    public const int nMsgID = 10836;
    private bool bSubMessageFlag = false;

    /// <summary>
    /// Created together with the instance and filled in place by Load; GetLength, Save and Load all
    /// dereference it, so setting it to null would make them throw.
    /// </summary>
    public UserPetInfoClientBean userPetInfoClientBean = new UserPetInfoClientBean();

    public short disHp;

    public RES_PetResetInfo()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_PetResetInfo.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_PetResetInfo.nMsgID);
        // The bean reports its own size, which keeps this total in step with whatever its Save
        // writes.
        nLen+=userPetInfoClientBean.GetLength();
        nLen+=Serializer.GetShortLength(disHp);
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_PetResetInfo.nMsgID));
        userPetInfoClientBean.Save(stream);
        Serializer.SaveShort(stream, disHp);
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_PetResetInfo.nMsgID)
                throw new RENVIVIAException("RES_PetResetInfo.Load() - Invalid message identifier");
        }
        userPetInfoClientBean.Load(stream);
        // Read straight after the bean, so any change to the bean's layout shifts where this short
        // is found.
        disHp=Serializer.LoadShort(stream);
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
