// Part of the stand-in for the tyre-pressure monitoring unit: the command line.
//   UnitStandIn <port> <unit name> <bluetooth name> <bluetooth address> [--log-interval <seconds>]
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
            if ((args.Length != 4 && args.Length != 6)
                || !int.TryParse(args[0], out port) || port <= 0 || port > 65535
                || args[1].Length == 0 || args[1].Length > 31
                || address.Length != 12 || !ulong.TryParse(address, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bits)
                || (args.Length == 6 && (args[4] != "--log-interval" || !int.TryParse(args[5], out Unit.LogIntervalSeconds) || Unit.LogIntervalSeconds <= 0)))
            {
                Console.Error.WriteLine("usage: UnitStandIn <port> <unit name (1-31 characters)> <bluetooth name> <bluetooth address (12 hex digits)> [--log-interval <seconds>]");
                return 2;
            }

            Unit unit = new Unit(args[1], args[2], address.ToUpperInvariant(), (uint)(bits & 0xFFFFFF));
            unit.Serve(port);
            return 0;
        }
    }
}
