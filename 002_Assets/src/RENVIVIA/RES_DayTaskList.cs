/*
 * Response message describing a day's tasks: a mystery reward image and claimed flag, task counts,
 * a list of TaskInfo entries, the current active value and a list of ActiveReward entries. On the
 * wire, each list is preceded by a one-byte count taken from a separate field, not from the list
 * itself. Its entries are written and read through Serializer's message helpers. Load creates a
 * new TaskInfo or ActiveReward for each counted entry and appends it. GetLength, Save and Load
 * follow one shared field order.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class RES_DayTaskList : IMessage
	{ 
		public const int nMsgID = 10431;
		private bool bSubMessageFlag;

		public System.String mysteryImageName;
		public System.Boolean	isGetMysteryReward;
		public System.Byte	taskTotalCount;
		/// <summary>
		/// Written as the count ahead of taskInfoList, so the caller must keep it equal to
		/// taskInfoList.Count. Save writes the whole list whatever its size, while Load reads
		/// exactly this many entries. With a count of 2 but three entries saved, the third entry's
		/// bytes would be read as curActive and the fields after it.
		/// </summary>
		public System.Byte	taskInofListCount;
		public List<TaskInfo> taskInfoList = new List<TaskInfo>();
		public System.Int16	curActive;
		public System.Byte	activeRewardlistCount;
		public List<ActiveReward> activeRewardList = new List<ActiveReward>();

		public RES_DayTaskList()
		{
			bSubMessageFlag	= false;
		}

		public override int	GetID()
		{
			return nMsgID;
		}

		public override int	GetLength()
		{
			int 	length = 0;
			if ( !bSubMessageFlag )
			{
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.RES_DayTaskList.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetStringLength( mysteryImageName, "utf-8" );
			length	+= RENVIVIA.Translator.Serializer.GetBooleanLength( isGetMysteryReward );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( taskTotalCount);
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( taskInofListCount);
			// Uses the list's actual size, as Save does, not taskInofListCount.
			for (int i = 0; i < taskInfoList.Count ; i++ )
			{
				length += RENVIVIA.Translator.Serializer.GetMessageLength(taskInfoList[i]);
			}
			length	+= RENVIVIA.Translator.Serializer.GetShortLength( curActive );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( activeRewardlistCount);
			for (int i = 0; i < activeRewardList.Count ; i++ )
			{
				length += RENVIVIA.Translator.Serializer.GetMessageLength(activeRewardList[i]);
			}

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.RES_DayTaskList.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveString( stream, mysteryImageName, "utf-8" );
			RENVIVIA.Translator.Serializer.SaveBoolean( stream, isGetMysteryReward );
			RENVIVIA.Translator.Serializer.SaveByte( stream, taskTotalCount );
			RENVIVIA.Translator.Serializer.SaveByte( stream, taskInofListCount );
			foreach ( IMessage item in this.taskInfoList )
			{
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
			}
			RENVIVIA.Translator.Serializer.SaveShort( stream, curActive );
			RENVIVIA.Translator.Serializer.SaveByte( stream, activeRewardlistCount );
			foreach ( IMessage item in this.activeRewardList )
			{
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
			}
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.RES_DayTaskList.nMsgID )
				{
					throw new RENVIVIAException("RES_DayTaskList.Load() - Invalid message identifier");
				}
			}

			this.mysteryImageName	= RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
			this.isGetMysteryReward	= RENVIVIA.Translator.Serializer.LoadBoolean( stream );
			this.taskTotalCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			this.taskInofListCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			// Entries are appended to the list as it stands, so loading into an instance that
			// already holds entries keeps the old ones in front of the new ones.
			for ( int i = 0; i < taskInofListCount; i++ )
			{
				TaskInfo aryElement = new TaskInfo();
				RENVIVIA.Translator.Serializer.LoadMessage( stream, aryElement );
				taskInfoList.Add(aryElement);
			}
			this.curActive	= RENVIVIA.Translator.Serializer.LoadShort( stream );
			this.activeRewardlistCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			for ( int i = 0; i < activeRewardlistCount; i++ )
			{
				ActiveReward aryElement = new ActiveReward();
				RENVIVIA.Translator.Serializer.LoadMessage( stream, aryElement );
				activeRewardList.Add(aryElement);
			}

		}

		public override void SetSubMessageFlag( bool bSubMessageFlag )
		{
			this.bSubMessageFlag	= bSubMessageFlag;
		}

		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
} 
