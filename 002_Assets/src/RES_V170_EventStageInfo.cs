/*
 * Response describing one event stage: its sequence number, joined and division flags, a map from
 * UInt32 key to RENVIVIARangedValue, and begin and end times as UInt64. The map is encoded as a
 * four-byte count followed by key and nested-message pairs. The nested values are measured,
 * written and read through the Serializer message calls. GetLength, Save and Load share one field
 * order, so a field added to one must go into the same place in all three.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
using System.Collections.Generic;

public sealed class RES_V170_EventStageInfo : IMessage
{
	public const int nMsgID = 82251354;

    private bool bSubMessageFlag;

	public System.UInt32 eventStageSeq;
    public System.Boolean isJoined;
    public System.Boolean hasDivision;
    public Dictionary<System.UInt32, RENVIVIARangedValue> rankingDivisionMap = new Dictionary<System.UInt32, RENVIVIARangedValue>();
    public System.UInt64 beginDateTime;
    public System.UInt64 endDateTime;

	public RES_V170_EventStageInfo()
	{
        bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
	
	public override int GetLength()
	{
		int length = 0;

		if( !bSubMessageFlag )
		{
			length += Serializer.GetIntLength(nMsgID);
		}

		length += Serializer.GetUIntLength( eventStageSeq );
		length += Serializer.GetBooleanLength( isJoined );
		length += Serializer.GetBooleanLength( hasDivision );
		// Four bytes for the map count Save writes. Each entry then adds its key size plus the
		// nested message's length, and an empty map costs only these 4.
		length += 4;
		foreach( KeyValuePair<System.UInt32, RENVIVIARangedValue> pair in rankingDivisionMap )
		{
			length += Serializer.GetUIntLength( pair.Key );
			length += Serializer.GetMessageLength( pair.Value );
		}
		length += Serializer.GetULongLength( beginDateTime );
		length += Serializer.GetULongLength( endDateTime );

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		Serializer.SaveUInt( stream, eventStageSeq);
		Serializer.SaveBoolean( stream, isJoined );
		Serializer.SaveBoolean( stream, hasDivision );
		stream.Write(System.Net.IPAddress.HostToNetworkOrder( rankingDivisionMap.Count ));
		// Entries go out in the dictionary's enumeration order. Load rebuilds the map by key, so
		// that order carries no meaning for the reader.
		foreach( KeyValuePair<System.UInt32, RENVIVIARangedValue> pair in rankingDivisionMap )
		{
			Serializer.SaveUInt( stream, pair.Key );
			Serializer.SaveMessage( stream, pair.Value );
		}
		Serializer.SaveULong( stream, beginDateTime );
		Serializer.SaveULong( stream, endDateTime );
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V170_EventStageInfo.nMsgID)
            {
				throw new RENVIVIAException("RES_V170_EventStageInfo.Load() - Invalid message identifier");
            }
		}

		eventStageSeq = Serializer.LoadUInt(stream);
		isJoined = Serializer.LoadBoolean(stream);
		hasDivision = Serializer.LoadBoolean(stream);
		rankingDivisionMap.Clear();{
			int nSize = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			for( int i=0; i < nSize; i++)
			{
				// The key is read first, then a new RENVIVIARangedValue is created and passed to
				// LoadMessage, mirroring Save's key-then-value order.
				KeyValuePair<System.UInt32, RENVIVIARangedValue> pair = new KeyValuePair<System.UInt32, RENVIVIARangedValue>(Serializer.LoadUInt(stream), new RENVIVIARangedValue());
				Serializer.LoadMessage(stream, pair.Value);
				// Dictionary.Add throws when a key repeats, so a payload with a duplicate key
				// fails to load instead of overwriting the earlier entry.
				rankingDivisionMap.Add(pair.Key, pair.Value);
			}
		}
		// Both times are read after the map, as Save wrote them. Reading them before the map would
		// misalign every following byte.
		beginDateTime = Serializer.LoadULong(stream);
		endDateTime = Serializer.LoadULong(stream);
	}
	
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
	
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
