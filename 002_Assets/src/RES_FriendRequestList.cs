/*
 * Serializes a paged list reply made of maxPage, currPage and a byte lstCount, followed by
 * RES_FriendReqListData entries that are written and read through Serializer's message helpers.
 * Save writes lstCount as set and then every element of lst, while Load reads exactly lstCount
 * entries.
 */
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_FriendRequestList : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10091;	
	public short maxPage;
	public short currPage;
	/// <summary>
	/// Being a byte, the count ranges from 0 to 255. It must equal lst.Count, or the reader will
	/// consume too few or too many entries.
	/// </summary>
	public byte lstCount;
	public List<RES_FriendReqListData> lst = new List<RES_FriendReqListData>();
	public RES_FriendRequestList()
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
		length += Serializer.GetShortLength( maxPage );
		length += Serializer.GetShortLength( currPage );
		length += Serializer.GetByteLength( lstCount );
		// GetLength counts lst.Count elements, not lstCount, which matches what Save writes.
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
			if (nMsgID != RES_FriendRequestList.nMsgID) {
				throw new RENVIVIAException("RES_FriendRequestList.Load() - Invalid message identifier");
			}
		}
		maxPage = Serializer.LoadShort(stream);
		currPage = Serializer.LoadShort(stream);
		lstCount = Serializer.LoadByte(stream);
		// Each pass fills a fresh element and appends it. lst is not cleared first, so a second
		// Load on the same instance keeps the earlier entries.
		for (int i = 0; i < lstCount; i++) {
			RES_FriendReqListData ele = new RES_FriendReqListData();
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
