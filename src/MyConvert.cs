/*
 * Converts text (typed commands, table arguments) to numbers; text that is not a number gives 0.
 * MyConvert.Convert offers the same conversions under the Convert name; both read as MyConvert_Convert.
 */
public class MyConvert
{
    public class Convert
    {
        public static int ToInt32(string value)
        {
            return MyConvert_Convert.ToInt32(value);
        }

        public static byte ToByte(string value)
        {
            return MyConvert_Convert.ToByte(value);
        }
    }

    public static int ToInt32(string value)
    {
        return MyConvert_Convert.ToInt32(value);
    }

    public static uint ToUInt32(string value)
    {
        return MyConvert_Convert.ToUInt32(value);
    }

    public static ushort ToUInt16(string value)
    {
        ushort result;
        ushort.TryParse(value, out result);
        return result;
    }

    public static byte ToByte(string value)
    {
        return MyConvert_Convert.ToByte(value);
    }

    public static string ToString(string value)
    {
        return value == null ? string.Empty : value;
    }
}
