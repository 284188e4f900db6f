/*
 * Reads and writes a record of two shorts and four UTF-8 strings. Unlike the RENVIVIA.IMessage
 * classes, it has no identifier header and no sub-message flag. GetLength, Load and Save walk the
 * six fields in one order, and that order alone fixes their layout on the stream.
 */
using System.IO;

namespace com.galrobex.utils {
public sealed class PetSelectorBean {
    public short id;
    /// <summary>
    /// The string fields start as null and keep that value until Load or the caller sets them.
    /// GetLength and Save pass them to the Serializer as they are.
    /// </summary>
    public string name = null;
    public string curSkin = null;
    public short skillType;
    public string skillArgs = null;
    public string skillDesc = null;

    public int GetLength() {
        // The total is the sum of each field's encoded size, with strings measured in UTF-8,
        // matching what Save writes.
        int length = RENVIVIA.Translator.Serializer.GetShortLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.curSkin, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetShortLength(this.skillType);
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.skillArgs, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.skillDesc, "utf-8");
        return length;
    }

    public void Load(BinaryReader stream) {
        // No header is read first, so the stream must already be positioned at the start of this
        // record.
        this.id = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.curSkin = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.skillType = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.skillArgs = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.skillDesc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
    }

    public void Save(BinaryWriter stream) {
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.curSkin, "utf-8");
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.skillType);
        RENVIVIA.Translator.Serializer.SaveString(stream, this.skillArgs, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.skillDesc, "utf-8");
    }
}
}
