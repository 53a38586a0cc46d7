/// <summary>
/// Hashes the ASCII bytes of a string with MD5 and returns the 16-byte digest as 32 lowercase hex
/// characters.
/// </summary>
public class MD5
{
    public static string Convert(string data)
    {
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // Encoding.ASCII turns every non-ASCII character into '?', so strings that differ only in
        // such characters hash the same.
        byte[] byte1 = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(data));
        System.Text.StringBuilder res = new System.Text.StringBuilder();
        for (int i = 0; i < byte1.Length; i++)
        {
            // The "x2" format pads each byte to two digits, e.g. 0x0a becomes "0a".
            res.AppendFormat("{0:x2}", byte1[i]);
        }
        return res.ToString();
    }
}
