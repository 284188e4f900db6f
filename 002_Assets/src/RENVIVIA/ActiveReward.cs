/*
 * Carries one reward entry as a network message: an active value, an image name, a reward type and
 * amount, and a received flag. GetLength, Save and Load walk the fields in the same order, so a
 * change to one must be made in the other two or every later field is read from the wrong bytes.
 * Unless the sub-message flag is set, all three also count, write or check a leading 4-byte
 * message ID.
 */
using System;
using System.Net;
using System.IO;
using RENVIVIA;
 
namespace RENVIVIA
{
	public sealed class ActiveReward : IMessage
	{ 
		public const int nMsgID = 10433;
		/// <summary>
		/// When true, the ID header is left out of the length, the save and the load alike. Writer
		/// and reader must agree on it, or every field after it is read from the wrong offset.
		/// </summary>
		private bool bSubMessageFlag;

		public System.Int16	active;
		public System.String imageName;
		public CommonRewardType	rewardType;
		public System.Int32	rewardAmount;
		public System.Boolean	isReceive;

		public ActiveReward()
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
				length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(RENVIVIA.ActiveReward.nMsgID));
			}

			length	+= RENVIVIA.Translator.Serializer.GetShortLength( active );
			length	+= RENVIVIA.Translator.Serializer.GetStringLength( imageName, "utf-8" );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( (int)(rewardType) );
			length	+= RENVIVIA.Translator.Serializer.GetIntLength( rewardAmount );
			length	+= RENVIVIA.Translator.Serializer.GetBooleanLength( isReceive );

			return	length;
		}

		public override void Save( BinaryWriter stream )
		{
			if ( !bSubMessageFlag )
			{
				// HostToNetworkOrder swaps the int on a little-endian host, and BinaryWriter
				// writes ints little-endian, so the ID goes out big-endian there: 10433 is sent as
				// the bytes 00 00 28 C1.
				stream.Write( IPAddress.HostToNetworkOrder( RENVIVIA.ActiveReward.nMsgID  ));
			}

			RENVIVIA.Translator.Serializer.SaveShort( stream, active );
			RENVIVIA.Translator.Serializer.SaveString( stream, imageName, "utf-8" );
			RENVIVIA.Translator.Serializer.SaveInt( stream, (int)(rewardType) );
			RENVIVIA.Translator.Serializer.SaveInt( stream, rewardAmount );
			RENVIVIA.Translator.Serializer.SaveBoolean( stream, isReceive );
		}

		public override void Load( BinaryReader stream )
		{
			if ( !bSubMessageFlag )
			{
				int tmpVal = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				if ( tmpVal != RENVIVIA.ActiveReward.nMsgID )
				{
					throw new RENVIVIAException("ActiveReward.Load() - Invalid message identifier");
				}
			}

			this.active	= RENVIVIA.Translator.Serializer.LoadShort( stream );
			this.imageName	= RENVIVIA.Translator.Serializer.LoadString( stream, "utf-8" );
			// The cast accepts any int, so a type number that the enum does not name is kept as it
			// is rather than rejected.
			this.rewardType	= (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.rewardAmount	= RENVIVIA.Translator.Serializer.LoadInt( stream );
			this.isReceive	= RENVIVIA.Translator.Serializer.LoadBoolean( stream );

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
