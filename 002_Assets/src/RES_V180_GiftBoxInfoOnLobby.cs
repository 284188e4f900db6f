/*
 * Wraps a single long remaining-time value in a message with its own identifier. It is written,
 * measured and read under the same header rule as the other messages.
 */
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V180_GiftBoxInfoOnLobby : IMessage
{
	public const int nMsgID = 85126650;
	private bool bSubMessageFlag;
	/// <summary>
	/// Sent through SaveLong and read through LoadLong, so both sides see the full signed 64-bit
	/// range.
	/// </summary>
	public long remainTime;

	public RES_V180_GiftBoxInfoOnLobby()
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
		nRtnLength += Serializer.GetLongLength( remainTime );

		return nRtnLength;
	}

	override public void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
		}
		Serializer.SaveLong( stream, remainTime );
	}

	override public void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// A mismatched identifier throws before remainTime is read, leaving its previous value
			// in place.
			int	nMsgCheck	= IPAddress.NetworkToHostOrder( stream.ReadInt32() );
			if (nMsgCheck != nMsgID)
			{
				throw new RENVIVIAException( "RES_V180_GiftBoxInfoOnLobby.Load() - Invalid message identifier" );
			}
		}
		remainTime = Serializer.LoadLong( stream );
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
