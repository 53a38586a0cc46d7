// Stand-in for the game's cloud-save and time server: starts CloudService on 127.0.0.1 (port from --port, 18080 by default) until Ctrl+C;
// --days N moves its clock N days on (a fraction for hours; a later day for the daily counts, time away for the offline award).
using System;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 18080;
            double days = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                    port = int.Parse(args[++i]);
                else if (args[i] == "--days" && i + 1 < args.Length)
                    days = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
            }

            using (CloudService service = new CloudService(port))
            {
                service.Clock = () => DateTimeOffset.UtcNow.AddDays(days).ToUnixTimeSeconds();
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                service.Start();
                Console.WriteLine("CloudServer listening on " + service.Prefix);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
