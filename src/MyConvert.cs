/*
 * Converts text (typed commands, table arguments) to numbers; text that is not a number gives 0.
 * MyConvert.Convert offers the same conversions under the Convert name.
 */
public class MyConvert
{
    public class Convert
    {
        public static int ToInt32(string value)
        {
            return MyConvert.ToInt32(value);
        }

        public static byte ToByte(string value)
        {
            return MyConvert.ToByte(value);
        }
    }

    public static int ToInt32(string value)
    {
        int result;
        int.TryParse(value, out result);
        return result;
    }

    public static uint ToUInt32(string value)
    {
        uint result;
        uint.TryParse(value, out result);
        return result;
    }

    public static ushort ToUInt16(string value)
    {
        ushort result;
        ushort.TryParse(value, out result);
        return result;
    }

    public static byte ToByte(string value)
    {
        byte result;
        byte.TryParse(value, out result);
        return result;
    }

    public static string ToString(string value)
    {
        return value == null ? string.Empty : value;
    }
}
