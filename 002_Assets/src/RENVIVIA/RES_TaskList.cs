/*
 * Response message for the task list: a counted list of task entries, a counted list of reward
 * tiers (each with its own count and claimed flag), a last-box flag and a counted list of box
 * rewards. Each list has its own one-byte count field written just before it. Save writes every
 * list in full, while Load reads only as many entries as each count says. Load fills the
 * RES_TaskListData and Reward objects field by field from the stream rather than through
 * Serializer.LoadMessage.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class RES_TaskList : IMessage
	{ 
		public const int nMsgID = 10401;
		private bool bSubMessageFlag;

		/// <summary>
		/// taskCount, rewardCount and boxCount must each match the size of the list that follows
		/// them, or Load reads entries from the wrong bytes. Each count is a byte, which caps a
		/// list at 255 entries.
		/// </summary>
		public System.Byte	taskCount;
		public List<RES_TaskListData> taskDatalst = new List<RES_TaskListData>();
		public System.Byte	rewardCount;
		public List<Reward> rewardDataLst = new List<Reward>();
		public System.Boolean	lastboxReward;
		public System.Byte	boxCount;
		public List<Reward> boxDataLst = new List<Reward>();

		public RES_TaskList()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.RES_TaskList.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetByteLength( taskCount);
			for (int i = 0; i < taskDatalst.Count ; i++ )
			{
				length += RENVIVIA.Translator.Serializer.GetMessageLength(taskDatalst[i]);
			}
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( rewardCount);
			for (int i = 0; i < rewardDataLst.Count ; i++ )
			{
				// A reward-tier entry is counted as three pieces: its count field, the message
				// bytes of the Reward and its isReward flag. These are the same three pieces Save
				// writes for it.
				length += RENVIVIA.Translator.Serializer.GetUIntLength(rewardDataLst[i].count) + RENVIVIA.Translator.Serializer.GetMessageLength(rewardDataLst[i]) + RENVIVIA.Translator.Serializer.GetBooleanLength(rewardDataLst[i].isReward);
			}
			length	+= RENVIVIA.Translator.Serializer.GetBooleanLength( lastboxReward );
			length	+= RENVIVIA.Translator.Serializer.GetByteLength( boxCount);
			for (int i = 0; i < boxDataLst.Count ; i++ )
			{
				length += RENVIVIA.Translator.Serializer.GetMessageLength(boxDataLst[i]);
			}

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.RES_TaskList.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveByte( stream, taskCount );
			foreach ( IMessage item in this.taskDatalst )
			{
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
			}
			RENVIVIA.Translator.Serializer.SaveByte( stream, rewardCount );
			// In each tier entry, the Reward's own serialized bytes sit between a leading unsigned
			// count and a trailing claimed flag.
			foreach ( Reward item in this.rewardDataLst )
			{
				RENVIVIA.Translator.Serializer.SaveUInt( stream, item.count );
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
				RENVIVIA.Translator.Serializer.SaveBoolean( stream, item.isReward );
			}
			RENVIVIA.Translator.Serializer.SaveBoolean( stream, lastboxReward );
			RENVIVIA.Translator.Serializer.SaveByte( stream, boxCount );
			foreach ( IMessage item in this.boxDataLst )
			{
				RENVIVIA.Translator.Serializer.SaveMessage( stream, item );
			}
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.RES_TaskList.nMsgID )
				{
					throw new RENVIVIAException("RES_TaskList.Load() - Invalid message identifier");
				}
			}

			this.taskCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			// Reads the seven task fields in the order RES_TaskListData declares and saves them.
			// No message ID is read for each entry.
			for ( int i = 0; i < taskCount; i++ )
			{
				RES_TaskListData aryElement = new RES_TaskListData();
				aryElement.id = RENVIVIA.Translator.Serializer.LoadInt(stream);
				aryElement.name = RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
				aryElement.type = RENVIVIA.Translator.Serializer.LoadByte(stream);
				aryElement.desc = RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
				aryElement.isFinish = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
				aryElement.finishCount = RENVIVIA.Translator.Serializer.LoadInt( stream );
				aryElement.finishTotal = RENVIVIA.Translator.Serializer.LoadInt( stream );
				taskDatalst.Add(aryElement);
			}
			this.rewardCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			// Each tier is read as count, reward type, amount and claimed flag. The box list below
			// reads only type and amount for each entry.
			for ( int i = 0; i < rewardCount; i++ )
			{
				Reward aryElement = new Reward();
				aryElement.count = RENVIVIA.Translator.Serializer.LoadUInt(stream);
				aryElement.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(stream);
				aryElement.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
				aryElement.isReward = RENVIVIA.Translator.Serializer.LoadBoolean( stream );
				rewardDataLst.Add(aryElement);
			}
			// Read between the reward tiers and the box count, which is where Save writes it.
			this.lastboxReward	= RENVIVIA.Translator.Serializer.LoadBoolean( stream );
			this.boxCount	= RENVIVIA.Translator.Serializer.LoadByte( stream );
			for ( int i = 0; i < boxCount; i++ )
			{
				Reward aryElement = new Reward();
				aryElement.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt(stream);
				aryElement.rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
				boxDataLst.Add(aryElement);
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
