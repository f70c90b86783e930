// Part of the stand-in for the tyre-pressure monitoring unit: the command line.
//   UnitStandIn <port> <unit name> <bluetooth name> <bluetooth address> [--log-interval <seconds>]
//               [--aux none|rs232|cellular|ethernet]
// The Bluetooth name is the one the handheld's chooser lists (it filters on "LANLEREX_"), and the
// address is the one BT_DEVICES lists for this unit; the unit's serial number is taken from the
// address's last six hex digits.
using System;
using System.Globalization;

namespace UnitStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            string address = (args.Length >= 4) ? args[3].Replace(":", "") : string.Empty;
            ulong bits;
            bool options = args.Length >= 4 && args.Length % 2 == 0;
            for (int i = 4; options && i < args.Length; i += 2)
            {
                if (args[i] == "--log-interval")
                    options = int.TryParse(args[i + 1], out Unit.LogIntervalSeconds) && Unit.LogIntervalSeconds > 0;
                else
                {
                    int module = Array.IndexOf(Unit.AuxModuleNames, args[i + 1]);
                    options = args[i] == "--aux" && module >= 0;
                    Unit.AuxModuleFitted = (byte)module;
                }
            }
            if (!options
                || !int.TryParse(args[0], out port) || port <= 0 || port > 65535
                || args[1].Length == 0 || args[1].Length > 31
                || address.Length != 12 || !ulong.TryParse(address, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bits))
            {
                Console.Error.WriteLine("usage: UnitStandIn <port> <unit name (1-31 characters)> <bluetooth name> <bluetooth address (12 hex digits)> [--log-interval <seconds>] [--aux none|rs232|cellular|ethernet]");
                return 2;
            }

            new Unit(args[1], args[2], address.ToUpperInvariant(), (uint)(bits & 0xFFFFFF)).Serve(port);
            return 0;
        }
    }
}
