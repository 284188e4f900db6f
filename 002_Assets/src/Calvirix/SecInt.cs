/*
 * Holds an int only as DES-encrypted bytes of its four-byte BitConverter form; converting from int
 * encrypts, converting back decrypts, and a null SecInt converts to 0. valueStr shows the
 * encrypted bytes as hex.
 */
using System;
using System.Security.Cryptography;
namespace Calvirix
{
    public class SecInt : SecValue
    {
        private byte[] _value;
        public SecInt(int val)
        {
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }

        public string valueStr {
            get {
                return BitConverter.ToString(_value);
            }
        }

        public static implicit operator SecInt(int val) {
            return new SecInt(val);
        }
        
        public static implicit operator int(SecInt secInt) {
            if (secInt == null)
                return 0;
            return BitConverter.ToInt32(DesDecrypt(secInt._value), 0);
        }
    }
}
