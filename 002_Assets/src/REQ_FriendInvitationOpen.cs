/*
 * A request with no body, made of its identifier alone. GetLength, Save and Load all include or
 * skip that identifier together, depending on the sub-message flag.
 */
using UnityEngine;
using System.Net;
using System.IO;
using RENVIVIA.Translator;

public sealed class REQ_FriendInvitationOpen : RENVIVIA.IMessage
{
	public const int nMsgID = 11200;
	/// <summary>
	/// When true, the identifier is neither counted, written nor checked. The three methods must
	/// agree on this, or the length and the stream drift apart.
	/// </summary>
	bool bSubMessageFlag;

	public REQ_FriendInvitationOpen()
    {
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLen = 0;
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(nMsgID);
		}

		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// BinaryWriter writes little-endian, so swapping first puts the identifier on the wire
			// most significant byte first. Load undoes the swap.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_FriendInvitationOpen.Load() - Invalid message identifier");
			}
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
