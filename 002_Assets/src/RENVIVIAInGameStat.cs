/*
 * Serializes a block of eighteen 16-bit signed counters as one message. GetLength, Save and Load
 * list the counters in the same fixed order, from yellow through cupcake. No field is tagged, so
 * that order alone decides where each value sits in the byte stream. As with the other message
 * classes, a big-endian identifier comes first unless the sub-message flag is set. Load refuses a
 * stand-alone stream whose identifier differs.
 */
using System.IO;
using System.Net;

public sealed class RENVIVIAInGameStat : RENVIVIA.IMessage {
    public const int nMsgID = 213378554;
    /// <summary>
    /// GetLength, Save and Load all read this flag. It must hold the same value when a stat block
    /// is written as when it is read back. Otherwise the reader will take four bytes of counters as
    /// an identifier, or read the identifier as counters.
    /// </summary>
    private bool bSubMessageFlag;
    /// <summary>
    /// Each counter is a short, so it can hold values from -32768 to 32767 only.
    /// </summary>
    public short yellow;
    public short brown;
    public short green;
    public short blue;
    public short white;
    public short pink;
    public short red;
    public short stripe;
    public short flower;
    public short rainbow;
    /// <summary>
    /// These six fields come after the single counters and keep their own fixed order. Load relies
    /// on their position, not their names.
    /// </summary>
    public short stripexstripe;
    public short flowerxflower;
    public short rainbowxrainbow;
    public short stripexflower;
    public short stripexrainbow;
    public short flowerxrainbow;
    public short jelly;
    public short cupcake;
    public RENVIVIAInGameStat()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The sum is the optional identifier plus eighteen short lengths. It stays correct only
        // while this list and Save's list name the same fields.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.yellow);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.brown);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.green);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.blue);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.white);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.pink);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.red);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.stripe);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.flower);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.rainbow);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.stripexstripe);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.flowerxflower);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.rainbowxrainbow);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.stripexflower);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.stripexrainbow);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.flowerxrainbow);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.jelly);
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.cupcake);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // The write order here must stay identical to Load's read order. Swapping two lines would
        // silently exchange their values on the reading side; both are shorts, so no error would
        // arise.
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.yellow);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.brown);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.green);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.blue);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.white);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.pink);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.red);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.stripe);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.flower);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.rainbow);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.stripexstripe);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.flowerxflower);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.rainbowxrainbow);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.stripexflower);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.stripexrainbow);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.flowerxrainbow);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.jelly);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.cupcake);
    }
    public override void Load(BinaryReader stream)
    {
        // When the flag is clear, the four leading bytes are read and compared before any counter
        // is touched. A mismatch therefore leaves every counter at its previous value.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("RENVIVIAInGameStat.Load() - Invalid message identifier");
        // After a passed header check, yellow takes the first short read, brown the second, and so
        // on, until cupcake takes the eighteenth.
        this.yellow = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.brown = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.green = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.blue = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.white = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.pink = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.red = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.stripe = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.flower = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.rainbow = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.stripexstripe = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.flowerxflower = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.rainbowxrainbow = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.stripexflower = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.stripexrainbow = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.flowerxrainbow = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.jelly = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.cupcake = RENVIVIA.Translator.Serializer.LoadShort(stream);
    }
    /// <summary>
    /// Set this before calling GetLength, Save or Load. Changing it between Save and a later
    /// GetLength makes the reported size disagree with the bytes already written.
    /// </summary>
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
