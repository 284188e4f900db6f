/*
 * Defines binary request and response messages that each serialize themselves to and from a
 * stream. Every type pairs a constant identifier with a sub-message flag. When the flag is clear,
 * Save writes the identifier first, GetLength counts it, and Load reads it back and throws a
 * RENVIVIAException if it differs. GetLength, Save and Load visit the fields in the same order
 * with matching Serializer calls, so adding, removing or reordering a field means changing all
 * three together. Lists are written as an element count followed by each element, and some
 * responses carry a trailing string only when a status byte is nonzero.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Response holding one page of turn table reward records for a given turn table and period.
/// maxPage and curPage describe the paging, and each record is a nested
/// RES_TurnTableMaterialRewardRecord message.
/// </summary>
public sealed class RES_GetTurnTableMaterialRewardRecords : IMessage
{
	// Message Id
	public const int nMsgID = 10641;
	/// <summary>
	/// When true, the identifier is left out of GetLength, Save and Load, as for a message embedded
	/// in another. Writer and reader must agree on this flag, or every later field is read from the
	/// wrong offset.
	/// </summary>
	private bool bSubMessageFlag = false;
	// Data Members

	// Error code
	public int nErrCode;
	// User id
	public long nUserNo;
	public int turnTableId;
	public int period;
	public short maxPage;
	public short curPage;
	/// <summary>
	/// Created empty so that GetLength and Save work with no records, writing only a count of zero.
	/// Both read Count and iterate the list, so it must never be set to null.
	/// </summary>
	public List<RES_TurnTableMaterialRewardRecord > turnTableRewardRecordList = new List<RES_TurnTableMaterialRewardRecord >();

	public RES_GetTurnTableMaterialRewardRecords()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		// The identifier is counted only when it will actually be written, which keeps this total
		// equal to the bytes Save produces for the same flag.
		if (!bSubMessageFlag)
			nLength += Serializer.GetIntLength(RES_GetTurnTableMaterialRewardRecords.nMsgID);
		nLength += Serializer.GetIntLength(nErrCode);
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetIntLength(turnTableId);
		nLength += Serializer.GetIntLength(period);
		nLength += Serializer.GetShortLength(maxPage);
		nLength += Serializer.GetShortLength(curPage);
		// The count is sized before the elements because Save writes it first. With three records,
		// the total is the fixed fields plus one int plus the three element lengths.
		nLength += Serializer.GetIntLength(turnTableRewardRecordList.Count);
		foreach (RES_TurnTableMaterialRewardRecord temp in turnTableRewardRecordList)
		{
			// Each element reports its own length, so records with longer strings add more bytes
			// here.
			nLength += Serializer.GetMessageLength(temp);
		}
		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		// The order of the writes below must match both the additions in GetLength and the reads
		// in Load, one field at a time.
		if (!bSubMessageFlag)
			Serializer.SaveInt(stream, RES_GetTurnTableMaterialRewardRecords.nMsgID);
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveInt(stream, turnTableId);
		Serializer.SaveInt(stream, period);
		Serializer.SaveShort(stream, maxPage);
		Serializer.SaveShort(stream, curPage);
		// The count precedes the records so that Load knows how many elements to read before the
		// data ends.
		Serializer.SaveInt(stream, turnTableRewardRecordList.Count);
		foreach (RES_TurnTableMaterialRewardRecord temp in turnTableRewardRecordList)
		{
			Serializer.SaveMessage(stream, temp);
		}
	}

	public override void Load(BinaryReader Stream)
	{
		if (!bSubMessageFlag)
		{
			// This check reads four raw bytes and converts them from network byte order itself,
			// rather than going through Serializer.LoadInt. It therefore depends on
			// Serializer.SaveInt writing the identifier in network order.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
			if (nMsgID != RES_GetTurnTableMaterialRewardRecords.nMsgID)
				throw new RENVIVIAException("RES_GetTurnTableMaterialRewardRecords.Load() - Invalid message identifier");
		}
		nErrCode = Serializer.LoadInt(Stream);
		nUserNo = Serializer.LoadLong(Stream);
		turnTableId = Serializer.LoadInt(Stream);
		period = Serializer.LoadInt(Stream);
		maxPage = Serializer.LoadShort(Stream);
		curPage = Serializer.LoadShort(Stream);
		// The list is cleared first so that an instance reused for a second Load does not keep
		// records from the previous page.
		turnTableRewardRecordList.Clear();
		// If the count is zero or negative the loop does not run, and the list stays empty.
		int __turnTableRewardRecordList_count = Serializer.LoadInt(Stream);
		for (int i = 0; i<__turnTableRewardRecordList_count; i++)
		{
			// A fresh element is made on each pass so that list entries never share one object.
			RES_TurnTableMaterialRewardRecord turnTableRewardRecordListObject = new RES_TurnTableMaterialRewardRecord();
			Serializer.LoadMessage(Stream, turnTableRewardRecordListObject);
			turnTableRewardRecordList.Add(turnTableRewardRecordListObject);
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
};

/// <summary>
/// Single reward record. It wraps a TurnTableMaterialRewardRecord whose fields are reached through
/// getter and setter methods and written as a UTF-8 string, an int, then two more UTF-8 strings.
/// </summary>
public sealed class RES_TurnTableMaterialRewardRecord : IMessage
{
	// Message Id
	public const int nMsgID = 106410001;
	private bool bSubMessageFlag = false;
	// Data Members

	public TurnTableMaterialRewardRecord materialRewardRecord = new TurnTableMaterialRewardRecord();

	public RES_TurnTableMaterialRewardRecord()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!bSubMessageFlag)
			nLength += Serializer.GetIntLength(nMsgID);
		// All three strings use the explicit "utf-8" overload here, in Save and in Load. The byte
		// length depends on the encoding, so all three methods must name the same one.
		nLength += Serializer.GetStringLength(materialRewardRecord.getUserName(), "utf-8");
		nLength += Serializer.GetIntLength(materialRewardRecord.getRewardWay());
		nLength += Serializer.GetStringLength(materialRewardRecord.getRewardDesc(), "utf-8");
		nLength += Serializer.GetStringLength(materialRewardRecord.getDate(), "utf-8");
		return nLength;
	}

	public override void Save(BinaryWriter Stream)
	{
		if (!bSubMessageFlag)
			Serializer.SaveInt(Stream, nMsgID);
		// Fields are written as user name, reward way, description, date, which is the same order
		// GetLength sums them and Load reads them.
		Serializer.SaveString(Stream, materialRewardRecord.getUserName(), "utf-8");
		Serializer.SaveInt(Stream, materialRewardRecord.getRewardWay());
		Serializer.SaveString(Stream, materialRewardRecord.getRewardDesc(), "utf-8");
		Serializer.SaveString(Stream, materialRewardRecord.getDate(), "utf-8");
	}

	public override void Load(BinaryReader Stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
			if (nMsgID != RES_TurnTableMaterialRewardRecord.nMsgID)
				throw new RENVIVIAException("RES_TurnTableMaterialRewardRecord.Load() - Invalid message identifier");
		}
		// Load builds a new record instead of filling the old one, so any reference held to the
		// previous record keeps its earlier values.
		materialRewardRecord = new TurnTableMaterialRewardRecord();
		materialRewardRecord.setUserName(Serializer.LoadString(Stream, "utf-8"));
		materialRewardRecord.setRewardWay(Serializer.LoadInt(Stream));
		materialRewardRecord.setRewardDesc(Serializer.LoadString(Stream, "utf-8"));
		materialRewardRecord.setDate(Serializer.LoadString(Stream, "utf-8"));
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};

/// <summary>
/// Request whose only payload is an OS type byte. Its reply is RES_CheckVersion, whose identifier
/// is one above this one.
/// </summary>
public class REQ_CheckVersion : IMessage
{
	public const int nMsgID = 0x0000299A;
	private bool bSubMessageFlag = false;

    public byte osType;

	public REQ_CheckVersion()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_CheckVersion.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_CheckVersion.nMsgID);

		// The payload is one byte, so with the flag clear the message is just the identifier plus
		// that byte.
		length += Serializer.GetByteLength(osType);

		return length;
	}
	public override void Load(System.IO.BinaryReader loadStream)
	{

		if (!bSubMessageFlag)
		{
			// The identifier is read through Serializer.LoadInt, the counterpart of the SaveInt
			// call in Save.
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(loadStream);

			if (msgID != REQ_CheckVersion.nMsgID)
				throw new RENVIVIAException("REQ_CheckVersion.Load() - Invalid message identifier");
		}


		// osType is read only after the identifier check passes. On a mismatch the exception
		// leaves the previous osType unchanged.
		osType = RENVIVIA.Translator.Serializer.LoadByte(loadStream);
	}

	public override void Save(System.IO.BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, REQ_CheckVersion.nMsgID);
		RENVIVIA.Translator.Serializer.SaveByte(saveStream, osType);
	}

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
};

/// <summary>
/// Reply to REQ_CheckVersion. It carries an error code, echoes the OS type byte, and returns the
/// minimum and maximum version strings.
/// </summary>
public class RES_CheckVersion : IMessage
{
	public const int nMsgID = 0x0000299B;
	private bool bSubMessageFlag = false;

	public int nErrCode;
    public byte osType;
	public string minVersion;
	public string maxVersion;

	public RES_CheckVersion()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_CheckVersion.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_CheckVersion.nMsgID);
		// The fields are summed in wire order: error code, OS type, minimum version, maximum
		// version.
		length += Serializer.GetIntLength(nErrCode);
        length += Serializer.GetByteLength(osType);
		length += Serializer.GetStringLength(minVersion, "utf-8");
		length += Serializer.GetStringLength(maxVersion, "utf-8");

		return length;
	}

	public override void Save(System.IO.BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, RES_CheckVersion.nMsgID);
		RENVIVIA.Translator.Serializer.SaveInt(saveStream, nErrCode);
        RENVIVIA.Translator.Serializer.SaveByte(saveStream, osType);
		// Both version strings use the "utf-8" overload, matching GetLength and Load.
		RENVIVIA.Translator.Serializer.SaveString(saveStream, minVersion, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(saveStream, maxVersion, "utf-8");
	}

	public override void Load(System.IO.BinaryReader loadStream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(loadStream);

			if (msgID != RES_CheckVersion.nMsgID)
				throw new RENVIVIAException("RES_CheckVersion.Load() - Invalid message identifier");
		}

		// The reads follow the exact order of Save. Swapping any two of them would misread every
		// field after the swap.
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(loadStream);
        osType = RENVIVIA.Translator.Serializer.LoadByte(loadStream);
		minVersion = RENVIVIA.Translator.Serializer.LoadString(loadStream, "utf-8");
		maxVersion = RENVIVIA.Translator.Serializer.LoadString(loadStream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
};


/// <summary>
/// Request carrying a version string. The string is written with the Serializer overloads that take
/// no encoding argument.
/// </summary>
public class REQ_GetReviewVersionUrl : IMessage
{
	public const int nMsgID = 10660;
	private bool bSubMessageFlag = false;
	public string version;

	public REQ_GetReviewVersionUrl()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_GetReviewVersionUrl.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_GetReviewVersionUrl.nMsgID);
		// No encoding is passed here, so Save and Load must also use the no-argument string
		// overloads to keep the length and the bytes in step.
		length += Serializer.GetStringLength(version);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader Stream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(Stream);

			if (msgID != REQ_GetReviewVersionUrl.nMsgID)
				throw new RENVIVIAException("REQ_GetReviewVersionUrl.Load() - Invalid message identifier");
		}
		// Read with the same no-argument overload that Save uses.
		version = RENVIVIA.Translator.Serializer.LoadString(Stream);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(stream, REQ_GetReviewVersionUrl.nMsgID);
		RENVIVIA.Translator.Serializer.SaveString(stream, version);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

};


/// <summary>
/// Reply carrying a URL that is always present, a status byte, and forceUrl, which appears on the
/// wire only when the status byte is nonzero.
/// </summary>
public class RES_GetReviewVersionUrl : IMessage
{
	public const int nMsgID = 10661;
	private bool bSubMessageFlag = false;
	public string url;
	/// <summary>
	/// Controls whether forceUrl is present. GetLength, Save and Load all test it the same way, so
	/// its value decides the message layout.
	/// </summary>
	public byte vsrsionStatus;
	public string forceUrl;

	public RES_GetReviewVersionUrl()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_GetReviewVersionUrl.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_GetReviewVersionUrl.nMsgID);
		// url is sized with the default string overload, while forceUrl below uses "utf-8". Each
		// field must keep its own overload in all three methods.
		length += Serializer.GetStringLength(url);
		length += Serializer.GetByteLength(vsrsionStatus);
		// With status 0 the body is url plus one byte. With status 1 or any other nonzero value,
		// forceUrl's string length is added as well.
		if (vsrsionStatus != 0)
		{
			length += Serializer.GetStringLength(forceUrl, "utf-8");
		}

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);

			if (msgID != RES_GetReviewVersionUrl.nMsgID)
				throw new RENVIVIAException("RES_GetReviewVersionUrl.Load() - Invalid message identifier");
		}
		url = RENVIVIA.Translator.Serializer.LoadString(LoadStream);
		vsrsionStatus = RENVIVIA.Translator.Serializer.LoadByte(LoadStream);
		// When the status is zero, forceUrl is not read and keeps whatever value it held before,
		// which is null on a fresh instance.
		if (vsrsionStatus != 0) forceUrl = RENVIVIA.Translator.Serializer.LoadString(LoadStream, "utf-8");
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(stream, RES_GetReviewVersionUrl.nMsgID);
		RENVIVIA.Translator.Serializer.SaveString(stream, url);
		RENVIVIA.Translator.Serializer.SaveByte(stream, vsrsionStatus);
		// The same nonzero test as in GetLength and Load decides whether forceUrl follows the
		// status byte.
		if (vsrsionStatus != 0)
		{
			RENVIVIA.Translator.Serializer.SaveString(stream, forceUrl, "utf-8");
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

};

/// <summary>
/// Request carrying a version string. It has the same wire shape as REQ_GetReviewVersionUrl but its
/// own identifier, so the two cannot be confused on Load.
/// </summary>
public class REQ_GetVersionStatus : IMessage
{
	public const int nMsgID = 10810;
	private bool bSubMessageFlag = false;
	public string version;

	public REQ_GetVersionStatus()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_GetVersionStatus.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_GetVersionStatus.nMsgID);
		// Uses the default string overload, matching the SaveString and LoadString calls below.
		length += Serializer.GetStringLength(version);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader Stream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(Stream);

			if (msgID != REQ_GetVersionStatus.nMsgID)
				throw new RENVIVIAException("REQ_GetVersionStatus.Load() - Invalid message identifier");
		}
		version = RENVIVIA.Translator.Serializer.LoadString(Stream);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(stream, REQ_GetVersionStatus.nMsgID);
		RENVIVIA.Translator.Serializer.SaveString(stream, version);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

};


/// <summary>
/// Reply made of a status byte and, only when that byte is nonzero, an update URL encoded as UTF-8.
/// </summary>
public class RES_GetVersionStatus : IMessage
{
	public const int nMsgID = 10811;
	private bool bSubMessageFlag = false;
	public byte versionStatus;
	public string versionUpdateUrl;

	public RES_GetVersionStatus()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_GetVersionStatus.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_GetVersionStatus.nMsgID);
		length += Serializer.GetByteLength(versionStatus);
		// For example, status 0 gives the identifier plus one byte, while status 2 also adds the
		// URL's string length. Save and Load branch on the same test.
		if (versionStatus != 0)
		{
			length += Serializer.GetStringLength(versionUpdateUrl, "utf-8");
		}

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);

			if (msgID != RES_GetVersionStatus.nMsgID)
				throw new RENVIVIAException("RES_GetVersionStatus.Load() - Invalid message identifier");
		}
		versionStatus = RENVIVIA.Translator.Serializer.LoadByte(LoadStream);
		// When the status is zero, versionUpdateUrl is not read, so a reused instance keeps the
		// URL from an earlier message.
		if (versionStatus != 0)
		{
			versionUpdateUrl = RENVIVIA.Translator.Serializer.LoadString(LoadStream, "utf-8");
		}
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(stream, RES_GetVersionStatus.nMsgID);
		RENVIVIA.Translator.Serializer.SaveByte(stream, versionStatus);
		if (versionStatus != 0)
		{
			RENVIVIA.Translator.Serializer.SaveString(stream, versionUpdateUrl, "utf-8");
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

};


/// <summary>
/// Request whose body is a single long user number.
/// </summary>
public class REQ_SendAddAllFriend : IMessage
{
	public const int nMsgID = 0x000029B8;
	private bool bSubMessageFlag = false;
	public long nUserNo;

	public REQ_SendAddAllFriend()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_SendAddAllFriend.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_SendAddAllFriend.nMsgID);
		// The body is one long, so this is the identifier's length plus the long's length.
		length += Serializer.GetLongLength(nUserNo);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}


	public override void Load(System.IO.BinaryReader LoadStream)
	{
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);

			if (msgID != REQ_SendAddAllFriend.nMsgID)
				throw new RENVIVIAException("REQ_SendAddFriend.Load() - Invalid message identifier");
		}
		// The user number is read only after the identifier check, matching the single SaveLong
		// call in Save.
		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, REQ_SendAddAllFriend.nMsgID);
		RENVIVIA.Translator.Serializer.SaveLong(saveStream, nUserNo);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Reply with an error code and the fids string, both present in every message.
/// </summary>
public class RES_SendAddAllFriend : IMessage
{
	public const int nMsgID = 0x000029B9;
	private bool bSubMessageFlag = false;
	public int nErrCode;
    /// <summary>
    /// String is the System.String type, the same as string elsewhere in this code. It is encoded
    /// with the default overload in all three methods.
    /// </summary>
    public String fids;

	public RES_SendAddAllFriend()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_SendAddAllFriend.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_SendAddAllFriend.nMsgID);
        length += Serializer.GetIntLength(nErrCode);
        // No encoding argument is passed, matching SaveString and LoadString below.
        length += Serializer.GetStringLength(fids);
		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);

			if (msgID != RES_SendAddAllFriend.nMsgID)
				throw new RENVIVIAException("RES_SendAddAllFriend.Load() - Invalid message identifier");
		}
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        fids = RENVIVIA.Translator.Serializer.LoadString(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, RES_SendAddAllFriend.nMsgID);
		RENVIVIA.Translator.Serializer.SaveInt(saveStream, nErrCode);
        RENVIVIA.Translator.Serializer.SaveString(saveStream, fids);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Request whose body is a single long user number, laid out the same way as REQ_SendAddAllFriend.
/// </summary>
public class REQ_V1_ReceivePresentInMailAllHeartBox : IMessage
{
	public const int nMsgID = 0x00002AA8;
	private bool bSubMessageFlag = false;
	public long nUserNo;

	public REQ_V1_ReceivePresentInMailAllHeartBox()
    {
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_V1_ReceivePresentInMailAllHeartBox.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_V1_ReceivePresentInMailAllHeartBox.nMsgID);
		// Only the long follows the optional identifier.
		length += Serializer.GetLongLength(nUserNo);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	} 


	public override void Load(System.IO.BinaryReader LoadStream)
	{
		
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
			
			if (msgID != REQ_V1_ReceivePresentInMailAllHeartBox.nMsgID)
				throw new RENVIVIAException("REQ_V1_ReceivePresentInMailAllHeartBox.Load() - Invalid message identifier");
		}
		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter SaveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(SaveStream, REQ_V1_ReceivePresentInMailAllHeartBox.nMsgID);
		RENVIVIA.Translator.Serializer.SaveLong(SaveStream, nUserNo);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Reply with an error code followed by a counted list of MailRewardData entries.
/// </summary>
public class RES_V1_ReceivePresentInMailAllHeartBox : IMessage
{
	public const int nMsgID = 0x00002AA9;
	private bool bSubMessageFlag = false;
	public int nErrCode;
	/// <summary>
	/// Created empty so that a reply with no entries writes a count of zero. Load clears it before
	/// refilling.
	/// </summary>
	public List<MailRewardData> listMailRewardData = new List<MailRewardData>();

	public RES_V1_ReceivePresentInMailAllHeartBox()
    {
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_V1_ReceivePresentInMailAllHeartBox.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_V1_ReceivePresentInMailAllHeartBox.nMsgID);
		length += Serializer.GetIntLength(nErrCode);
		// The count is sized as a plain four-byte int because Save writes it with
		// BinaryWriter.Write instead of Serializer.SaveInt. If either side changes, the other must
		// change with it.
		length += sizeof(int); // for count
		// The entries are walked as IMessage, so each MailRewardData supplies its own length.
		foreach (IMessage item in listMailRewardData )
		{
			length += Serializer.GetMessageLength(item);
		}
		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Save(System.IO.BinaryWriter SaveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(SaveStream, RES_V1_ReceivePresentInMailAllHeartBox.nMsgID);
		RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nErrCode);
		// The count is converted to network byte order and written as four raw bytes. Load
		// reverses this with NetworkToHostOrder.
		SaveStream.Write( IPAddress.HostToNetworkOrder(listMailRewardData .Count));
		foreach (IMessage item in listMailRewardData)
		{
			Serializer.SaveMessage(SaveStream, item);
		}
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{
		
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
			
			if (msgID != RES_V1_ReceivePresentInMailAllHeartBox.nMsgID)
				throw new RENVIVIAException("RES_V1_ReceivePresentInMailAllHeartBox.Load() - Invalid message identifier");
		}
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
		listMailRewardData.Clear();
		// The count is read raw and converted back from network order, mirroring Save. A zero or
		// negative value leaves the list empty.
		int __listMailRewardData_count = IPAddress.NetworkToHostOrder(LoadStream.ReadInt32());
		for (Int32 i = 0; i<__listMailRewardData_count; i++)
		{
			// A new MailRewardData is made for each entry, so entries never share one object.
			MailRewardData listMailRewardDataObject = new MailRewardData();
			Serializer.LoadMessage(LoadStream, listMailRewardDataObject);
			listMailRewardData.Add(listMailRewardDataObject);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Request whose body is a single long user number, with the same layout as the heart box request
/// but a different identifier.
/// </summary>
public class REQ_V1_ReceivePresentInMailAllFriendBox : IMessage
{
	public const int nMsgID = 0x000029C2;
	private bool bSubMessageFlag = false;
	public long nUserNo;

	public REQ_V1_ReceivePresentInMailAllFriendBox()
    {
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_V1_ReceivePresentInMailAllFriendBox.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_V1_ReceivePresentInMailAllFriendBox.nMsgID);
		// Only the long follows the optional identifier.
		length += Serializer.GetLongLength(nUserNo);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	} 


	public override void Load(System.IO.BinaryReader LoadStream)
	{
		
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
			
			if (msgID != REQ_V1_ReceivePresentInMailAllFriendBox.nMsgID)
				throw new RENVIVIAException("REQ_V1_ReceivePresentInMailAllFriendBox.Load() - Invalid message identifier");
		}
		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter SaveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(SaveStream, REQ_V1_ReceivePresentInMailAllFriendBox.nMsgID);
		RENVIVIA.Translator.Serializer.SaveLong(SaveStream, nUserNo);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Reply with the same layout as the heart box reply: an error code, a raw network-order count,
/// then each MailRewardData. Only the identifier differs.
/// </summary>
public class RES_V1_ReceivePresentInMailAllFriendBox : IMessage
{
	public const int nMsgID = 0x000029C3;
	private bool bSubMessageFlag = false;
	public int nErrCode;
	public List<MailRewardData> listMailRewardData = new List<MailRewardData>();

	public RES_V1_ReceivePresentInMailAllFriendBox()
    {
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_V1_ReceivePresentInMailAllFriendBox.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_V1_ReceivePresentInMailAllFriendBox.nMsgID);
		length += Serializer.GetIntLength(nErrCode);
		// Four bytes for the count, written directly by Save rather than through Serializer.
		length += sizeof(int); // for count
		foreach (IMessage item in listMailRewardData )
		{
			length += Serializer.GetMessageLength(item);
		}
		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Save(System.IO.BinaryWriter SaveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(SaveStream, RES_V1_ReceivePresentInMailAllFriendBox.nMsgID);
		RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nErrCode);
		// The count is written as a big-endian four-byte int ahead of the entries.
		SaveStream.Write( IPAddress.HostToNetworkOrder(listMailRewardData .Count));
		foreach (IMessage item in listMailRewardData)
		{
			Serializer.SaveMessage(SaveStream, item);
		}
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{
		
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
			
			if (msgID != RES_V1_ReceivePresentInMailAllFriendBox.nMsgID)
				throw new RENVIVIAException("RES_V1_ReceivePresentInMailAllFriendBox.Load() - Invalid message identifier");
		}
		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
		listMailRewardData.Clear();
		// The count is read back with the inverse conversion. A non-positive value yields an empty
		// list.
		int __listMailRewardData_count = IPAddress.NetworkToHostOrder(LoadStream.ReadInt32());
		for (Int32 i = 0; i<__listMailRewardData_count; i++)
		{
			MailRewardData listMailRewardDataObject = new MailRewardData();
			Serializer.LoadMessage(LoadStream, listMailRewardDataObject);
			listMailRewardData.Add(listMailRewardDataObject);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Request whose body is a single long user number.
/// </summary>
public class REQ_GetModifyNickInfo : IMessage
{
	public const int nMsgID = 0x000029D6;
	private bool bSubMessageFlag = false;
	public long nUserNo;

	public REQ_GetModifyNickInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return REQ_GetModifyNickInfo.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(REQ_GetModifyNickInfo.nMsgID);
		// Only the long follows the optional identifier.
		length += Serializer.GetLongLength(nUserNo);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	} 


	public override void Load(System.IO.BinaryReader LoadStream)
	{
		
		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
			
			if (msgID != REQ_GetModifyNickInfo.nMsgID)
				throw new RENVIVIAException("REQ_GetModifyNickInfo.Load() - Invalid message identifier");
		}
		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(stream, REQ_GetModifyNickInfo.nMsgID);
		RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};

/// <summary>
/// Reply with two ints. Unlike most replies here, it has no error code field.
/// </summary>
public class RES_GetModifyNickInfo : IMessage
{
	public const int nMsgID = 0x000029D7;
	private bool bSubMessageFlag = false;
	public int modifyTimes;
	public int modifyCost;

	public RES_GetModifyNickInfo()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return RES_GetModifyNickInfo.nMsgID;
	}

	public override int GetLength()
	{
		int length = 0;

		if (!bSubMessageFlag)
			length += Serializer.GetIntLength(RES_GetModifyNickInfo.nMsgID);
		// Both ints are counted in wire order, modifyTimes then modifyCost.
		length += Serializer.GetIntLength(modifyTimes);
		length += Serializer.GetIntLength(modifyCost);

		return length;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

	public override void Load(System.IO.BinaryReader LoadStream)
	{

		if (!bSubMessageFlag)
		{
			int msgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);

			if (msgID != RES_GetModifyNickInfo.nMsgID)
				throw new RENVIVIAException("RES_GetModifyNickInfo.Load() - Invalid message identifier");
		}
		// The reads follow Save's order: modifyTimes first, then modifyCost.
		modifyTimes = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
		modifyCost = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
	}

	public override void Save(System.IO.BinaryWriter saveStream)
	{
		if (!bSubMessageFlag)
			RENVIVIA.Translator.Serializer.SaveInt(saveStream, RES_GetModifyNickInfo.nMsgID);
		// Written in the same order that GetLength counts and Load reads.
		RENVIVIA.Translator.Serializer.SaveInt(saveStream, modifyTimes);
		RENVIVIA.Translator.Serializer.SaveInt(saveStream, modifyCost);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
};
