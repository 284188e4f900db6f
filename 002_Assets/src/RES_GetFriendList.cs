/*
 * Serializes a friend-list reply: myRank, friendCount, friendCountLimit, maxPage and currPage,
 * then a byte lstCount followed by that many RES_GetFriendListData entries. GetLength, Save and
 * Load traverse the fields in one fixed order. Because the four shorts sit next to each other,
 * reordering them would still parse but would silently swap their values.
 */
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_GetFriendList : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10041;	
	public int myRank;
	public short friendCount;
	public short friendCountLimit;
	public short maxPage;
	public short currPage;
	/// <summary>
	/// Sent as one byte, so a message holds at most 255 entries. Save does not compare it with lst,
	/// so it has to be set to lst.Count before saving. For example, lstCount 2 with three items in
	/// lst makes a reader take two entries and leave the third unread.
	/// </summary>
	public byte lstCount;
	public List<RES_GetFriendListData> lst = new List<RES_GetFriendListData>();
	public RES_GetFriendList()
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
		length += Serializer.GetIntLength( myRank );
		length += Serializer.GetShortLength( friendCount );
		length += Serializer.GetShortLength( friendCountLimit );
		length += Serializer.GetShortLength( maxPage );
		length += Serializer.GetShortLength( currPage );
		length += Serializer.GetByteLength( lstCount );
		for (int i = 0; i < lst.Count; i++) {
			length += Serializer.GetMessageLength( lst[i] );
		}

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, myRank );
		Serializer.SaveShort( stream, friendCount );
		Serializer.SaveShort( stream, friendCountLimit );
		Serializer.SaveShort( stream, maxPage );
		Serializer.SaveShort( stream, currPage );
		Serializer.SaveByte( stream, lstCount );
		foreach( IMessage i in lst )
		{
			Serializer.SaveMessage( stream, i );
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_GetFriendList.nMsgID) {
				throw new RENVIVIAException("RES_GetFriendList.Load() - Invalid message identifier");
			}
		}
		myRank = Serializer.LoadInt(stream);
		friendCount = Serializer.LoadShort(stream);
		friendCountLimit = Serializer.LoadShort(stream);
		maxPage = Serializer.LoadShort(stream);
		currPage = Serializer.LoadShort(stream);
		lstCount = Serializer.LoadByte(stream);
		// Appends to lst without clearing it, so Load suits a freshly constructed instance.
		for (int i = 0; i < lstCount; i++) {
			RES_GetFriendListData ele = new RES_GetFriendListData();
			Serializer.LoadMessage(stream, ele );
			lst.Add(ele);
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
