// Stand-in for the Anti-Cheat Toolkit's ObscuredString: text whose characters are kept XOR-ed with a per-instance random key, decoded on read.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// No == or != operators are defined here, so == between two ObscuredString instances compares
    /// references, whereas the toolkit's ObscuredString overloads them to compare the decoded text.
    /// </summary>
    public sealed class ObscuredString
    {
        private char currentCryptoKey;
        private char[] hiddenValue;

        private ObscuredString(string value)
        {
            currentCryptoKey = ObscuredKeys.NextChar();
            hiddenValue = new char[value.Length];
            for (int i = 0; i < value.Length; i++)
                hiddenValue[i] = (char)(value[i] ^ currentCryptoKey);
        }

        private string GetDecrypted()
        {
            char[] chars = new char[hiddenValue.Length];
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(hiddenValue[i] ^ currentCryptoKey);
            return new string(chars);
        }

        // A null string stays null, as a plain string field would.
        public static implicit operator ObscuredString(string value)
        {
            if (value == null)
                return null;
            return new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            if (value == null)
                return null;
            return value.GetDecrypted();
        }

        public bool Equals(string other)
        {
            return GetDecrypted() == other;
        }

        public override bool Equals(object obj)
        {
            ObscuredString obscured = obj as ObscuredString;
            if (obscured != null)
                return GetDecrypted() == obscured.GetDecrypted();
            string text = obj as string;
            if (text != null)
                return GetDecrypted() == text;
            return false;
        }

        public override int GetHashCode()
        {
            return GetDecrypted().GetHashCode();
        }

        public override string ToString()
        {
            return GetDecrypted();
        }
    }
}
