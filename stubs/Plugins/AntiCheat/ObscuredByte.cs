// Stand-in for the Anti-Cheat Toolkit's ObscuredByte: a byte kept XOR-ed with a per-instance random key, decoded on read.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only the XOR is done here. The toolkit's ObscuredByte also keeps a plain decoy copy and
    /// tells its ObscuredCheatingDetector when the decoded value and the decoy disagree.
    /// </summary>
    public struct ObscuredByte
    {
        private byte currentCryptoKey;
        private byte hiddenValue;

        private ObscuredByte(byte value)
        {
            currentCryptoKey = ObscuredKeys.NextByte();
            hiddenValue = (byte)(value ^ currentCryptoKey);
        }

        private byte GetDecrypted()
        {
            return (byte)(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredByte(byte value)
        {
            return new ObscuredByte(value);
        }

        public static implicit operator byte(ObscuredByte value)
        {
            return value.GetDecrypted();
        }

        public bool Equals(byte other)
        {
            return GetDecrypted() == other;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredByte)
                return GetDecrypted() == ((ObscuredByte)obj).GetDecrypted();
            if (obj is byte)
                return GetDecrypted() == (byte)obj;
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
