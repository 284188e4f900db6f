/*
 * Serializes a request holding only a user number, sent as a long after message id 10720; the
 * sub-message flag drops that header from GetLength, Save and Load alike.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


public class REQ_V236_ActivityInfo : IMessage
{
	public const int nMsgID = 10720;
	private bool bSubMessageFlag;

	public long nUserNo;

	public REQ_V236_ActivityInfo() : base()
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
		nLength += Serializer.GetLongLength(this.nUserNo);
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
				throw new RENVIVIAException("REQ_V236_ActivityInfo.Load() - Invalid message identifier");
		}

		// The body is this one long, so GetLength is the int header size plus the long size, or
		// just the long size as a sub-message.
		this.nUserNo = Serializer.LoadLong(Stream);
	}
	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			Serializer.SaveInt(stream,nMsgID);
		}

		Serializer.SaveLong(stream, this.nUserNo);
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

}
