/*
 * Serializes a search reply: an error code, then friendNo, three strings, a short level and two
 * booleans. Save always writes every field, while Load stops after error when it is nonzero, so on
 * failure only the error is meaningful. GetLength, Save and Load must agree on both the order and
 * the string encoding of each field.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_SearchFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10081;	
	public int error;
	public long friendNo;
	public string mid;
	public string name;
	public string iconUrl;
	public short friendCurrLevel;
	public bool isFriend;
	public bool isSendAddFriendReq;
	public RES_SearchFriend()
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
		if (!bSubMessageFlag) {
			length += Serializer.GetIntLength( nMsgID );
		}
		length += Serializer.GetIntLength( error );
		length += Serializer.GetLongLength( friendNo );
		// mid is measured, written and read with no encoding argument, unlike name and iconUrl,
		// which pass utf-8. Each string's encoding must stay the same across these three methods
		// so that the byte counts and the decoded text match.
		length += Serializer.GetStringLength( mid );
		length += Serializer.GetStringLength( name, "utf-8" );
		length += Serializer.GetStringLength( iconUrl, "utf-8" );
		length += Serializer.GetShortLength( friendCurrLevel );
		length += Serializer.GetBooleanLength( isFriend );
		length += Serializer.GetBooleanLength( isSendAddFriendReq );

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, error );
		Serializer.SaveLong( stream, friendNo );
		Serializer.SaveString( stream, mid );
		Serializer.SaveString( stream, name, "utf-8" );
		Serializer.SaveString( stream, iconUrl, "utf-8" );
		Serializer.SaveShort( stream, friendCurrLevel );
		Serializer.SaveBoolean( stream, isFriend );
		Serializer.SaveBoolean( stream, isSendAddFriendReq );
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_SearchFriend.nMsgID) {
				throw new RENVIVIAException("RES_SearchFriend.Load() - Invalid message identifier");
			}
		}
		error = Serializer.LoadInt(stream);
		// A nonzero error returns early, so on a new instance the strings stay null and the flags
		// stay false.
		if (error != 0)
return;
		friendNo = Serializer.LoadLong(stream);
		mid = Serializer.LoadString(stream);
		name = Serializer.LoadString(stream, "utf-8" );
		iconUrl = Serializer.LoadString(stream, "utf-8" );
		friendCurrLevel = Serializer.LoadShort(stream);
		// The two booleans are read last, in the order Save writes them. Swapping them would still
		// parse but would exchange their meanings.
		isFriend = Serializer.LoadBoolean(stream);
		isSendAddFriendReq = Serializer.LoadBoolean(stream);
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
