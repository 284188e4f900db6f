/*
 * Encodes the treasure-box open request: an optional 4-byte network-order message ID, then
 * nUserNo, discountEventKey and chanceEventKey in that order. GetLength sums the same pieces Save
 * writes, and Load reads them back in the same sequence, so adding a field means touching all
 * three methods at the same position.
 */
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class REQ_V120_TreasureBoxOpen : IMessage
{
    public const int nMsgID = 241999274;
    /// <summary>
    /// Set to true to omit the ID header; the flag must match on both sides of the exchange or Load
    /// reads the header bytes as part of nUserNo.
    /// </summary>
    private bool bSubMessageFlag;
    public long nUserNo;
    public long discountEventKey;
    public long chanceEventKey;
    
    public REQ_V120_TreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );
        nLen += Serializer.GetLongLength( nUserNo );
        nLen += Serializer.GetLongLength( discountEventKey );
        nLen += Serializer.GetLongLength( chanceEventKey );
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        Serializer.SaveLong( stream, nUserNo );
        Serializer.SaveLong(stream, discountEventKey);
        Serializer.SaveLong(stream, chanceEventKey);
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "REQ_V120_TreasureBoxOpen.Load() - Invalid message identifier" );
        }

        nUserNo = Serializer.LoadLong( stream );
        discountEventKey = Serializer.LoadLong(stream);
        chanceEventKey = Serializer.LoadLong(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
