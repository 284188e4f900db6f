/*
 * Serializes a reply of an error code and friendNo under ID 10101. Save writes both, but Load
 * reads friendNo only when error is 0, so a reader of a failing reply sees just the error.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;
public sealed class RES_SendAddFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 10101;	
	public int error;
	public long friendNo;
	public RES_SendAddFriend()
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

		return length;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder( nMsgID ));
		}
		Serializer.SaveInt( stream, error );
		Serializer.SaveLong( stream, friendNo );
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatch throws before error is read.
			if (nMsgID != RES_SendAddFriend.nMsgID) {
				throw new RENVIVIAException("RES_SendAddFriend.Load() - Invalid message identifier");
			}
		}
		error = Serializer.LoadInt(stream);
		// On a nonzero error, friendNo keeps its prior value, which is 0 on a fresh instance.
		// Nothing after the error field is consumed from the stream.
		if (error != 0)
return;
		friendNo = Serializer.LoadLong(stream);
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
