/*
 * Serializes a request holding only a user number, under message ID 0x294a (decimal 10570). The ID
 * header comes before the user number in Save and Load and is counted by GetLength. When the
 * sub-message flag is set, all three skip it.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_GetTurnTableInfo : IMessage
{
    public const int nMsgID = 0x294a;
    /// <summary>
    /// False from construction, so a standalone message carries its ID unless
    /// SetSubMessageFlag(true) is called before Save, Load or GetLength.
    /// </summary>
    private bool bSubMessageFlag;
    public long nUserNo;

    public REQ_GetTurnTableInfo()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x294a;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(0x294a);
        }
        return (num + Serializer.GetLongLength(this.nUserNo));
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The header is read and converted from network byte order directly. Any other value
            // throws before nUserNo is read.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != 0x294a)
            {
                throw new RENVIVIAException("REQ_GetTurnTableInfo.Load() - Invalid message identifier");
            }
        }
        this.nUserNo = Serializer.LoadLong(stream);
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x294a);
        }
        Serializer.SaveLong(stream, this.nUserNo);
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}
