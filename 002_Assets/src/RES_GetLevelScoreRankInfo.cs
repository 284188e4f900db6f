/*
 * Serializes a reply of myRank plus a byte-counted list of RES_GetLevelScoreRankInfoListData
 * entries. Each entry goes through Serializer.SaveMessage and LoadMessage, so its own layout
 * belongs to that class. This class only frames the list with the count, after the optional ID.
 */
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_GetLevelScoreRankInfo : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10061;	
	public int myRank;
	public byte lstCount;
	public List<RES_GetLevelScoreRankInfoListData> lst = new List<RES_GetLevelScoreRankInfoListData>();
	public RES_GetLevelScoreRankInfo()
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
		length += Serializer.GetByteLength( lstCount );
		// The sum runs over the entries actually in lst. An empty list adds nothing beyond the ID,
		// myRank and the count byte.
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
			if (nMsgID != RES_GetLevelScoreRankInfo.nMsgID) {
				throw new RENVIVIAException("RES_GetLevelScoreRankInfo.Load() - Invalid message identifier");
			}
		}
		myRank = Serializer.LoadInt(stream);
		lstCount = Serializer.LoadByte(stream);
		// lstCount, read just above, bounds the loop, so a count of 3 appends three new entries to
		// whatever lst already holds.
		for (int i = 0; i < lstCount; i++) {
			RES_GetLevelScoreRankInfoListData ele = new RES_GetLevelScoreRankInfoListData();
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
