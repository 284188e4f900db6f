/*
 * Decodes whether a treasure box can be opened and at what price. After the optional network-order
 * message ID come discountEventKey and chanceEventKey as longs, nOpenPrice and
 * nDiscountedOpenPrice as unsigned shorts, then openNum and openCount as shorts. The two event
 * keys have the same names and type as the keys in REQ_V120_TreasureBoxOpen and
 * REQ_OneKeyTreasureBoxOpen.
 */
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_V120_TreasureBoxOpenEnableInfo : IMessage
{
    public const int nMsgID = 194357418;
    private bool bSubMessageFlag;
    public long discountEventKey;
    public long chanceEventKey;
    /// <summary>
    /// nOpenPrice and nDiscountedOpenPrice are unsigned 16-bit values, so each ranges from 0 to
    /// 65535 on the wire.
    /// </summary>
    public ushort nOpenPrice;
    public ushort nDiscountedOpenPrice;
    /// <summary>
    /// openNum and openCount are signed shorts, written and read with SaveShort and LoadShort,
    /// covering -32768 to 32767.
    /// </summary>
    public short openNum;
    public short openCount;
    
    public RES_V120_TreasureBoxOpenEnableInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );
        nLen += Serializer.GetLongLength( discountEventKey );
        nLen += Serializer.GetLongLength( chanceEventKey );
        nLen += Serializer.GetUShortLength( nOpenPrice );
        nLen += Serializer.GetUShortLength( nDiscountedOpenPrice );
        nLen += Serializer.GetShortLength( openNum );
        nLen += Serializer.GetShortLength( openCount );
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        Serializer.SaveLong(stream, discountEventKey);
        Serializer.SaveLong(stream, chanceEventKey);
        Serializer.SaveUShort( stream, nOpenPrice );
        Serializer.SaveUShort( stream, nDiscountedOpenPrice );
        Serializer.SaveShort(stream, openNum);
        Serializer.SaveShort(stream, openCount);
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            // A wrong ID throws before any field is assigned, so the object keeps its previous
            // values.
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "RES_V120_TreasureBoxOpenEnableInfo.Load() - Invalid message identifier" );
        }

        discountEventKey = Serializer.LoadLong(stream);
        chanceEventKey = Serializer.LoadLong(stream);
        nOpenPrice = Serializer.LoadUShort(stream);
        nDiscountedOpenPrice = Serializer.LoadUShort(stream);
        openNum = Serializer.LoadShort(stream);
        openCount = Serializer.LoadShort(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
