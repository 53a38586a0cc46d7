// Stand-in for the Umeng game analytics SDK (Umeng.GA): records each payment report in a static list, sends nothing.
using System.Collections.Generic;
using System.Globalization;

namespace Umeng
{
    public class GA
    {
        public enum PaySource
        {
            支付宝,
        }

        public static readonly List<string> Calls = new List<string>();

        public static void Pay(double price, PaySource source, double item)
        {
            Calls.Add("Pay " + price.ToString(CultureInfo.InvariantCulture) + " " + source + " " + item.ToString(CultureInfo.InvariantCulture));
        }
    }
}
