/*
 * Serializes a request made of userNo and a short currPage, following the same Save, Load and
 * GetLength pattern as the other message classes here. The message ID comes first unless the
 * instance is flagged as a sub-message, then the fields follow in a fixed order.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class REQ_FriendRequestList : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10090;	
	public long userNo;
	public short currPage;
	public REQ_FriendRequestList()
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
		length += Serializer.GetLongLength( userNo );
		length += Serializer.GetShortLength( currPage );

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveLong( stream, userNo );
		Serializer.SaveShort( stream, currPage );
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			// The local nMsgID hides the constant, which is why the comparison names
			// REQ_FriendRequestList.nMsgID. A mismatch throws before any field is read, so userNo
			// and currPage are left untouched.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_FriendRequestList.nMsgID) {
				throw new RENVIVIAException("REQ_FriendRequestList.Load() - Invalid message identifier");
			}
		}
		userNo = Serializer.LoadLong(stream);
		currPage = Serializer.LoadShort(stream);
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
