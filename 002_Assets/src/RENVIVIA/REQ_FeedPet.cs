/*
 * Serializes a feed request, made up of a user number and a pet id, to and from a binary stream.
 * GetLength, Save and Load handle the same layout in the same order: an optional message
 * identifier, then nUserNo as a long and pet_id as a short.
 */
namespace RENVIVIA
{
    /**
	 * 请求喂养宠物协议
	 */
    public sealed class REQ_FeedPet : IMessage
    {
        public const int nMsgID = 10830;
        /// <summary>
        /// When set, the identifier is left out of the length, the output and the expected input,
        /// so both sides must use the same setting.
        /// </summary>
        private bool bSubMessageFlag;
        public long nUserNo;
        public short pet_id;

        public REQ_FeedPet()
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

            length += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_id);

            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                // Passed through HostToNetworkOrder before BinaryWriter writes it, and Load undoes
                // this with NetworkToHostOrder.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            // No field tags are written, so this order must match Load and GetLength.
            Translator.Serializer.SaveLong(stream, nUserNo);
            Translator.Serializer.SaveShort(stream, pet_id);

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("REQ_FeedPet.Load() - Invalid message identifier");
                }
            }

            nUserNo = Translator.Serializer.LoadLong(stream);
            pet_id = Translator.Serializer.LoadShort(stream);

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
