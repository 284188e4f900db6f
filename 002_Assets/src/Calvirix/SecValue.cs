/*
 * Supplies the DES cipher shared by the Sec value wrappers. A key of eight random ASCII letters is
 * made on first use and kept in a static field for the rest of the process, serving as both key
 * and IV, so every wrapper created in one run uses the same key.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
namespace Calvirix
{
    public class SecValue
    {
        const int KeyLength = 8;
        
        private static byte[] __key = null;
        private static byte[] _key {
            get {
                if (__key == null)
                {
                    __key = RandomKey();
                }
                return __key;
            }
        }

        public static string keyStr {
            get {
                ASCIIEncoding asciiEncoding =new ASCIIEncoding();  
                return asciiEncoding.GetString(_key);
            }
        }

        private static byte[] RandomKey()
        {
            byte[] key = new byte[KeyLength];
            for (int i = 0; i < KeyLength; ++i)  
            {  
                if (UnityEngine.Random.Range(0, 2) == 0)  
                    key[i] = (byte)UnityEngine.Random.Range((int)'A', (int)'Z' + 1);  
                else  
                    key[i] = (byte)UnityEngine.Random.Range((int)'a', (int)'z' + 1);  
            }  
            return key;
        }
        
        private static DESCryptoServiceProvider _provider = new DESCryptoServiceProvider();

        protected static byte[] DesEncrypt(byte[] data)
        {
            // TransformFinalBlock applies the provider's default padding, so the 4 bytes of an int
            // become one 8-byte block and the 8 bytes of a long become 16.
            return _provider.CreateEncryptor(_key, _key).TransformFinalBlock(data, 0, data.Length);
        }

        protected static byte[] DesDecrypt(byte[] data)
        {
            return _provider.CreateDecryptor(_key, _key).TransformFinalBlock(data, 0, data.Length);
        }
    }
}
