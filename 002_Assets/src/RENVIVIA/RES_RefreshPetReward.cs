/*
 * Serializes the reply to a pet reward refresh. After an optional identifier comes nErrCode, and
 * only a zero code is followed by pet_id, the two last-feed wait times and an optional reward. The
 * reward is encoded as a boolean presence flag, followed when present by its type and amount as
 * two ints. GetLength, Save and Load all test nErrCode and that flag the same way.
 */
using System;
namespace RENVIVIA
{
    /**
	 * 回应刷新宠物奖励
	 */
    public sealed class RES_RefreshPetReward : IMessage
    {
        public const int nMsgID = 10833;
        /// <summary>
        /// When true, the message begins directly with nErrCode.
        /// </summary>
        private bool bSubMessageFlag;
        public int nErrCode;
        public short pet_id;
        public int last_feed_wait_time;
        public int last_feed_max_wait_time;
        /// <summary>
        /// May be null. A null reward is sent as a false flag with no reward fields, and Load turns
        /// a false flag back into null.
        /// </summary>
        public Reward reward;

        public RES_RefreshPetReward()
        {
            bSubMessageFlag = false;
        }

        #region IMessage 成员

        public override int GetID()
        {
            return nMsgID;
        }

        public override int GetLength()
        {
            int length = 0;
            if (!bSubMessageFlag)
            {
                length += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
            }

            length += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
            if (nErrCode == 0)
            {
                length += RENVIVIA.Translator.Serializer.GetShortLength(pet_id);
                length += RENVIVIA.Translator.Serializer.GetIntLength(last_feed_wait_time);
                length += RENVIVIA.Translator.Serializer.GetIntLength(last_feed_max_wait_time);
                // The flag is counted whether or not a reward exists; its two ints are added only
                // when it does.
                length += RENVIVIA.Translator.Serializer.GetBooleanLength(reward != null);
                if (reward != null)
                {
                    // Example: with nErrCode 0 and a reward, the body is the code, a short, two
                    // ints, the flag and two more ints. With a null reward, the last two ints drop
                    // out.
                    length += RENVIVIA.Translator.Serializer.GetIntLength((Int32)reward.rewardType);
                    length += RENVIVIA.Translator.Serializer.GetIntLength((Int32)reward.rewardAmount);
                }
            }

            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            Translator.Serializer.SaveInt(stream, nErrCode);
            if (nErrCode == 0)
            {
                Translator.Serializer.SaveShort(stream, pet_id);
                Translator.Serializer.SaveInt(stream, last_feed_wait_time);
                Translator.Serializer.SaveInt(stream, last_feed_max_wait_time);
                Translator.Serializer.SaveBoolean(stream, reward != null);
                if (reward != null)
                {
                    Translator.Serializer.SaveInt(stream, (Int32)reward.rewardType);
                    // The UInt32 amount is cast to Int32 for writing and back to UInt32 in Load,
                    // so in the default unchecked context the 32 bits survive the round trip even
                    // above Int32.MaxValue.
                    Translator.Serializer.SaveInt(stream, (Int32)reward.rewardAmount);
                }
            }

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("RES_RefreshPetReward.Load() - Invalid message identifier");
                }
            }

            nErrCode = Translator.Serializer.LoadInt(stream);
            if (nErrCode == 0)
            {
                pet_id = Translator.Serializer.LoadShort(stream);
                last_feed_wait_time = Translator.Serializer.LoadInt(stream);
                last_feed_max_wait_time = Translator.Serializer.LoadInt(stream);
                // Read only on a zero code; it decides whether a new Reward is built or reward is
                // set to null.
                bool hasField = Translator.Serializer.LoadBoolean(stream);
                if (hasField)
                {
                    reward = new Reward();
                    // An int with no matching CommonRewardType member still casts, giving an
                    // unnamed enum value.
                    reward.rewardType = (CommonRewardType)Translator.Serializer.LoadInt(stream);
                    reward.rewardAmount = (UInt32)Translator.Serializer.LoadInt(stream);
                }
                else
                {
                    reward = null;
                }
            }

        }

        #endregion

        #region Sub protocol compatible functions

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }

        #endregion

    }
}
