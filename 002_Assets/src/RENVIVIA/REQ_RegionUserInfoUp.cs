/*
 * Serializes a request that sends a game user id with a region user name and password, and a
 * bodiless response that only acknowledges it. The request writes its optional big-endian id
 * header, then the three strings in a fixed order. Its Load checks the id and reads the strings
 * back in the same order. The response's length is 4 bytes with the header and 0 as a sub-message,
 * and its Load only validates the id.
 */
using System;
using System.Net;
using System.IO;

namespace RENVIVIA
{
    public sealed class REQ_RegionUserInfoUp : IMessage
    {
        public const int nMsgID = 11110;
        private bool bSubMessageFlag;

        public string game_uid;

        public string region_username;

        public string region_userpwd;

        public REQ_RegionUserInfoUp()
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
                nLength += sizeof(int);        //	nMsgID
            nLength += Translator.Serializer.GetStringLength(game_uid, "utf-8");
            nLength += Translator.Serializer.GetStringLength(region_username, "utf-8");
            nLength += Translator.Serializer.GetStringLength(region_userpwd, "utf-8");
            // The header plus the three string sizes; this must match what Save writes, field for
            // field.
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Translator.Serializer.SaveString(stream, game_uid, "utf-8");
            Translator.Serializer.SaveString(stream, region_username, "utf-8");
            Translator.Serializer.SaveString(stream, region_userpwd, "utf-8");
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("REQ_RegionUserInfoUp.Load() - Invalid message identifier");
            }

            // Reads with LoadStringUTF8 while Save writes with SaveString and "utf-8"; both must
            // consume identical bytes, in the order game_uid, region_username, region_userpwd.
            game_uid = Translator.Serializer.LoadStringUTF8(stream);
            region_username = Translator.Serializer.LoadStringUTF8(stream);
            region_userpwd = Translator.Serializer.LoadStringUTF8(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }

    public sealed class RES_RegionUserInfoUp : IMessage
    {
        public const int nMsgID = 11111;
        private bool bSubMessageFlag;

        public RES_RegionUserInfoUp()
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
                nLength += sizeof(int);        //	nMsgID

            // With no body this is 4 as a standalone message and 0 when the sub-message flag is
            // set.
            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
        }

        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                Int32 nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // Nothing follows this check, so a matching id is all that Load verifies.
                if (nMessageID != nMsgID)
                    throw new RENVIVIAException("RES_RegionUserInfoUp.Load() - Invalid message identifier");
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
    }
}
