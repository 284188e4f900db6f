/*
 * A request whose body is a long friend_no followed by an int friend_value. GetLength adds both
 * sizes to the identifier unless the sub-message flag is set. Save writes them in that order, and
 * Load verifies the identifier.
 */
using System.Net;
using System.IO;
using RENVIVIA.Translator;

public sealed class REQ_FriendInvitationReceive : RENVIVIA.IMessage
{
	public const int nMsgID = 11210;
	bool bSubMessageFlag;
	public long friend_no;
	public int friend_value;

	public REQ_FriendInvitationReceive()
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

		// The body size is the long plus the int. With the flag set, this sum is the whole length.
		nLen += Serializer.GetLongLength(friend_no);
		nLen += Serializer.GetIntLength(friend_value);
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		// This order defines the wire layout: friend_no first, then friend_value. GetLength must
		// add the same fields.
		Serializer.SaveLong(stream, friend_no);
		Serializer.SaveInt(stream, friend_value);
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
