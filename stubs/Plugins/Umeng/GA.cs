// Stand-in for the Umeng game analytics SDK (Umeng.GA): the payment report sends nothing.
namespace Umeng
{
    public class GA
    {
        public enum PaySource
        {
            支付宝,
        }

        public static void Pay(double price, PaySource source, double item)
        {
        }
    }
}
