/*
 * Stores a long as DES-encrypted bytes of its eight-byte BitConverter form. The implicit
 * conversions encrypt and decrypt through SecValue's shared key, a null SecLong yields 0L, and
 * valueStr shows the cipher bytes as dash-separated hex.
 */
using System;
using System.Security.Cryptography;
namespace Calvirix
{
    public class SecLong : SecValue
    {
        private byte[] _value;
        public SecLong(long val)
        {
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }
        
        public string valueStr {
            get {
                return BitConverter.ToString(_value);
            }
        }

        public static implicit operator SecLong(long val) {
            return new SecLong(val);
        }
        
        public static implicit operator long(SecLong secLong) {
            if (secLong == null)
                return 0L;
            return BitConverter.ToInt64(DesDecrypt(secLong._value), 0);
        }
    }
}
