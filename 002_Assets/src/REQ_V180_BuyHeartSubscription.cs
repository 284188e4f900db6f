/*
 * Builds and parses a request that holds one int subscription identifier, preceded by the message
 * identifier unless the instance is flagged as a sub-message. GetLength must agree with what Save
 * writes, and both skip the header under the same flag.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하트	무제한	올인원	구매	요청
/// </summary>
public sealed class REQ_V180_BuyHeartSubscription : IMessage
{
	public const int nMsgID = 211594906;
	private bool bSubMessageFlag;
	public int heartSubscriptionId;

	public REQ_V180_BuyHeartSubscription()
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
		nRtnLength += Serializer.GetIntLength( heartSubscriptionId );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, heartSubscriptionId );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				// Thrown when the first Int32 does not equal nMsgID. This happens before any field
				// is read, so heartSubscriptionId keeps whatever value it held before the call.
				throw new RENVIVIAException( "REQ_V180_BuyHeartSubscription.Load() - Invalid message identifier" );
			}
		}
		heartSubscriptionId = Serializer.LoadInt( stream );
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
