/*
 * Serializes the reply to a pet skill reset. An optional identifier comes before nErrCode, and
 * when the code is zero it is followed by pet_id, a byte count and that many skill ids as shorts.
 * GetLength, Save and Load apply the same zero-code test, so a failure reply stops after the code.
 */
using System.Collections.Generic;
namespace RENVIVIA
{
    /**
	 * 重置宠物技能协议
	 */
    public sealed class RES_ResetPetSkill : IMessage
    {
        public const int nMsgID = 10827;
        /// <summary>
        /// When true, the identifier is skipped and the body starts with nErrCode.
        /// </summary>
        private bool bSubMessageFlag;
        public int nErrCode;
        public short pet_id;
        /// <summary>
        /// A byte, so at most 255 ids can be announced. It is held separately from skill_idList,
        /// and a reader depends on it equaling the number of ids written.
        /// </summary>
        public byte skillIdCount;
        public List<short> skill_idList = new List<short>();

        public RES_ResetPetSkill()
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
                length += RENVIVIA.Translator.Serializer.GetByteLength(skillIdCount);
                // Example: with nErrCode 0, pet_id 7 and three ids, the length adds the code, one
                // short, one byte and three shorts.
                for (int i = 0; i < skill_idList.Count; i++)
                {
                    length += RENVIVIA.Translator.Serializer.GetShortLength(skill_idList[i]);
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
                Translator.Serializer.SaveByte(stream, skillIdCount);
                // Writes every list entry regardless of skillIdCount, which is why the two must
                // match.
                for (int i = 0; i < skill_idList.Count; i++)
                {
                    Translator.Serializer.SaveShort(stream, skill_idList[i]);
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
                    throw new RENVIVIAException("RES_ResetPetSkill.Load() - Invalid message identifier");
                }
            }

            nErrCode = Translator.Serializer.LoadInt(stream);
            if (nErrCode == 0)
            {
                pet_id = Translator.Serializer.LoadShort(stream);
                skillIdCount = Translator.Serializer.LoadByte(stream);
                // The ids read are added to skill_idList in stream order; the count read here, not
                // the list, bounds the loop.
                for (int i = 0; i < skillIdCount; i++)
                {
                    short temp = Translator.Serializer.LoadShort(stream);
                    skill_idList.Add(temp);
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
