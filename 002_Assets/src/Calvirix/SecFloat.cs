/*
 * Wraps a float so it is held only as DES-encrypted bytes of its BitConverter form; the implicit
 * conversions encrypt on assignment and decrypt on read, and a null wrapper reads as 0.
 */
using System;
using System.Security.Cryptography;
namespace Calvirix
{
	public class SecFloat : SecValue
    {
        private byte[] _value;

        public SecFloat (float val)
		{
            _value = DesEncrypt(BitConverter.GetBytes(val));
        }
		
		public string valueStr {
            get {
                return BitConverter.ToString(_value);
            }
        }

        public static implicit operator SecFloat(float val) {
            return new SecFloat(val);
        }
        
        public static implicit operator float(SecFloat secFloat) {
            if (secFloat == null)
                return 0f;
            return BitConverter.ToSingle(DesDecrypt(secFloat._value), 0);
        }
	}
}
