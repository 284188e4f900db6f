/*
 * Serializes a ranking row of a 64-bit user number, three UTF-8 strings and two integers, with no
 * identifier header. GetLength, Load and Save share one field order, and nothing in the stream
 * marks where this record begins.
 */
using System.IO;

namespace com.galrobex.utils {
public sealed class RankData {
    public long userNum;
    /// <summary>
    /// Null until Load or the caller assigns it; the three string fields are handed to the
    /// Serializer with no null check in this class.
    /// </summary>
    public string userId = null;
    public string userName = null;
    public string headUrl = null;
    public int rank;
    public int rankValue;

    public int GetLength() {
        // The long field comes first because nothing precedes it on the wire; the string sizes
        // depend on their UTF-8 encoding.
        int length = RENVIVIA.Translator.Serializer.GetLongLength(this.userNum);
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.userId, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.userName, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.headUrl, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.rank);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.rankValue);
        return length;
    }

    public void Load(BinaryReader stream) {
        this.userNum = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.userId = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.userName = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.headUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.rank = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.rankValue = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    /// <summary>
    /// The write order must match Load: userNum, then the three strings, then rank and rankValue.
    /// </summary>
    public void Save(BinaryWriter stream) {
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNum);
        RENVIVIA.Translator.Serializer.SaveString(stream, this.userId, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.userName, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.headUrl, "utf-8");
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rank);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rankValue);
    }
}
}
