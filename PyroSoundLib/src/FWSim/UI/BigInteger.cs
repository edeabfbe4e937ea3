namespace FWSim.UI
{
    using System;
    using System.Linq;

    /// <summary>
    /// Arbitrary-precision integer as the licence check uses it; System.Numerics does the
    /// arithmetic. Byte arrays are unsigned and big-endian (most significant byte first).
    /// </summary>
    internal struct BigInteger
    {
        private readonly System.Numerics.BigInteger value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            this.value = value;
        }

        public BigInteger(byte[] data)
            : this(new System.Numerics.BigInteger(data.Reverse().Concat(new byte[] { 0 }).ToArray()))
        {
        }

        public BigInteger(int value)
            : this(new System.Numerics.BigInteger(value))
        {
        }

        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(value);
        }

        /// <summary>
        /// The lowest 32 bits.
        /// </summary>
        public int IntValue()
        {
            return unchecked((int)(uint)(value & uint.MaxValue));
        }

        /// <summary>
        /// The x with this * x % modulus == 1; throws when there is none.
        /// </summary>
        public BigInteger modInverse(BigInteger modulus)
        {
            System.Numerics.BigInteger r0 = modulus.value, r1 = System.Numerics.BigInteger.Remainder(value, modulus.value);
            System.Numerics.BigInteger t0 = 0, t1 = 1;
            while (!r1.IsZero)
            {
                System.Numerics.BigInteger q = System.Numerics.BigInteger.Divide(r0, r1);
                System.Numerics.BigInteger r = r0 - q * r1;
                r0 = r1;
                r1 = r;
                System.Numerics.BigInteger t = t0 - q * t1;
                t0 = t1;
                t1 = t;
            }
            if (!r0.IsOne)
            {
                throw new ArithmeticException("No inverse modulo the given number.");
            }
            return new BigInteger(t0.Sign < 0 ? t0 + modulus.value : t0);
        }

        public BigInteger modPow(BigInteger exponent, BigInteger modulus)
        {
            return new BigInteger(System.Numerics.BigInteger.ModPow(value, exponent.value, modulus.value));
        }

        /// <summary>
        /// The fewest big-endian bytes that hold the value.
        /// </summary>
        public byte[] getBytes()
        {
            byte[] little = value.ToByteArray();
            int length = little.Length;
            if (length > 1 && little[length - 1] == 0)
            {
                length--;
            }
            return little.Take(length).Reverse().ToArray();
        }

        /// <summary>
        /// Reads text as digits of base alphabet.Length, each character standing for its index in
        /// the alphabet. Fails without an alphabet or on a character outside it.
        /// </summary>
        public static bool TryParse(string text, char[] alphabet, out BigInteger result)
        {
            result = 0;
            if (string.IsNullOrEmpty(text) || alphabet == null || alphabet.Length < 2)
            {
                return false;
            }
            System.Numerics.BigInteger v = 0;
            foreach (char c in text)
            {
                int digit = Array.IndexOf(alphabet, c);
                if (digit < 0)
                {
                    return false;
                }
                v = v * alphabet.Length + digit;
            }
            result = new BigInteger(v);
            return true;
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value * b.value);
        }

        public static BigInteger operator %(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.value % b.value);
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.value <= b.value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.value >= b.value;
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return a.value != b.value;
        }
    }
}
