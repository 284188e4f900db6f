/*
 * Base of the local log records, each written as a type byte and then a timestamp; CreateAndLoad
 * reads that byte to choose the subclass, and the subclass's Load chain reads the rest.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - Local Data Log Type</summary>
public class LocalBaseLog : BaseMessage
{		
	public	long	time;

	/// <summary>LocalBaseLog constructor</summary>
	public LocalBaseLog()
	{
		// With the submessage flag set, BaseMessage writes and checks no identifier, so a record
		// begins directly with its type byte.
		bSubMessageFlag = true;
	}

	public LocalLogType type{ protected set; get; }

	public override int GetLength()
	{			
		// fixed fileds
		int fixedLen = base.GetLength();
		fixedLen += Serializer.GetByteLength((byte)type);
		fixedLen += Serializer.GetLongLength(time);

		return fixedLen;
	}

	public override void Save(BinaryWriter stream)
	{
		// call super::
		base.Save(stream);
		
		// serialize fixed fields
		Serializer.SaveByte(stream, (byte)type);
		Serializer.SaveLong(stream, time);
	}

	public override void Load(BinaryReader stream)
	{
		// Reads only the time, because CreateAndLoad has already consumed the type byte.
		time = Serializer.LoadLong(stream);
	}

	public static LocalBaseLog CreateAndLoad(BinaryReader stream)
	{
		LocalLogType type = (LocalLogType)Serializer.LoadByte(stream);
		LocalBaseLog log = null;
		switch (type)
		{
		case LocalLogType.Coin:
			log = new LocalCoinLog();
			break;

		case LocalLogType.Heart:
			log = new LocalHeartLog();
			break;

		case LocalLogType.Item:
			log = new LocalItemLog();
			break;

		case LocalLogType.Level:
			log = new LocalLevelLog();
			break;

		case LocalLogType.Login:
			log = new LocalLoginLog();
			break;

		case LocalLogType.StageOpen:
			log = new LocalStageOpenLog();
			break;
		}
		log.Load(stream);
		return log;
	}
}
