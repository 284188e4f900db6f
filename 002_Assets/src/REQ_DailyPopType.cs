/*
 * Builds a request that carries one user number. GetLength, Save and Load share one layout: an
 * optional 4-byte message ID in network byte order, then nUserNo. The sub-message flag decides
 * whether that ID is present.
 */
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class REQ_DailyPopType : IMessage
{
    public const int nMsgID = 227781274;
    /// <summary>
    /// When true, all three of GetLength, Save and Load skip the ID header, and they must see the
    /// same flag or every later field is off by four bytes.
    /// </summary>
    private bool bSubMessageFlag;
    public long nUserNo;
    
    public REQ_DailyPopType()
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
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        Serializer.SaveLong( stream, nUserNo );
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            // A mismatched ID means the bytes belong to another message, so Load throws before
            // reading nUserNo.
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "REQ_DailyPopType.Load() - Invalid message identifier" );
        }

        nUserNo = Serializer.LoadLong( stream );
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
