// Part of the stand-in for the tyre-pressure monitoring unit: its auxiliary module and network
// status. The module fitted (--aux cellular or --aux ethernet) gives the unit its network
// interface, GPRS or Ethernet; with none the unit has no network interface, and the handheld
// neither sends network settings nor asks for the network status. The status (GetNetStatus 0x8C)
// follows from the registration, cellular and address settings the unit holds.
using System;

namespace UnitStandIn
{
    public partial class Unit
    {
        /// <summary>
        /// The fitted auxiliary module (--aux): 0 none, 1 RS232, 2 cellular, 3 Ethernet.
        /// </summary>
        public static byte AuxModuleFitted;

        /// <summary>
        /// The --aux names, at the module's number.
        /// </summary>
        public static readonly string[] AuxModuleNames = { "none", "rs232", "cellular", "ethernet" };

        // Network interface per module: the cellular module is GPRS (1), the Ethernet one
        // Ethernet (2).
        private static readonly byte[] moduleInterface = { 0, 0, 1, 2 };

        partial void RegisterNetwork()
        {
            auxModule = AuxModuleFitted;
            netInterface = moduleInterface[AuxModuleFitted];
            netInterfaceSelect = netInterface;
            Register(0x8C, 4, 50, GetNetStatus);
        }

        // [6] registration state (1 disabled, 6 failure, 8 registered), [9..20] message, [22] GSM
        // state (1 registered, home), [23] attach (1 attached), [24..31] the cellular network,
        // [38] signal (2 dB steps from -113 dBm), [40..43] the unit's address.
        // Registering needs a server address and port, and on GPRS an APN to attach with.
        private byte[] GetNetStatus(byte[] req)
        {
            byte[] f = new byte[50];
            lock (Sync)
            {
                if (netInterface == 0)
                {
                    PutText(f, 9, 12, "No network");
                    return Seal(f, req[1], true);
                }
                bool gprs = (netInterface == 1);
                bool attached = !gprs || apnName.Length > 0;
                bool server = regPort != 0 && (regHostType == 0 ? GetU32(regHost, 0) != 0 : regHost[0] != 0);
                if (regMode == 0)
                {
                    f[6] = 1;
                    PutText(f, 9, 12, "Idle");
                }
                else if (!attached || !server)
                {
                    f[6] = 6;
                    PutText(f, 9, 12, attached ? "No server" : "No APN");
                }
                else
                {
                    f[6] = 8;
                    PutText(f, 9, 12, "Online");
                }
                if (gprs)
                {
                    f[22] = 1;
                    f[23] = attached ? (byte)1 : (byte)0;
                    PutText(f, 24, 8, "LOCAL");
                    // The signal wanders between 10 (-93 dBm) and 17 (-79 dBm) over a minute.
                    f[38] = (byte)(10 + Clock.Second / 8);
                }
                if (attached)
                    Array.Copy(netIP, 0, f, 40, 4);
            }
            return Seal(f, req[1], true);
        }
    }
}
