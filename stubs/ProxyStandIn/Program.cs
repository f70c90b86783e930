// Part of the stand-in for the server that relays to units: the command line.
//   ProxyStandIn <port> <target id>=<unit port> [<target id>=<unit port> ...]
// Each target id (hexadecimal, as the unit stand-in prints its serial) names a unit that the
// server reaches at that TCP port of this machine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ProxyStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            var units = new Dictionary<uint, int>();
            bool ok = args.Length >= 2 && int.TryParse(args[0], out port) && port > 0 && port <= 65535;
            for (int i = 1; ok && i < args.Length; i++)
            {
                string[] pair = args[i].Split('=');
                uint target = 0;
                int unitPort = 0;
                ok = pair.Length == 2
                    && uint.TryParse(pair[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out target) && target != 0
                    && int.TryParse(pair[1], out unitPort) && unitPort > 0 && unitPort <= 65535
                    && !units.ContainsKey(target);
                if (ok)
                    units.Add(target, unitPort);
            }
            if (!ok)
            {
                Console.Error.WriteLine("usage: ProxyStandIn <port> <target id (hex)>=<unit port> [...]");
                return 2;
            }

            new Proxy(units).Serve(port);
            return 0;
        }
    }
}
