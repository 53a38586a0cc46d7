// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-ed with a per-instance random key, decoded on read.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the XOR is done here. The toolkit's ObscuredInt also keeps a plain decoy copy and tells
    /// its ObscuredCheatingDetector when the decoded value and the decoy differ.
    /// </summary>
    public struct ObscuredInt
    {
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        private int GetDecrypted()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.GetDecrypted();
        }

        public bool Equals(int other)
        {
            return GetDecrypted() == other;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt)
                return GetDecrypted() == ((ObscuredInt)obj).GetDecrypted();
            if (obj is int)
                return GetDecrypted() == (int)obj;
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
