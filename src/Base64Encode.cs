/*
 * The cloud save's text format. Compress packs the save text (UTF-8) with GZip and writes the packed
 * bytes as Base64; EncodeBase64 then turns that text into Base64 once more for the upload.
 * DecodeBase64 and Decompress undo the two steps in the opposite order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public class Base64Encode
{
    public static string EncodeBase64(string data)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
    }

    public static string DecodeBase64(string data)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(data));
    }

    public static string Compress(string data)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(data);
        using (MemoryStream output = new MemoryStream())
        {
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                zip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray());
        }
    }

    public static string Decompress(string data)
    {
        byte[] bytes = Convert.FromBase64String(data);
        using (MemoryStream input = new MemoryStream(bytes))
        using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            zip.CopyTo(output);
            return Encoding.UTF8.GetString(output.ToArray());
        }
    }
}
