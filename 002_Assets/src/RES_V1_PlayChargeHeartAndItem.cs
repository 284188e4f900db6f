/*
 * Converts a heart-and-item charge response to and from a binary stream. After the optional 4-byte
 * network-order ID header, it writes two shorts, the level and the heart count, through
 * Serializer. GetLength sums the same terms.
 */
using RENVIVIA;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class RES_V1_PlayChargeHeartAndItem : IMessage
{
    public const  int nMsgID = 66216122;
    
    /// <summary>
    /// Level precedes heart in Save and in Load. Both are shorts, so a mismatched order would load
    /// swapped values without error.
    /// </summary>
    public short  nPlayLevel;
    public short  nHeart;
    
    bool bSubMessageFlag = false;
    public RES_V1_PlayChargeHeartAndItem()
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
        nLength += Serializer.GetShortLength(nPlayLevel);
        nLength += Serializer.GetShortLength(nHeart);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveShort(stream, nPlayLevel);
        Serializer.SaveShort(stream, nHeart);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            // The header is converted from network order and checked before either field is read.
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("RES_V1_PlayChargeHeartAndItem.Load() - Invalid message identifier");
            }
        }
        nPlayLevel = Serializer.LoadShort(stream);
        nHeart = Serializer.LoadShort(stream);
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
