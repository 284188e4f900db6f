/*
 * Defines a request with no payload: the message is only its identifier, so its meaning on the
 * wire rests entirely on nMsgID.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 무한하트	구독기간동안	일일하트	교환
/// </summary>
public sealed class REQ_V180_HeartExchangeUsingSubscription : IMessage
{
	public const int nMsgID = 79538122;
	private bool bSubMessageFlag;

	public REQ_V180_HeartExchangeUsingSubscription()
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

		// As a sub-message this returns 0, which matches Save writing nothing and Load reading
		// nothing.
		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// Load only validates the header here. With the flag set, it consumes no bytes at all.
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "REQ_V180_HeartExchangeUsingSubscription.Load() - Invalid message identifier" );
			}
		}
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
