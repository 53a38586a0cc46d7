// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat: a float whose bits are kept XOR-ed with a per-instance random key, decoded on read.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the bit-wise XOR is done here. The toolkit's ObscuredFloat also keeps a plain decoy
    /// copy and reports a mismatch between it and the decoded value to its
    /// ObscuredCheatingDetector.
    /// </summary>
    public struct ObscuredFloat
    {
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        private float GetDecrypted()
        {
            return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.GetDecrypted();
        }

        public bool Equals(float other)
        {
            return GetDecrypted().Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat)
                return GetDecrypted().Equals(((ObscuredFloat)obj).GetDecrypted());
            if (obj is float)
                return GetDecrypted().Equals((float)obj);
            return false;
        }

        public override int GetHashCode()
        {
            return GetDecrypted().GetHashCode();
        }

        public override string ToString()
        {
            return GetDecrypted().ToString();
        }
    }
}
