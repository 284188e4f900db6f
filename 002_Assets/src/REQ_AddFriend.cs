/*
 * Converts one request holding userNo, friendNo and operateType to and from a binary stream
 * through Serializer. GetLength, Save and Load walk the same fields in the same order, after a
 * leading message ID that the sub-message flag suppresses, so a change to one of them must be made
 * in all three.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class REQ_AddFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10110;	
	public long userNo;
	public long friendNo;
	public byte operateType;
	public REQ_AddFriend()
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
		length += Serializer.GetLongLength( friendNo );
		length += Serializer.GetByteLength( operateType );

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			// HostToNetworkOrder makes the ID big-endian before BinaryWriter writes its four
			// bytes, so 10110 goes out as 00 00 27 7E.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveLong( stream, userNo );
		Serializer.SaveLong( stream, friendNo );
		Serializer.SaveByte( stream, operateType );
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_AddFriend.nMsgID) {
				throw new RENVIVIAException("REQ_AddFriend.Load() - Invalid message identifier");
			}
		}
		userNo = Serializer.LoadLong(stream);
		friendNo = Serializer.LoadLong(stream);
		operateType = Serializer.LoadByte(stream);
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
