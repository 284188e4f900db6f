/*
 * Reads and writes three integers and a boolean with no identifier header. GetLength, Load and
 * Save each cover only these four fields, in one shared order.
 */
using System.IO;

public sealed class FunctionBean : RENVIVIA.IMessage {
    public const int nMsgID = -1;
    private bool bSubMessageFlag;
    public int id;
    public int showLevel;
    public int openLevel;
    public bool isShowOpenNotice;
    public FunctionBean() {
        this.bSubMessageFlag = false;
    }
    public override int GetID() {
        return nMsgID;
    }
    public override int GetLength() {
        // The count starts at the first field rather than at an identifier size, matching Save,
        // which writes no header.
        int length = RENVIVIA.Translator.Serializer.GetIntLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.showLevel);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.openLevel);
        // The boolean is sized by its own helper, so the total is three integer lengths plus one
        // boolean length.
        length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isShowOpenNotice);
        return length;
    }
    /// <summary>
    /// No identifier is read first, so the stream must already be positioned at the id field when
    /// this runs.
    /// </summary>
    public override void Load(BinaryReader stream) {
        this.id = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.showLevel = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.openLevel = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.isShowOpenNotice = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
    }
    /// <summary>
    /// Writes exactly the four fields that GetLength counts, in the order Load reads them back.
    /// </summary>
    public override void Save(BinaryWriter stream) {
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.showLevel);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.openLevel);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isShowOpenNotice);
    }
    public override void SetSubMessageFlag(bool bSubMessageFlag) {
        this.bSubMessageFlag = bSubMessageFlag;
    }
    public override bool GetSubMessageFlag() {
        return this.bSubMessageFlag;
    }
}
