// Stand-in for the KTPlay community SDK: shows nothing.
public class KTPlay
{
    public static void Show()
    {
    }
}
