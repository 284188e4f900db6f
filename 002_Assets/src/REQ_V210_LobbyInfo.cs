/*
 * Encodes the lobby-info request: a single userNo after an optional network-order message ID. The
 * three serialization methods share the sub-message flag, and a caller must set it before calling
 * any of them so that length, writing and reading agree.
 */
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class REQ_V210_LobbyInfo : IMessage
{
    public const int nMsgID = 65046922;
    private bool bSubMessageFlag;
    public long userNo;

    public REQ_V210_LobbyInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );

        nLen += Serializer.GetLongLength(userNo);

        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        Serializer.SaveLong(stream, userNo);
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            // NetworkToHostOrder reverses the HostToNetworkOrder applied in Save, so the round
            // trip yields the same integer that is compared with nMsgID.
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "REQ_V210_LobbyInfo.Load() - Invalid message identifier" );
        }

        userNo = Serializer.LoadLong(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
