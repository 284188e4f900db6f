/*
 * Carries a single user number as a request message. GetLength, Save and Load each handle the
 * optional identifier header first, then the one long field.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V140_EventStageReward : IMessage
{
	public const int nMsgID = 8467802;
	private bool bSubMessageFlag;
	public long userNo;

	public REQ_V140_EventStageReward()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nRtnLength	= 0;

		if (!bSubMessageFlag)
		{
			nRtnLength += Serializer.GetIntLength( nMsgID );
		}
		nRtnLength += Serializer.GetLongLength( userNo );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// The identifier goes out through HostToNetworkOrder as a big-endian Int32, and Load
			// reverses the conversion before comparing. Both ends therefore agree whatever the
			// machine's byte order.
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveLong( stream, userNo );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "REQ_V140_EventStageReward.Load() - Invalid message identifier" );
			}
		}
		userNo = Serializer.LoadLong( stream );
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag	= bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
