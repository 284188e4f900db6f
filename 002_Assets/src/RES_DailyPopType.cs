/*
 * Carries the server's list of popup type integers. The list travels as a 4-byte network-order
 * count followed by each value written through Serializer.SaveInt, after the usual optional
 * message ID. Load clears lstPopupType first, so a reused instance holds only the entries just
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_DailyPopType : IMessage
{
    public const int nMsgID = 77736906;
    private bool bSubMessageFlag;
    public List<int> lstPopupType = new List<int>();
    
    public RES_DailyPopType()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );

        // Fixed 4 bytes for the count that Save writes with BinaryWriter.Write(int).
        nLen += 4;
        foreach (var num in lstPopupType)
        {
            nLen += Serializer.GetIntLength(num);
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        stream.Write(IPAddress.HostToNetworkOrder(lstPopupType.Count));
        foreach (var num in lstPopupType)
        {
            Serializer.SaveInt(stream, num);
        }
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "RES_DailyPopType.Load() - Invalid message identifier" );
        }

        lstPopupType.Clear();
        int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // A count of zero leaves the list empty, and a negative count also skips the loop.
        for (int i = 0; i < num; i++)
        {
            int item = Serializer.LoadInt(stream);
            lstPopupType.Add(item);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
