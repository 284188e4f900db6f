/*
 * Carries the reply to a subscription purchase as two ints, a result code and a ruby balance. They
 * follow the identifier header, which is present unless the sub-message flag is set.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하트	무제한	올인원	구매	응답
/// </summary>
public sealed class RES_V180_BuyHeartSubscription : IMessage
{
	public const int nMsgID = 151900362;
	private bool bSubMessageFlag;
	public int resultCode;
	/// <summary>
	/// This is a signed int, unlike the uint ruby field in RES_V140_EventStageReward, so copying a
	/// value between them needs an explicit conversion.
	/// </summary>
	public int currentRuby;

	public RES_V180_BuyHeartSubscription()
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
		nRtnLength += Serializer.GetIntLength( resultCode );
		nRtnLength += Serializer.GetIntLength( currentRuby );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveInt( stream, resultCode );
		Serializer.SaveInt( stream, currentRuby );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V180_BuyHeartSubscription.Load() - Invalid message identifier" );
			}
		}
		// resultCode is read before currentRuby, in the same order Save writes them.
		resultCode = Serializer.LoadInt( stream );
		currentRuby = Serializer.LoadInt( stream );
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
