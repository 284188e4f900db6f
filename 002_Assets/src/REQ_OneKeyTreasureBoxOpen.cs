/*
 * Encodes a request holding two event keys, discountEventKey then chanceEventKey, behind an
 * optional message ID. Unlike the sibling messages, the ID is written and read through
 * Serializer.SaveInt and LoadInt rather than through IPAddress byte-order calls, and no user
 * number is sent.
 */
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_OneKeyTreasureBoxOpen : IMessage
{
    public const int nMsgID = 11150;
    public long discountEventKey;
    public long chanceEventKey;
    /// <summary>
    /// Set to true to leave out the ID header; GetLength, Save and Load all test it, so it must not
    /// change between them.
    /// </summary>
    private bool bSubMessageFlag;

    public REQ_OneKeyTreasureBoxOpen()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!bSubMessageFlag)
        {
            num += Serializer.GetIntLength(nMsgID);
        }
        num += Serializer.GetLongLength(discountEventKey);
        // The total is the optional ID length plus both key lengths, in the order Save writes
        // them.
        return num + Serializer.GetLongLength(chanceEventKey);
    }

    public override void Save(BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveLong(SaveStream, discountEventKey);
        RENVIVIA.Translator.Serializer.SaveLong(SaveStream, chanceEventKey);
    }

    public override void Load(BinaryReader LoadStream)
    {
        // The ID is read and checked only when the flag is clear; with the flag set, reading
        // starts directly at discountEventKey.
        if (!bSubMessageFlag && RENVIVIA.Translator.Serializer.LoadInt(LoadStream) != nMsgID)
        {
            throw new RENVIVIAException("REQ_OneKeyTreasureBoxOpen.Load() - Invalid message identifier");
        }
        discountEventKey = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
        chanceEventKey = RENVIVIA.Translator.Serializer.LoadLong(LoadStream);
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
