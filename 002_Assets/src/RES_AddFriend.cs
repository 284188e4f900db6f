/*
 * Serializes a reply holding an error code, friendNo and operateType under ID 10111, one above
 * REQ_AddFriend's. Save always writes every field, but Load stops after error when it is nonzero.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_AddFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10111;	
	public int error;
	public long friendNo;
	public byte operateType;
	public RES_AddFriend()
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
		length += Serializer.GetByteLength( operateType );

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		// error goes first so that Load can test it before touching the rest.
		Serializer.SaveInt( stream, error );
		Serializer.SaveLong( stream, friendNo );
		Serializer.SaveByte( stream, operateType );
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_AddFriend.nMsgID) {
				throw new RENVIVIAException("RES_AddFriend.Load() - Invalid message identifier");
			}
		}
		error = Serializer.LoadInt(stream);
		// A nonzero error ends the read here: friendNo and operateType keep whatever they held
		// before, which is 0 on a new instance. The stream is left just past the error field.
		if (error != 0)
return;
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
