using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - LocalLoginLog</summary>
public class LocalLoginLog : LocalBaseLog
{
    /// <summary>
    /// All five strings are encoded as UTF-8. They must be sized, written and read in the same
    /// order: mid, app id, device, OS, MAC.
    /// </summary>
    public string strMid;
    public string strAppId;
    public string strDevice;
    public string strOs;
    public string strMac;
    /// <summary>LocalLoginLog constructor</summary>
    public LocalLoginLog()
    {
        // This sets the type byte that CreateAndLoad reads to rebuild this class.
        type = LocalLogType.Login;
    }

    /// <summary>Gets the length of the message(in bytes).</summary>
    public override int GetLength()
    {
        // fixed fields
        return base.GetLength() + Serializer.GetStringLength(strMid, "utf-8") + Serializer.GetStringLength(strAppId, "utf-8") + Serializer.GetStringLength(strDevice, "utf-8") + Serializer.GetStringLength(strOs, "utf-8") + Serializer.GetStringLength(strMac, "utf-8");
    }

    /// <summary>Saves the message data into a given stream.</summary>
    /// <exception cref="System.IO.IOException">
    /// If some I/O error occurs.
    /// </exception>
    public override void Save(BinaryWriter stream)
    {
        // call super::
        base.Save(stream);
        // save fixed fields
        Serializer.SaveString(stream, strMid, "utf-8");
        Serializer.SaveString(stream, strAppId, "utf-8");
        Serializer.SaveString(stream, strDevice, "utf-8");
        Serializer.SaveString(stream, strOs, "utf-8");
        Serializer.SaveString(stream, strMac, "utf-8");
    }

    /// <summary>Loads the message data from a given stream.</summary>
    /// <exception cref="System.IO.IOException">
    /// If some I/O error occurs.
    /// </exception>
    public override void Load(BinaryReader stream)
    {
        // call super::
        base.Load(stream);

        // load fixed fields
        strMid = Serializer.LoadString(stream, "utf-8");
        // Fields are read back in the order Save wrote them. Changing either side alone shifts
        // every later field.
        strAppId = Serializer.LoadString(stream, "utf-8");
        strDevice = Serializer.LoadString(stream, "utf-8");
        strOs = Serializer.LoadString(stream, "utf-8");
        strMac = Serializer.LoadString(stream, "utf-8");
    }
}
