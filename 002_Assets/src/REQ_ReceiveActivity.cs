/*
 * Serializes a request holding one activity id, preceded by message id 11010 unless it is sent as
 * a sub-message. Unlike the RENVIVIA-namespace messages, the header goes through
 * Serializer.SaveInt and LoadInt rather than the IPAddress byte-order calls.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


public class REQ_ReceiveActivity : IMessage
{
	public const int nMsgID = 11010;
	private bool bSubMessageFlag;

	public int iActivityID;

	public REQ_ReceiveActivity() : base()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID() { return nMsgID; }

	public override int GetLength()
	{
		int nLength = 0;

		if(!this.bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetIntLength(this.iActivityID);
		return nLength;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}

	public override void Load(BinaryReader Stream)
	{
		if(!this.bSubMessageFlag)
		{
			int nMessageID = Serializer.LoadInt(Stream);
			if(nMessageID != nMsgID)
				throw new RENVIVIAException("REQ_RefreshActivityTipsDate.Load() - Invalid message identifier");
		}

		// Read after the header check, matching the single field Save writes.
		this.iActivityID = Serializer.LoadInt(Stream);
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			Serializer.SaveInt(stream,nMsgID);
		}

		Serializer.SaveInt(stream, this.iActivityID);
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

}
