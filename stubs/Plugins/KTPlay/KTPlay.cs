// Stand-in for the KTPlay community SDK: records each call in a static list, shows nothing.
using System.Collections.Generic;

public class KTPlay
{
    public static readonly List<string> Calls = new List<string>();

    public static void Show()
    {
        Calls.Add("Show");
    }
}
