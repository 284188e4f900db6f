/*
 * Serializes pet system data: the user's pets, one pet info bean, the skill and skin lists, and
 * nine numeric settings. Each list is preceded by a count field, a byte for user pets and shorts
 * for skills and skins. Nested entries serialize themselves through their own GetLength, Save and
 * Load. All three layout methods must visit the parts in the same order: optional identifier, user
 * pets, userPetInfoClientBean, skills, skins, then the nine settings.
 */
using System.Collections.Generic;
namespace RENVIVIA
{
    /**
	 * 服务端返回宠物系统信息
	 */
    public sealed class RES_PetInfo : IMessage
    {
        public const int nMsgID = 10823;
        /// <summary>
        /// When true, the identifier is omitted. The setting applies to this message only and is
        /// not passed on to the nested beans here.
        /// </summary>
        private bool bSubMessageFlag;
        //用户宠物信息
        public byte userPetClientCount;
        public List<UserPetClientBean> userPetClientList = new List<UserPetClientBean>();
        //宠物信息
        public UserPetInfoClientBean userPetInfoClientBean = new UserPetInfoClientBean();
        //宠物技能配置
        public short petSkillCount;
        public List<PetSkillBean> petSkillList = new List<PetSkillBean>();
        //宠物皮肤配置
        public short petSkinCount;
        public List<PetSkinBean> petSkinList = new List<PetSkinBean>();
        public short pet_buy_cost;
        public byte pet_day_task_num;
        public short pet_skill_reset_cost;
        public short pet_feed_add_hp;
        public short pet_second_skill_open_level;
        public short pet_third_skill_open_level;
        public short pet_max_level;
        public short pet_max_hp;
        public short pet_day_dis_hp;

        public RES_PetInfo()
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

            length += RENVIVIA.Translator.Serializer.GetByteLength(userPetClientCount);
            // Sizes every entry in the list. Because Save writes userPetClientCount entries, the
            // count must equal the list size for this length to match.
            for (int i = 0; i < userPetClientList.Count; i++)
            {
                UserPetClientBean temp = userPetClientList[i];
                length += temp.GetLength();
            }
            length += userPetInfoClientBean.GetLength();
            length += RENVIVIA.Translator.Serializer.GetShortLength(petSkillCount);
            for (int i = 0; i < petSkillList.Count; i++)
            {
                PetSkillBean temp = petSkillList[i];
                length += temp.GetLength();
            }

            length += RENVIVIA.Translator.Serializer.GetShortLength(petSkinCount);
            for (int i = 0; i < petSkinList.Count; i++)
            {
                PetSkinBean temp = petSkinList[i];
                length += temp.GetLength();
            }

            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_buy_cost);
            length += RENVIVIA.Translator.Serializer.GetByteLength(pet_day_task_num);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_skill_reset_cost);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_feed_add_hp);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_second_skill_open_level);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_third_skill_open_level);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_max_level);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_max_hp);
            length += RENVIVIA.Translator.Serializer.GetShortLength(pet_day_dis_hp);
            return length;
        }


        public override void Save(System.IO.BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(System.Net.IPAddress.HostToNetworkOrder((int)nMsgID));
            }

            Translator.Serializer.SaveByte(stream, userPetClientCount);
            // Loops on the count field rather than the list, so the count must not exceed
            // userPetClientList.Count or the indexer throws. For example, a count of 3 with two
            // entries fails at i = 2.
            for (int i = 0; i < userPetClientCount; i++)
            {
                UserPetClientBean temp = userPetClientList[i];
                temp.Save(stream);
            }

            userPetInfoClientBean.Save(stream);

            // petSkillCount is written as given while the loop writes every list entry, so a
            // reader relies on the two being equal.
            Translator.Serializer.SaveShort(stream, petSkillCount);
            for (int i = 0; i < petSkillList.Count; i++)
            {
                PetSkillBean temp = petSkillList[i];
                temp.Save(stream);
            }

            Translator.Serializer.SaveShort(stream, petSkinCount);
            for (int i = 0; i < petSkinList.Count; i++)
            {
                PetSkinBean temp = petSkinList[i];
                temp.Save(stream);
            }

            // Written in the same order Load reads them; a shift here mislabels every setting
            // after it.
            Translator.Serializer.SaveShort(stream, pet_buy_cost);
            Translator.Serializer.SaveByte(stream, pet_day_task_num);
            Translator.Serializer.SaveShort(stream, pet_skill_reset_cost);
            Translator.Serializer.SaveShort(stream, pet_feed_add_hp);
            Translator.Serializer.SaveShort(stream, pet_second_skill_open_level);
            Translator.Serializer.SaveShort(stream, pet_third_skill_open_level);
            Translator.Serializer.SaveShort(stream, pet_max_level);
            Translator.Serializer.SaveShort(stream, pet_max_hp);
            Translator.Serializer.SaveShort(stream, pet_day_dis_hp);

        }


        public override void Load(System.IO.BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int sharpMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (sharpMsgID != nMsgID)
                {
                    throw new RENVIVIAException("RES_PetInfo.Load() - Invalid message identifier");
                }
            }

            // Clearing first keeps a reused instance from piling earlier pet entries onto this
            // read.
            userPetClientList.Clear();
            // The byte count decides how many UserPetClientBean objects are created and loaded,
            // and each reads its own bytes from the stream.
            userPetClientCount = Translator.Serializer.LoadByte(stream);
            for (int i = 0; i < userPetClientCount; i++)
            {
                UserPetClientBean temp = new UserPetClientBean();
                temp.Load(stream);
                userPetClientList.Add(temp);
            }
            userPetInfoClientBean.Load(stream);
            petSkillCount = Translator.Serializer.LoadShort(stream);
            // If the short count is read as negative, this loop runs zero times.
            for (int i = 0; i < petSkillCount; i++)
            {
                PetSkillBean temp = new PetSkillBean();
                temp.Load(stream);
                petSkillList.Add(temp);
            }
            petSkinCount = Translator.Serializer.LoadShort(stream);
            for (int i = 0; i < petSkinCount; i++)
            {
                PetSkinBean temp = new PetSkinBean();
                temp.Load(stream);
                petSkinList.Add(temp);
            }
            // The nine settings follow the skin list in a fixed order. pet_day_task_num is the
            // only byte among them; the rest are shorts.
            pet_buy_cost = Translator.Serializer.LoadShort(stream);
            pet_day_task_num = Translator.Serializer.LoadByte(stream);
            pet_skill_reset_cost = Translator.Serializer.LoadShort(stream);
            pet_feed_add_hp = Translator.Serializer.LoadShort(stream);
            pet_second_skill_open_level = Translator.Serializer.LoadShort(stream);
            pet_third_skill_open_level = Translator.Serializer.LoadShort(stream);
            pet_max_level = Translator.Serializer.LoadShort(stream);
            pet_max_hp = Translator.Serializer.LoadShort(stream);
            pet_day_dis_hp = Translator.Serializer.LoadShort(stream);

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
