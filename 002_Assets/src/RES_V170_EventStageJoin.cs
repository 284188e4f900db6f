/*
 * Response to a join request holding two UInt32 values, a result code and a division ID. With the
 * sub-message flag false, the message ID comes first and Load throws RENVIVIAException if it
 * differs from nMsgID. With the flag true, only the two values are measured, written and read.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V170_EventStageJoin : IMessage
{
	public const int nMsgID = 200401130;

    private bool bSubMessageFlag;

	public System.UInt32 resultCode;
    public System.UInt32 myDivisionId;

	public RES_V170_EventStageJoin()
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

		length += Serializer.GetUIntLength( resultCode );
		length += Serializer.GetUIntLength( myDivisionId );

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if( !bSubMessageFlag )
		{
			stream.Write( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		Serializer.SaveUInt( stream, resultCode);
		Serializer.SaveUInt( stream, myDivisionId);
	}


	public override void Load(BinaryReader stream)
	{
		if( !bSubMessageFlag )
		{			
			int nRecvMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );
            if (nRecvMsgID != RES_V170_EventStageJoin.nMsgID)
            {
				throw new RENVIVIAException("RES_V170_EventStageJoin.Load() - Invalid message identifier");
            }
		}

		// The result code comes before the division ID, matching Save. Since both are UInt32,
		// swapping the order on one side would not fail, it would silently exchange the two
		// values.
		resultCode = Serializer.LoadUInt(stream);
		myDivisionId = Serializer.LoadUInt(stream);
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
