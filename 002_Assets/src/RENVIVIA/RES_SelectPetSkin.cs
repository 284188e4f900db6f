/*
 * Serializes the reply to a pet skin selection. After an optional network-order identifier comes
 * nErrCode, and only a zero code carries pet_id and pet_skin_id as two shorts. GetLength, Save and
 * Load make the same check, so they agree on where the message ends.
 */
namespace RENVIVIA
{
    /**
	 * 回应选择宠物皮肤
	 */
    public sealed class RES_SelectPetSkin : IMessage
    {
        public const int nMsgID = 10829;
        /// <summary>
        /// When true, no identifier is counted, written or expected.
        /// </summary>
        private bool bSubMessageFlag;
        public int nErrCode;
        public short pet_id;
        public short pet_skin_id;

        public RES_SelectPetSkin()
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
            // Example: a nonzero nErrCode such as 2 gives a length of just the identifier and the
            // code, with both shorts left out.
            if (nErrCode == 0)
            {
                length += RENVIVIA.Translator.Serializer.GetShortLength(pet_id);
                length += RENVIVIA.Translator.Serializer.GetShortLength(pet_skin_id);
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
            // Skipping the ids on failure keeps the written fields in step with what GetLength
            // counted.
            if (nErrCode == 0)
            {
                Translator.Serializer.SaveShort(stream, pet_id);
                Translator.Serializer.SaveShort(stream, pet_skin_id);
            }

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    // Raised once the decoded header differs from nMsgID; those four bytes are
                    // already consumed.
                    throw new RENVIVIAException("RES_SelectPetSkin.Load() - Invalid message identifier");
                }
            }

            nErrCode = Translator.Serializer.LoadInt(stream);
            // On a nonzero code, pet_id and pet_skin_id keep the values they had before this call.
            if (nErrCode == 0)
            {
                pet_id = Translator.Serializer.LoadShort(stream);
                pet_skin_id = Translator.Serializer.LoadShort(stream);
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
