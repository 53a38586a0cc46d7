// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs: PlayerPrefs whose key names and values are stored XOR-ed with a fixed key and Base64-encoded, decoded on read.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only obscured entries are read here, so a plain PlayerPrefs value stored under the unencoded
    /// key name is ignored, whereas the toolkit reads such a value as a fallback and migrates it.
    /// This stub also neither locks data to a device nor reports altered data.
    /// </summary>
    public static class ObscuredPrefs
    {
        private const string CryptoKey = "e5c1a0b79f";

        // Each stored value starts with its type mark, so a value read back as another type gives the default.
        private const char IntMark = 'i';
        private const char FloatMark = 'f';
        private const char StringMark = 's';

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(EncryptKey(key), Encrypt(StringMark + value));
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(EncryptKey(key), Encrypt(IntMark + value.ToString(CultureInfo.InvariantCulture)));
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetString(EncryptKey(key), Encrypt(FloatMark + value.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static string GetString(string key)
        {
            string text = Read(key, StringMark);
            return text == null ? string.Empty : text;
        }

        public static int GetInt(string key)
        {
            int value;
            string text = Read(key, IntMark);
            if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        public static float GetFloat(string key)
        {
            float value;
            string text = Read(key, FloatMark);
            if (text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return 0f;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(EncryptKey(key));
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(EncryptKey(key));
        }

        // The decoded text after the type mark, or null when the key is missing, the stored text
        // does not decode, or it holds another type.
        private static string Read(string key, char mark)
        {
            string storedKey = EncryptKey(key);
            if (!PlayerPrefs.HasKey(storedKey))
                return null;
            string text = Decrypt(PlayerPrefs.GetString(storedKey));
            if (string.IsNullOrEmpty(text) || text[0] != mark)
                return null;
            return text.Substring(1);
        }

        private static string EncryptKey(string key)
        {
            return Encrypt(key);
        }

        private static string Encrypt(string text)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
        }

        private static string Decrypt(string stored)
        {
            if (string.IsNullOrEmpty(stored))
                return null;
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored)));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static byte[] Xor(byte[] data)
        {
            byte[] key = Encoding.UTF8.GetBytes(CryptoKey);
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                result[i] = (byte)(data[i] ^ key[i % key.Length]);
            return result;
        }
    }
}
