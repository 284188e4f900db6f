/*
 * Reads and writes message fields in a fixed binary layout through static helpers. Each field type
 * has a matching length, save and load function, so callers can size a message before writing it.
 * Numbers go out big-endian through IPAddress byte-order swaps. Unsigned values pass through a
 * signed cast, and floats through their bit patterns. Strings carry an int byte count, with -1 for
 * null, and default to UTF-8. Nested messages are flagged as sub-messages before they are
 * measured, saved or loaded. The Translator static class nests a sealed subclass so the same
 * functions can be reached under that name.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RENVIVIA.Translator
{
    /// <summary>
    /// RENVIVIA - the wire format of the messages: numbers in network byte order,
    /// a string as its byte count (int, -1 for null) followed by its encoded bytes,
    /// a nested message as its body without the message identifier.
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// The protected constructor blocks direct construction but lets the sealed
        /// Translator.Serializer derive from this class.
        /// </summary>
        protected Serializer() {}

        static Encoding GetEncoding(string encoding)
        {
            // A null or empty name means UTF-8. Other names go to Encoding.GetEncoding, which
            // throws for names it doesn't know.
            return string.IsNullOrEmpty(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding);
        }

        // --- lengths
        public static int GetByteLength(byte value) { return 1; }
        public static int GetSByteLength(sbyte value) { return 1; }
        public static int GetBooleanLength(bool value) { return 1; }
        public static int GetShortLength(short value) { return 2; }
        public static int GetUShortLength(ushort value) { return 2; }
        public static int GetIntLength(int value) { return 4; }
        public static int GetUIntLength(uint value) { return 4; }
        public static int GetLongLength(long value) { return 8; }
        public static int GetULongLength(ulong value) { return 8; }
        public static int GetFloatLength(float value) { return 4; }
        public static int GetDoubleLength(double value) { return 8; }

        public static int GetStringLength(string value)
        {
            return GetStringLength(value, null);
        }

        public static int GetStringLength(string value, string encoding)
        {
            // The count covers the 4-byte prefix plus the encoded bytes: "abc" in UTF-8 is 7, and
            // both null and "" are 4.
            return 4 + (value == null ? 0 : GetEncoding(encoding).GetByteCount(value));
        }

        public static int GetMessageLength(IMessage message)
        {
            // Sets the same flag as SaveMessage and LoadMessage, so the nested form is what gets
            // measured. The flag stays set on the message afterwards.
            message.SetSubMessageFlag(true);
            return message.GetLength();
        }

        // --- save
        public static void SaveByte(BinaryWriter stream, byte value) { stream.Write(value); }
        public static void SaveSByte(BinaryWriter stream, sbyte value) { stream.Write(value); }
        public static void SaveBoolean(BinaryWriter stream, bool value) { stream.Write((byte)(value ? 1 : 0)); }
        /// <summary>
        /// BinaryWriter writes little-endian, and the swap on little-endian hosts puts the high
        /// byte first: 0x0102 goes out as 01 02.
        /// </summary>
        public static void SaveShort(BinaryWriter stream, short value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
        public static void SaveUShort(BinaryWriter stream, ushort value) { SaveShort(stream, (short)value); }
        public static void SaveInt(BinaryWriter stream, int value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
        /// <summary>
        /// The cast keeps the bits: uint 0xFFFFFFFF becomes -1 and is written as FF FF FF FF.
        /// Loading casts back the same way.
        /// </summary>
        public static void SaveUInt(BinaryWriter stream, uint value) { SaveInt(stream, (int)value); }
        public static void SaveLong(BinaryWriter stream, long value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
        public static void SaveULong(BinaryWriter stream, ulong value) { SaveLong(stream, (long)value); }
        /// <summary>
        /// The float's raw bits go out as a big-endian int, so the exact value comes back, NaN
        /// payloads included.
        /// </summary>
        public static void SaveFloat(BinaryWriter stream, float value) { SaveInt(stream, BitConverter.SingleToInt32Bits(value)); }
        public static void SaveDouble(BinaryWriter stream, double value) { SaveLong(stream, BitConverter.DoubleToInt64Bits(value)); }

        public static void SaveString(BinaryWriter stream, string value)
        {
            SaveString(stream, value, null);
        }

        public static void SaveString(BinaryWriter stream, string value, string encoding)
        {
            if (value == null)
            {
                SaveInt(stream, -1);
                return;
            }
            // An empty string writes only a 0 prefix, while null writes -1, so the reader can tell
            // the two apart.
            byte[] bytes = GetEncoding(encoding).GetBytes(value);
            SaveInt(stream, bytes.Length);
            stream.Write(bytes);
        }

        public static void SaveStringUTF8(BinaryWriter stream, string value)
        {
            SaveString(stream, value, "utf-8");
        }

        public static void SaveMessage(BinaryWriter stream, IMessage message)
        {
            message.SetSubMessageFlag(true);
            message.Save(stream);
        }

        // --- load
        public static byte LoadByte(BinaryReader stream) { return stream.ReadByte(); }
        public static sbyte LoadSByte(BinaryReader stream) { return stream.ReadSByte(); }
        public static bool LoadBoolean(BinaryReader stream) { return stream.ReadByte() != 0; }
        public static short LoadShort(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt16()); }
        public static ushort LoadUShort(BinaryReader stream) { return (ushort)LoadShort(stream); }
        public static int LoadInt(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt32()); }
        public static uint LoadUInt(BinaryReader stream) { return (uint)LoadInt(stream); }
        public static long LoadLong(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt64()); }
        public static ulong LoadULong(BinaryReader stream) { return (ulong)LoadLong(stream); }
        public static float LoadFloat(BinaryReader stream) { return BitConverter.Int32BitsToSingle(LoadInt(stream)); }
        public static double LoadDouble(BinaryReader stream) { return BitConverter.Int64BitsToDouble(LoadLong(stream)); }

        /// <summary>Fills the buffer with the next bytes of the stream.</summary>
        public static void LoadByte(BinaryReader stream, byte[] buffer)
        {
            // A short read throws instead of leaving the end of the buffer stale.
            int read = stream.Read(buffer, 0, buffer.Length);
            if (read < buffer.Length)
            {
                throw new EndOfStreamException();
            }
        }

        public static string LoadString(BinaryReader stream)
        {
            return LoadString(stream, null);
        }

        public static string LoadString(BinaryReader stream, string encoding)
        {
            int length = LoadInt(stream);
            // Any negative length reads as null, not only -1.
            if (length < 0)
            {
                return null;
            }
            byte[] bytes = stream.ReadBytes(length);
            // ReadBytes returns a shorter array at the end of the stream, so this check turns
            // truncation into an exception.
            if (bytes.Length < length)
            {
                throw new EndOfStreamException();
            }
            return GetEncoding(encoding).GetString(bytes);
        }

        public static string LoadStringUTF8(BinaryReader stream)
        {
            return LoadString(stream, "utf-8");
        }

        public static void LoadMessage(BinaryReader stream, IMessage message)
        {
            message.SetSubMessageFlag(true);
            message.Load(stream);
        }
    }
}

/// <summary>The same Serializer for the callers that write Translator.Serializer under using RENVIVIA.</summary>
public static class Translator
{
    /// <summary>
    /// Sealed and empty: it adds nothing, so every static helper of the base class is reachable as
    /// Translator.Serializer.
    /// </summary>
    public sealed class Serializer : RENVIVIA.Translator.Serializer {}
}
