// Stand-in for Zipper (the compress-and-AES-128 helper of the game's HTTP transport library):
// text is gzip-compressed (System.IO.Compression), AES-128 encrypted and written as Base64, and
// back. The vendor's key is not known; this stand-in uses its own key, so only text written by
// this class (a loopback test server using it too) can be read back.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

public static class Zipper
{
    // AES-128: a 16-byte key of the stand-in's own.
    static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Zipper stand-in key")).AsSpan(0, 16).ToArray();

    /// <summary>Base64 of: a random 16-byte IV, then the AES-128-CBC encryption of the gzip of the UTF-8 text.</summary>
    public static string CompressAndEncrypt128String(string text)
    {
        byte[] compressed;
        using (var buffer = new MemoryStream())
        {
            using (var gzip = new GZipStream(buffer, CompressionLevel.Optimal, true))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                gzip.Write(plain, 0, plain.Length);
            }
            compressed = buffer.ToArray();
        }
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(compressed, aes.IV);
            byte[] all = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(all, 0);
            cipher.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }
    }

    /// <summary>The text that CompressAndEncrypt128String wrote; throws (FormatException,
    /// CryptographicException, InvalidDataException) on any other input.</summary>
    public static string Decrypt128AndDeCompressString(string data)
    {
        byte[] all = Convert.FromBase64String(data);
        if (all.Length < 16)
        {
            throw new CryptographicException("Zipper: data too short");
        }
        byte[] compressed;
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] iv = all.AsSpan(0, 16).ToArray();
            compressed = aes.DecryptCbc(all.AsSpan(16).ToArray(), iv);
        }
        using (var gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
        using (var reader = new StreamReader(gzip, Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }
}
