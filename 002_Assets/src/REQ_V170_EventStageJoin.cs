/*
 * Carries a request to join an event stage: a stage sequence number, a virtual-profile switch, and
 * two strings for a profile image URL and a nickname. GetLength, Save and Load walk these four
 * fields in one fixed order, preceded by the message ID unless the sub-message flag is set.
 * Nothing in the stream labels the fields, so a change to one of the three methods must be made in
 * the other two as well.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V170_EventStageJoin : IMessage
{
	public const int nMsgID = 97750410;

    private bool bSubMessageFlag;

	public System.UInt32 eventStageSeq;
    public System.Boolean useVirtualProfile;
    public System.String profileImageURL;
    public System.String nickname;

	public REQ_V170_EventStageJoin()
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

		// Sums the field sizes in wire order so the reported length equals the byte count Save
		// produces; both strings are measured with the same utf-8 name used to write them.
		length += Serializer.GetUIntLength( eventStageSeq );
		length += Serializer.GetBooleanLength( useVirtualProfile );
		length += Serializer.GetStringLength( profileImageURL, "utf-8" );
		length += Serializer.GetStringLength( nickname, "utf-8" );

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		// Write order is sequence, switch, URL, nickname; Load reads back in exactly this order.
		Serializer.SaveUInt( stream, eventStageSeq);
		Serializer.SaveBoolean( stream, useVirtualProfile );
		Serializer.SaveString( stream, profileImageURL, "utf-8" );
		Serializer.SaveString( stream, nickname, "utf-8" );
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != REQ_V170_EventStageJoin.nMsgID)
            {
				throw new RENVIVIAException("REQ_V170_EventStageJoin.Load() - Invalid message identifier");
            }
		}

		// Reading the strings in the opposite order would not fail, it would just swap the URL and
		// the nickname, so the order must match Save exactly.
		eventStageSeq = Serializer.LoadUInt(stream);
		useVirtualProfile = Serializer.LoadBoolean(stream);
		profileImageURL = Serializer.LoadString(stream, "utf-8");
		nickname = Serializer.LoadString(stream, "utf-8");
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
