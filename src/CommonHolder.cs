/*
 * Converts loosely typed configuration values into numbers, flags, Unity vectors, rectangles,
 * colours and flat or nested lists. Each text helper first turns its argument into a string with
 * Convert.ToString, splits it on separators the caller passes, and hands each piece to the scalar
 * converters GetInt32, GetSingle, GetDouble or GetByte. Those converters catch every conversion
 * exception and return zero, so malformed pieces become zeros instead of errors. Checks on the
 * piece count decide whether a vector, rectangle or colour is built or a default is returned. The
 * class keeps no state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonHolder
{

    /// <summary>
    /// 将接收到的数据转换成字符段
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static string GetString(object s)
    {
        // Convert.ToString on a null object gives an empty string rather than throwing, so callers
        // can split the result without a null check.
        return Convert.ToString(s);
    }

    /// <summary>
    /// 将接收到的数据转换成浮点
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static double GetDouble(object s)
    {
        // A null argument converts to 0 directly; text that is not a number in the current culture
        // throws and is caught, so "abc" also returns 0 and the caller cannot tell it from a real
        // zero.
        try
        {
            return Convert.ToDouble(s);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 将接收到的数据转换成浮点
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static float GetSingle(object s)
    {
        // Same fallback as GetDouble: unreadable input gives 0f, and the list, vector, rect and
        // colour helpers rely on this to fill bad components with zero.
        try
        {
            return Convert.ToSingle(s);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 将接收到的数据转换成32位整型
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static int GetInt32(object s)
    {
        // Text with a fraction such as "3.5" fails parsing and returns 0, while a boxed double 3.5
        // is rounded by Convert to 4; text beyond the int range overflows and also falls back to
        // 0.
        try
        {
            return Convert.ToInt32(s);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 将接收到的数据转换成bool
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static bool GetBoolean(object s)
    {
        string str = Convert.ToString(s);
        // Only the exact text "0" is false; everything else, including the empty string produced
        // from null, "false" and " 0", counts as true.
        bool ret = (str.Equals("0")) ? false : true;
        return ret;
    }

    /// <summary>
    /// 将接收到的数据转换成byte
    /// </summary>
    /// <param name="s">接收的数据</param>
    /// <returns>返回的数据</returns>
    public static byte GetByte(object s)
    {
        // Byte range is 0 to 255, so "300" or "-1" overflows and is caught, giving 0.
        try
        {
            return Convert.ToByte(s);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// string转byte集合
    /// </summary>
    public static List<byte> TransStrToByteList(object arg, char[] separator)
    {
        List<byte> ret = new List<byte>();
        string transStr = Convert.ToString(arg);
        // Split keeps empty entries, so "1,,2" produces an empty middle piece that the next check
        // skips rather than turning into a zero.
        string[] strList = transStr.Split(separator);
        for (int i = 0; i < strList.Length; i++)
        {
            if (string.IsNullOrEmpty(strList[i]))
                continue;
            byte _byte = CommonHolder.GetByte(strList[i]);
            ret.Add(_byte);
        }
        return ret;
    }

    /// <summary>
    /// string转32位整型集合
    /// </summary>
    public static List<int> TransStrToIntList(object arg, char[] separator)
    {
        List<int> ret = new List<int>();
        string transStr = Convert.ToString(arg);
        // Example with ',' as separator: "4,,x,7" splits into "4", "", "x", "7"; the empty piece
        // is skipped and "x" becomes 0 via GetInt32, giving [4, 0, 7].
        string[] strList = transStr.Split(separator);
        for (int i = 0; i < strList.Length; i++)
        {
            if (string.IsNullOrEmpty(strList[i]))
                continue;
            int _int = CommonHolder.GetInt32(strList[i]);
            ret.Add(_int);
        }
        return ret;
    }

    /// <summary>
    /// string转32单精度浮点集合
    /// </summary>
    public static List<float> TransStrToFloatList(object arg, char[] separator)
    {
        List<float> ret = new List<float>();
        string transStr = Convert.ToString(arg);
        // Pieces are parsed with the current culture, so the decimal mark must match it;
        // unreadable pieces become 0f.
        string[] strList = transStr.Split(separator);
        for (int i = 0; i < strList.Length; i++)
        {
            if (string.IsNullOrEmpty(strList[i]))
                continue;
            float _float = CommonHolder.GetSingle(strList[i]);
            ret.Add(_float);
        }
        return ret;
    }

    /// <summary>
    /// string转双精度浮点集合
    /// </summary>
    public static List<double> TransStrToDoubleList(object arg, char[] separator)
    {
        List<double> ret = new List<double>();
        string transStr = Convert.ToString(arg);
        string[] strList = transStr.Split(separator);
        for (int i = 0; i < strList.Length; i++)
        {
            if (string.IsNullOrEmpty(strList[i]))
                continue;
            double _double = CommonHolder.GetDouble(strList[i]);
            ret.Add(_double);
        }
        return ret;
    }

    /// <summary>
    /// string转String集合
    /// </summary>
    public static List<string> TransStrToStringList(object arg, char[] separator)
    {
        List<string> ret = new List<string>();
        string transStr = Convert.ToString(arg);
        // Unlike the numeric list helpers, empty pieces are kept, so "a,,b" gives three entries
        // and an empty input gives a list holding one empty string.
        string[] strList = transStr.Split(separator);
        for (int i = 0; i < strList.Length; i++)
        {
            ret.Add(strList[i]);
        }
        return ret;
    }

    /// <summary>
    /// string转Vector3集合
    /// </summary>
    public static List<Vector3> TransStrToVector3List(object arg, char[] separator1, char[] separator2)
    {
        List<Vector3> ret = new List<Vector3>();
        string transStr = Convert.ToString(arg);
        // With ';' and ',' as separators, "1,2,3;4,5;6,7,8" yields two vectors; the middle group
        // has only two parts and is dropped without a placeholder, so list indices may not match
        // group positions.
        string[] vectorList = transStr.Split(separator1);
        for (int j = 0; j < vectorList.Length; j++)
        {
            string[] vector = vectorList[j].Split(separator2);
            if (vector.Length == 3)
            {
                float x = CommonHolder.GetSingle(vector[0]);
                float y = CommonHolder.GetSingle(vector[1]);
                float z = CommonHolder.GetSingle(vector[2]);
                ret.Add(new Vector3(x, y, z));
            }
        }

        return ret;
    }

    /// <summary>
    /// string转Vector2
    /// </summary>
    public static Vector2 TransToVector2(object arg, char[] separator)
    {
        Vector2 ret;
        string transStr = Convert.ToString(arg);
        // "0" is the shorthand for no value; both this case and a wrong piece count return
        // Vector3.zero, which converts implicitly to a zero Vector2.
        if (transStr.Equals("0"))
        {
            return Vector3.zero;
        }
        string[] strList = transStr.Split(separator);
        if (strList.Length != 2)
        {
            return Vector3.zero;
        }
        float x = CommonHolder.GetSingle(strList[0]);
        float y = CommonHolder.GetSingle(strList[1]);
        ret = new Vector2(x, y);
        return ret;
    }

    /// <summary>
    /// string转Vector3
    /// </summary>
    public static Vector3 TransToVector3(object arg, char[] separator)
    {
        Vector3 ret;
        string transStr = Convert.ToString(arg);
        if (transStr.Equals("0"))
        {
            return Vector3.zero;
        }
        string[] strList = transStr.Split(separator);
        // Exactly three pieces are required; "1,2" or "1,2,3,4" yield the zero vector, while a
        // piece that fails to parse only zeroes that component.
        if (strList.Length != 3)
        {
            return Vector3.zero;
        }
        float x = CommonHolder.GetSingle(strList[0]);
        float y = CommonHolder.GetSingle(strList[1]);
        float z = CommonHolder.GetSingle(strList[2]);
        ret = new Vector3(x, y, z);
        return ret;
    }

    /// <summary>
    /// string转Vector4
    /// </summary>
    public static Vector4 TransToVector4(object arg, char[] separator)
    {
        Vector4 ret;
        string transStr = Convert.ToString(arg);
        if (transStr == "0")
        {
            return Vector4.zero;
        }

        string[] strList = transStr.Split(separator);
        // A wrong count returns Vector3.zero, converted implicitly to a Vector4 with w also zero,
        // so the result equals the "0" case.
        if (strList.Length != 4)
        {
            return Vector3.zero;
        }
        float x = CommonHolder.GetSingle(strList[0]);
        float y = CommonHolder.GetSingle(strList[1]);
        float z = CommonHolder.GetSingle(strList[2]);
        float w = CommonHolder.GetSingle(strList[3]);
        ret = new Vector4(x, y, z, w);

        return ret;
    }

    /// <summary>
    /// string转Rect
    /// </summary>
    public static Rect TransToRect(object arg, char[] separator)
    {
        Rect ret;
        ret = new Rect();
        string transStr = Convert.ToString(arg);
        if (transStr.Equals("0"))
        {
            return ret;
        }
        string[] strList = transStr.Split(separator);
        if (strList.Length != 4)
        {
            return ret;
        }
        // Pieces are read in the order x, y, height, width, so "10,20,30,40" gives a rect at
        // (10,20) that is 40 wide and 30 high.
        ret.x = GetSingle(strList[0]);
        ret.y = GetSingle(strList[1]);
        ret.height = GetSingle(strList[2]);
        ret.width = GetSingle(strList[3]);
        return ret;
    }

    /// <summary>
    /// string转Color
    /// </summary>
    public static Color TransStrToColor(object arg, char[] separator)
    {
        // Starting from white keeps alpha at 1 in every case, and a wrong piece count or "0" both
        // return plain white.
        Color ret = Color.white;
        string transStr = Convert.ToString(arg);
        if (transStr.Equals("0"))
        {
            return Color.white;
        }
        string[] strList = transStr.Split(separator);
        if (strList.Length != 3)
        {
            return ret;
        }
        // Components are given on a 0-255 scale and divided by 255, so "255,128,0" gives r 1, g
        // about 0.502, b 0; values above 255 are not clamped here and give components over 1.
        ret.r = CommonHolder.GetSingle(strList[0]) / 255;
        ret.g = CommonHolder.GetSingle(strList[1]) / 255;
        ret.b = CommonHolder.GetSingle(strList[2]) / 255;
        return ret;
    }

    /// <summary>
    /// 把str 转成List<List<int>>，字符分割方式需要外部指定
    /// int之间用逗号分割（char[]次要数据）
    /// list之间用分号分割（char[]关键数据）
    /// </summary>
    public static List<BaseIntContent> TransStrToListIntClass(object arg, char[] separator1, char[] separator2)
    {
        List<BaseIntContent> ret = new List<BaseIntContent>();
        string transStr = Convert.ToString(arg);
        // Example with ';' and ',': "1,2;;3" splits into "1,2", "" and "3", giving three entries
        // [1,2], [] and [3]; empty outer groups are kept as empty lists so positions line up, and
        // an empty input gives one empty list.
        string[] strList1 = transStr.Split(separator1);
        for (int i = 0; i < strList1.Length; i++)
        {
            string[] strList2 = strList1[i].Split(separator2);
            BaseIntContent list = new BaseIntContent();
            list.list = new List<int>();
            for (int j = 0; j < strList2.Length; j++)
            {
                // Empty inner pieces from doubled separators are skipped, but a non-numeric piece
                // becomes 0 through GetInt32.
                if (string.IsNullOrEmpty(strList2[j]))
                    continue;
                list.list.Add(GetInt32(strList2[j]));
            }
            ret.Add(list);
        }
        return ret;
    }

    /// <summary>
    /// Builds one BaseStringContent per outer group like the int version, keeping empty groups as
    /// empty lists but dropping empty strings inside a group, so "a,,b;" with ';' and ',' gives
    /// [a,b] and [].
    /// </summary>
    public static List<BaseStringContent> TransStrToListStringClass(object arg, char[] separator1, char[] separator2)
    {
        List<BaseStringContent> ret = new List<BaseStringContent>();
        string transStr = Convert.ToString(arg);
        string[] strList1 = transStr.Split(separator1);
        for (int i = 0; i < strList1.Length; i++)
        {
            string[] strList2 = strList1[i].Split(separator2);
            BaseStringContent list = new BaseStringContent();
            list.list = new List<string>();
            for (int j = 0; j < strList2.Length; j++)
            {
                if (string.IsNullOrEmpty(strList2[j]))
                    continue;
                list.list.Add(GetString(strList2[j]));
            }
            ret.Add(list);
        }
        return ret;
    }

    /// <summary>
    /// 把str 转成List<List<float>>，字符分割方式需要外部指定
    /// float之间用逗号分割（char[]次要数据）
    /// list之间用分号分割（char[]关键数据）
    /// </summary>
    public static List<BaseFloatContent> TransStrToListFloatClass(object arg, char[] separator1, char[] separator2)
    {
        List<BaseFloatContent> ret = new List<BaseFloatContent>();
        string transStr = Convert.ToString(arg);
        string[] strList1 = transStr.Split(separator1);
        for (int i = 0; i < strList1.Length; i++)
        {
            // Each outer group gets its own fresh list, so groups never share items; inner pieces
            // go through GetSingle and turn into 0f when unreadable.
            string[] strList2 = strList1[i].Split(separator2);
            BaseFloatContent list = new BaseFloatContent();
            list.list = new List<float>();
            for (int j = 0; j < strList2.Length; j++)
            {
                if (string.IsNullOrEmpty(strList2[j]))
                    continue;
                list.list.Add(GetSingle(strList2[j]));
            }
            ret.Add(list);
        }
        return ret;
    }
}
