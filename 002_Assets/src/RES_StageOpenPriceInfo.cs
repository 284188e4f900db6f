/*
 * Decodes a map from ushort keys to STAGE_OPEN_PRICEINFO_LIST entries. After the optional message
 * ID, the entry count goes out as a 2-byte network-order short. Each key then follows through
 * Serializer.SaveUShort, and each value as a nested message through SaveMessage and LoadMessage;
 * GetLength gets the nested sizes from GetMessageLength.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_StageOpenPriceInfo : IMessage
{
    public const int nMsgID = 223524026;
    private bool bSubMessageFlag;
    public Dictionary<ushort, STAGE_OPEN_PRICEINFO_LIST> mapStageOpenPrice = new Dictionary< ushort, STAGE_OPEN_PRICEINFO_LIST>();
    
    public RES_StageOpenPriceInfo()
    {
        bSubMessageFlag = false;
    }
    public override int GetID() { return nMsgID; }
    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );

        // Two bytes for the short count written in Save.
        nLen += 2;
        foreach( KeyValuePair<ushort, STAGE_OPEN_PRICEINFO_LIST> pair in mapStageOpenPrice )
        {
            nLen += Serializer.GetUShortLength( pair.Key );
            nLen += Serializer.GetMessageLength( pair.Value );
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if( !bSubMessageFlag )
            stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );

        // The count is cast to short and only its low 16 bits are written; Load reads it back with
        // ReadInt16, so both ends agree on a 16-bit count.
        stream.Write( IPAddress.HostToNetworkOrder( ( short )mapStageOpenPrice.Count ) );
        foreach( KeyValuePair<ushort, STAGE_OPEN_PRICEINFO_LIST> pair in mapStageOpenPrice )
        {
            Serializer.SaveUShort( stream, pair.Key );
            Serializer.SaveMessage( stream, pair.Value );
        }
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;
        int nCount;

        if( !bSubMessageFlag )
        {
            nTmp = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if( nTmp != nMsgID )
                throw new RENVIVIAException( "RES_StageOpenPriceInfo.Load() - Invalid message identifier" );
        }

        // Entries are rebuilt from scratch, and Dictionary.Add throws ArgumentException if the
        // stream repeats a key.
        mapStageOpenPrice.Clear();
        nCount = IPAddress.NetworkToHostOrder( stream.ReadInt16() );
        for( int i = 0; i < nCount; ++i )
        {
            ushort key = Serializer.LoadUShort( stream );
            STAGE_OPEN_PRICEINFO_LIST value = new STAGE_OPEN_PRICEINFO_LIST();
            Serializer.LoadMessage( stream, value );
            mapStageOpenPrice.Add( key, value );
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
