/*
 * Answers the payload-free exchange request with one int result code, which follows the identifier
 * header when the message is not nested.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V180_HeartExchangeUsingSubscription : IMessage
{
	public const int nMsgID = 181367930;
	private bool bSubMessageFlag;
	public int resultCode;

	public RES_V180_HeartExchangeUsingSubscription()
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
		// The length is the header plus one int when the message stands alone, or just the int
		// when the sub-message flag is set.
		nRtnLength += Serializer.GetIntLength( resultCode );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, resultCode );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Load checks the identifier first and only then fills resultCode, so a response for
			// another message type is rejected before any field changes.
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V180_HeartExchangeUsingSubscription.Load() - Invalid message identifier" );
			}
		}
		resultCode = Serializer.LoadInt( stream );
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
