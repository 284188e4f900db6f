/*
 * Serializes a request carrying a user number (long) and an activity id (int) under message id
 * 10730. The id header goes through Serializer unless the sub-message flag is set. Save, Load and
 * GetLength all handle the long first and the int second.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


public class REQ_RefreshActivityTipsDate : IMessage
{
	public const int nMsgID = 10730;
	private bool bSubMessageFlag;

	public long nUserNo;
	public int activityID;

	public REQ_RefreshActivityTipsDate() : base()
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
		nLength += Serializer.GetIntLength(this.activityID);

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

		// The long comes before the int on the wire; swapping these two reads would misalign every
		// byte that follows.
		this.nUserNo = Serializer.LoadLong(Stream);
		this.activityID = Serializer.LoadInt(Stream);
	}
	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			Serializer.SaveInt(stream,nMsgID);
		}

		Serializer.SaveLong(stream, this.nUserNo);
		Serializer.SaveInt(stream, this.activityID);
	}

	public override void SetSubMessageFlag( bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

}
