/*
 * Decodes the user's stage-lobby snapshot. After the optional message ID come nCurrentLevel and
 * nLastUnlockStage as shorts, then three short-keyed maps of nested messages, each with a 4-byte
 * network-order count in front; oUserMoneyInfo sits between the second and third map. Next comes a
 * needUpdate flag that gates two UTF-8 strings, then a one-byte-counted list of self-serializing
 * FunctionBean objects, and last clientVersion as a UTF-8 string. GetLength, Save and Load walk
 * these pieces in the same order, so a change to one must be mirrored in the other two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_UserStageLobbyInfo_v244 : IMessage
{
    public const int nMsgID = 11141;

    private bool bSubMessageFlag;
    
    /// <summary>
    /// GetLength, Save and Load never write, read or count this field, so it holds only what local
    /// code assigns.
    /// </summary>
    public short nCurrentStage;
    public short nCurrentLevel;
    public short nLastUnlockStage;
    /// <summary>
    /// Decides whether cdnVersion and cdnDesc follow on the wire; when false, neither string is
    /// written, read or counted.
    /// </summary>
    public bool needUpdate = false;
    public string cdnVersion;
    public string cdnDesc;
    public string clientVersion;
    public Dictionary<short, LEVEL_PLAYINFO> levelPlayInfo = new Dictionary<short, LEVEL_PLAYINFO>();
    public Dictionary<short, FRIENDS_LEVEL_PLAYINFO> friendsLevelPlayInfo = new Dictionary<short, FRIENDS_LEVEL_PLAYINFO>();
    /// <summary>
    /// Created up front because Load fills this existing object in place through LoadMessage rather
    /// than replacing it.
    /// </summary>
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();
    public Dictionary<short, FRIENDS_PLAYINFO> friendsLevelList = new Dictionary<short, FRIENDS_PLAYINFO>();
    public List<FunctionBean> functionList = new List<FunctionBean>();

    public RES_UserStageLobbyInfo_v244()
    {
        bSubMessageFlag = false;
    }

    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLen = 0;

        if( !bSubMessageFlag )
            nLen += Serializer.GetIntLength( nMsgID );

        nLen += Serializer.GetShortLength( nCurrentLevel );
        nLen += Serializer.GetShortLength( nLastUnlockStage );

        // Fixed 4 bytes for the Int32 count of levelPlayInfo written in Save; the same holds for
        // the two later maps.
        nLen += 4;
        foreach( KeyValuePair<short, LEVEL_PLAYINFO> pair in levelPlayInfo )
        {
            nLen += Serializer.GetShortLength( pair.Key );
            nLen += Serializer.GetMessageLength( pair.Value );
        }

        nLen += 4;
        foreach( KeyValuePair<short, FRIENDS_LEVEL_PLAYINFO> pair in friendsLevelPlayInfo )
        {
            nLen += Serializer.GetShortLength( pair.Key );
            nLen += Serializer.GetMessageLength( pair.Value );
        }

        nLen += Serializer.GetMessageLength( oUserMoneyInfo );

        nLen += 4;
        foreach( KeyValuePair<short, FRIENDS_PLAYINFO> pair in friendsLevelList )
        {
            nLen += Serializer.GetShortLength( pair.Key );
            nLen += Serializer.GetMessageLength( pair.Value );
        }

        nLen += Serializer.GetBooleanLength(needUpdate);
        // The two CDN strings count only when needUpdate is set, mirroring the conditional write
        // in Save.
        if (needUpdate)
            nLen += Serializer.GetStringLength(cdnVersion) + Serializer.GetStringLength(cdnDesc);

        // One byte for the functionList count written by SaveByte.
        nLen += 1;
        foreach (FunctionBean value in functionList)
        {
            // Each FunctionBean reports its own size, since it writes itself through its own Save.
            nLen += value.GetLength();
        }
        nLen += Serializer.GetStringLength(clientVersion, "utf-8");

        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

        Serializer.SaveShort(stream, nCurrentLevel);
        Serializer.SaveShort(stream, nLastUnlockStage);

        stream.Write(IPAddress.HostToNetworkOrder(levelPlayInfo.Count));
        foreach (KeyValuePair<short, LEVEL_PLAYINFO> pair in levelPlayInfo)
        {
            Serializer.SaveShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }

        stream.Write(IPAddress.HostToNetworkOrder(friendsLevelPlayInfo.Count));
        foreach (KeyValuePair<short, FRIENDS_LEVEL_PLAYINFO> pair in friendsLevelPlayInfo)
        {
            Serializer.SaveShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }

        Serializer.SaveMessage(stream, oUserMoneyInfo);

        stream.Write(IPAddress.HostToNetworkOrder(friendsLevelList.Count));
        foreach (KeyValuePair<short, FRIENDS_PLAYINFO> pair in friendsLevelList)
        {
            Logger.LogError("friendsLevelList : ushort" + pair.Key);
            Serializer.SaveShort(stream, pair.Key);
            Serializer.SaveMessage(stream, pair.Value);
        }

        Serializer.SaveBoolean(stream, needUpdate);
        if (needUpdate)
        {
            Serializer.SaveString(stream, cdnVersion, "utf-8");
            Serializer.SaveString(stream, cdnDesc, "utf-8");
        }

        // The byte cast limits the described list to 0 to 255 entries, and Load reads exactly that
        // many beans.
        Serializer.SaveByte(stream, (byte) functionList.Count);
        foreach (FunctionBean functionBean in functionList)
        {
            functionBean.Save(stream);
        }
        Serializer.SaveString(stream, clientVersion, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        int nTmp;
        int nCount;

        if (!bSubMessageFlag)
        {
            nTmp = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nTmp != nMsgID)
                throw new RENVIVIAException("RES_UserStageLobbyInfo_v244.Load() - Invalid message identifier");
        }

        nCurrentLevel = Serializer.LoadShort(stream);
        nLastUnlockStage = Serializer.LoadShort(stream);

        // Each collection is cleared before reading so entries from an earlier Load on the same
        // instance do not linger; Dictionary.Add throws ArgumentException if the stream repeats a
        // key within one map.
        levelPlayInfo.Clear();
        nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nCount; ++i)
        {
            short key = Serializer.LoadShort(stream);
            LEVEL_PLAYINFO value = new LEVEL_PLAYINFO();
            Serializer.LoadMessage(stream, value);
            levelPlayInfo.Add(key, value);
        }

        friendsLevelPlayInfo.Clear();
        nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nCount; ++i)
        {
            short key = Serializer.LoadShort(stream);
            FRIENDS_LEVEL_PLAYINFO value = new FRIENDS_LEVEL_PLAYINFO();
            Serializer.LoadMessage(stream, value);
            friendsLevelPlayInfo.Add(key, value);
        }

        Serializer.LoadMessage(stream, oUserMoneyInfo);

        friendsLevelList.Clear();
        nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nCount; ++i)
        {
            short key = Serializer.LoadShort(stream);
            FRIENDS_PLAYINFO value = new FRIENDS_PLAYINFO();
            Serializer.LoadMessage(stream, value);
            friendsLevelList.Add(key, value);
        }

        // When the flag is false, cdnVersion and cdnDesc are left untouched and keep whatever they
        // held before this Load.
        needUpdate = Serializer.LoadBoolean(stream);
        if (needUpdate)
        {
            cdnVersion = Serializer.LoadString(stream, "utf-8");
            cdnDesc = Serializer.LoadString(stream, "utf-8");
        }

        functionList.Clear();
        int num = Serializer.LoadByte(stream);
        for (int i = 0; i < num; i++)
        {
            FunctionBean functionBean = new FunctionBean();
            functionBean.Load(stream);
            functionList.Add(functionBean);
        }

        // clientVersion is read unconditionally, unlike the two CDN strings, so it is present
        // whatever needUpdate holds.
        clientVersion = Serializer.LoadString(stream, "utf-8");

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
}
