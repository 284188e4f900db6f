/*
 * Serializes a bodiless reply with message id 10731. Standalone it is just the int id header; as a
 * sub-message, GetLength returns 0, Save writes nothing and Load reads nothing. Load's only job is
 * to throw when the header id is not 10731.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


public class RES_RefreshActivityTipsDate : IMessage
{
	public const int nMsgID = 10731;
	private bool bSubMessageFlag;

	public RES_RefreshActivityTipsDate() : base()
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
				throw new RENVIVIAException("RES_RefreshActivityTipsDate.Load() - Invalid message identifier");
		}
		
				
	}
	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			Serializer.SaveInt(stream,nMsgID);
		}

	}

	public override void SetSubMessageFlag( bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

}
