/*
 * Decodes the single-box open result. After the optional network-order message ID come nErrCode as
 * an int, the reward type and amount as unsigned shorts, then nRuby and nFriendsCoin as unsigned
 * ints. GetLength adds the same five encodings in the order Save writes them.
 */
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_V120_TreasureBoxOpen : IMessage
{
    public const int nMsgID = 223752506;
    private bool bSubMessageFlag;
    public int nErrCode;
    /// <summary>
    /// Travels as a ushort, so Save keeps only the low 16 bits of the enum value and Load casts the
    /// ushort straight back to CommonRewardType.
    /// </summary>
    public CommonRewardType nRewardType;
    public ushort nRewardAmount;
    public uint nRuby;
    public uint nFriendsCoin;
    
    public RES_V120_TreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );
        nLen += Serializer.GetIntLength( nErrCode );
        nLen += Serializer.GetUShortLength( ( ushort )nRewardType );
        nLen += Serializer.GetUShortLength( nRewardAmount );
        nLen += Serializer.GetUIntLength( nRuby );
        nLen += Serializer.GetUIntLength( nFriendsCoin );
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        Serializer.SaveInt( stream, nErrCode );
        Serializer.SaveUShort( stream,( ushort )nRewardType );
        Serializer.SaveUShort( stream,nRewardAmount );
        Serializer.SaveUInt( stream, nRuby );
        Serializer.SaveUInt( stream, nFriendsCoin );
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "RES_V120_TreasureBoxOpen.Load() - Invalid message identifier" );
        }

        nErrCode = Serializer.LoadInt( stream );
        nRewardType = ( CommonRewardType )Serializer.LoadUShort( stream );
        // Fields are read strictly in Save's order; swapping any two here would misplace every
        // later value.
        nRewardAmount = Serializer.LoadUShort( stream );
        nRuby = Serializer.LoadUInt(stream);
        nFriendsCoin = Serializer.LoadUInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
