/*
 * Converts text (saved values, table arguments, element indexes) to numbers; text that is not a
 * number gives 0. Real numbers are read with the invariant culture ("1.5"). Table numbers that
 * are already ints pass through, cast to the asked type.
 */
using System.Globalization;

public class MyConvert_Convert
{
    public static int ToInt32(string value)
    {
        int result;
        int.TryParse(value, out result);
        return result;
    }

    public static int ToInt32(int value)
    {
        return value;
    }

    public static uint ToUInt32(string value)
    {
        uint result;
        uint.TryParse(value, out result);
        return result;
    }

    public static uint ToUInt32(int value)
    {
        return (uint)value;
    }

    public static byte ToByte(string value)
    {
        byte result;
        byte.TryParse(value, out result);
        return result;
    }

    public static byte ToByte(int value)
    {
        return (byte)value;
    }

    public static float ToSingle(string value)
    {
        float result;
        float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }
}
