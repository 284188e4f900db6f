using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - BaseMessage</summary>
public class BaseMessage : IMessage 
{
	// --- Internal(protected) fields
	protected int nMsgID;			// msg id

	/// <summary>
	/// When true, the message is nested in another and has no identifier of its own, so its length,
	/// save and load all skip the leading id.
	/// </summary>
	protected bool bSubMessageFlag = false;

	// --- Constructors & Destructor

	/// <summary>BaseMessage constructor</summary>
	public BaseMessage()
	{
		// nothing.
	}

	/// <summary>Gets the message indentifier.</summary>
    public override int GetID()
	{		
		return nMsgID;	
	}

	/// <summary>Gets the length of the message(in bytes).</summary>
    public override int GetLength()
	{
		// A submessage contributes nothing here; subclasses add their own fields on top of this
		// value.
		return (bSubMessageFlag) ? (0) : Serializer.GetIntLength(nMsgID);
	}

	/// <summary>Saves the message data into a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
    public override void Save(BinaryWriter stream)
	{
		if (! bSubMessageFlag)
		{	
			// The identifier is written big-endian, and Load reverses the conversion, so both
			// sides must keep this byte order.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}	
	}

	/// <summary>Loads the message data from a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
    public override void Load(BinaryReader stream)
	{
		if (! bSubMessageFlag)
		{
			int nMid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			
			// Load only checks the id against the one the constructor set and does not pick the
			// type, so the caller must already know which message follows.
			if (nMsgID != nMid)
			{
				throw new RENVIVIAException(GetName() + ".Load() - Invalid message identifier");
			}
		}
	}

	/// <summary>Sets the flag indicating whether the message is a submessage of an other message.</summary>
    public override void SetSubMessageFlag(bool bSubMsgFlag)
	{
		bSubMessageFlag = bSubMsgFlag;
	}

	/// <summary>Gets the flag indicating whether the message is a submessage of an other message.</summary>
	/// <value><code>true</code> if the message is a submessage of an other message, <code>false</code> otherwise.</value>
    public override  bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}


	// --- Static utility methods
	
	/// <summary>Gets the length of the message(in bytes) specified.</summary>
	/// <param name="message">the specified message</param>
	/// <returns>the length of the specified message</returns>
	public static int GetLength(IMessage message)
	{
		return message.GetLength();
	}


	/// <summary>Saves a given message object into a given stream.</summary>
	/// <param name="stream">the output stream</param>
	/// <param name="message">the message object to serialize</param>
	/// <exception cref="System.IO.IOException">if an I/O error occurs</exception>
	public static void Save(BinaryWriter stream, IMessage message)
	{
		Serializer.SaveMessage(stream, message);
	}

	/// <summary>Creates a message object and loads it from a given stream.</summary>
	/// <param name="stream">the input stream</param>
	/// <returns>the message object</returns>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public static T Load<T>(BinaryReader stream)  where T : IMessage, new()
	{
		// The new() constraint builds an empty instance whose constructor sets the expected id
		// before any data is read.
		T message = new T();
		
		// load data
		Serializer.LoadMessage(stream, message);
		
		return message;
	}
}
