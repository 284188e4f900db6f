using System.Net;
using System.IO;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - CSRes_OfflineDataSync</summary>
public sealed class RES_OfflineDataSync :  IMessage
{
	/// <summary>
	/// This response implements the header logic itself instead of inheriting BaseMessage. The
	/// layout is still a big-endian id followed by the fields.
	/// </summary>
	public const int nMsgID = 0x43717cc;
	bool bSubMessageFlag = false;
	public int nErrorCode;
	
	/// <summary>RES_OfflineDataSync constructor</summary>
	public RES_OfflineDataSync() : base()
	{
		bSubMessageFlag = false;
	}
	
	/// <summary>Gets the message indentifier.</summary>
	public override int GetID()
	{
		return nMsgID;
	}
	
	/// <summary>Gets the length of the message(in bytes).</summary>
	public override int GetLength()
	{
		int nLength = 0;
		// As a submessage the id is left out, so the length is just that of the error code.
		if (! bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		// fixed fields
		nLength += Serializer.GetIntLength(nErrorCode);
		
		return nLength;
	}
	
	/// <summary>Saves the message data into a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Save(BinaryWriter stream)
	{
		// The id must be written only when the flag is clear so that Save, Load and GetLength stay
		// in step.
		if (! bSubMessageFlag)
		{
			// save the message identifier first
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		// save fixed fields
		Serializer.SaveInt(stream, nErrorCode);
	}
	
	/// <summary>Loads the message data from a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Load(BinaryReader stream)
	{
		// The id is checked before the error code is read, so a mismatched stream throws without
		// changing nErrorCode.
		if (! bSubMessageFlag)
		{
			// load the message identifier first
			int nMid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// check the message identifier
			if (nMid != nMsgID)
			{
				throw new RENVIVIAException("RES_OfflineDataSync.Load() - Invalid message identifier");
			}
		}
		
		// load fixed fields
		nErrorCode = Serializer.LoadInt(stream);
	}
	
	/// <summary>Sets the flag indicating whether the message is a submessage of an other message.</summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	/// <summary>Gets the flag indicating whether the message is a submessage of an other message.</summary>
	/// <value><code>true</code> if the message is a submessage of an other message, <code>false</code> otherwise.</value>
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
