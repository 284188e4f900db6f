/*
 * Serializes a reply made only of a byte count and a list of RES_RecommonedFriendData entries,
 * after the usual optional message ID 10121. Writers set lstCount and fill lst, and Load gives
 * readers both back by building one element per counted entry.
 */
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_RecommendFriends : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10121;	
	public byte lstCount;
	public List<RES_RecommonedFriendData> lst = new List<RES_RecommonedFriendData>();
	public RES_RecommendFriends()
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
		// The count comes before the entries so that Load knows how many to read. It must equal
		// lst.Count, since nothing else marks where the list ends.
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
			if (nMsgID != RES_RecommendFriends.nMsgID) {
				throw new RENVIVIAException("RES_RecommendFriends.Load() - Invalid message identifier");
			}
		}
		lstCount = Serializer.LoadByte(stream);
		for (int i = 0; i < lstCount; i++) {
			// A new element is created on each pass, so entries never share state, and each is
			// appended to lst as it is loaded.
			RES_RecommonedFriendData ele = new RES_RecommonedFriendData();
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
