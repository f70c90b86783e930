// Stands in for the handheld's Bluetooth stack (InTheHand.Net). The units in range are listed in
// the BT_DEVICES environment variable, entries separated by ';', each "address,name,port": the
// address is 12 hex digits (colons allowed) and the port a TCP port on 127.0.0.1 where the unit
// listens. A unit counts as in range while its port accepts a connection; connecting to a unit
// opens a TCP connection to its port, and the serial link runs over that connection's stream.
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net.Sockets
{
    public sealed class BluetoothClient
    {
        // How long a search probes one unit's port.
        private const int ProbeTimeoutMs = 200;
        // A search lasts as long as a radio's inquiry, BT_INQUIRY_MS milliseconds (10.24 s when unset, the inquiry length of a radio),
        // and never under 100 ms: callers take a quicker return as the stack not having searched.
        private static int MinSearchMs
        {
            get
            {
                int ms;
                return Math.Max(100, int.TryParse(Environment.GetEnvironmentVariable("BT_INQUIRY_MS"), out ms) ? ms : 10240);
            }
        }
        // How often a waiting Connect looks at haltConnection and updates secondsWaited.
        private const int WaitStepMs = 100;

        private TcpClient m_client;
        private volatile bool m_continueSearching = true;
        private volatile bool m_haltConnection;
        private volatile int m_secondsWaited;

        public BluetoothClient()
        {
        }

        // False ends a running search early, with the units found so far.
        public bool continueSearching
        {
            set
            {
                m_continueSearching = value;
            }
        }

        // True aborts a waiting Connect, and makes later ones fail, until set false again.
        public bool haltConnection
        {
            set
            {
                m_haltConnection = value;
            }
        }

        // Whole seconds the last Connect has waited so far.
        public int secondsWaited
        {
            get
            {
                return m_secondsWaited;
            }
        }

        // This stack keeps no pairings, so every unit in range is an unknown one: with unknown
        // false nothing is found, and authenticated and remembered add nothing.
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            DateTime start = DateTime.Now;
            ArrayList found = new ArrayList();

            if (unknown)
            {
                foreach (BluetoothDeviceInfo unit in Units())
                {
                    if (!m_continueSearching || found.Count >= maxDevices)
                        break;
                    if (Accepts(unit.Port))
                        found.Add(unit);
                }
            }

            int searchMs = MinSearchMs;
            while (m_continueSearching && (DateTime.Now - start).TotalMilliseconds < searchMs)
                Thread.Sleep(10);

            return (BluetoothDeviceInfo[])found.ToArray(typeof(BluetoothDeviceInfo));
        }

        // Any previous connection is closed first, so each Connect uses a fresh socket.
        public bool Connect(BluetoothEndPoint remoteEP)
        {
            Close();
            m_secondsWaited = 0;

            if (remoteEP.Service != BluetoothService.SerialPort)
                return false;

            BluetoothDeviceInfo target = null;
            foreach (BluetoothDeviceInfo unit in Units())
            {
                if (unit.DeviceAddress.Equals(remoteEP.Address))
                {
                    target = unit;
                    break;
                }
            }
            if (target == null)
                return false;

            TcpClient client = new TcpClient();
            DateTime start = DateTime.Now;
            IAsyncResult ar = client.BeginConnect(IPAddress.Loopback, target.Port, null, null);
            while (!ar.AsyncWaitHandle.WaitOne(WaitStepMs) && !m_haltConnection)
                m_secondsWaited = (int)(DateTime.Now - start).TotalSeconds;
            m_secondsWaited = (int)(DateTime.Now - start).TotalSeconds;

            if (m_haltConnection)
            {
                client.Close();
                return false;
            }

            try
            {
                client.EndConnect(ar);
            }
            catch (SocketException)
            {
                client.Close();
                return false;
            }

            m_client = client;
            return true;
        }

        public NetworkStream GetStream()
        {
            return m_client.GetStream();
        }

        public void Close()
        {
            if (m_client != null)
            {
                m_client.Close();
                m_client = null;
            }
        }

        // Reads BT_DEVICES afresh, so a change to it shows in the next search or Connect. The name
        // is everything between the first and the last comma, so it may hold commas itself.
        private static ArrayList Units()
        {
            ArrayList units = new ArrayList();
            string list = Environment.GetEnvironmentVariable("BT_DEVICES");
            if (list == null)
                return units;

            foreach (string entry in list.Split(';'))
            {
                if (entry.Trim().Length == 0)
                    continue;

                int first = entry.IndexOf(',');
                int last = entry.LastIndexOf(',');
                if (first < 0 || last == first)
                    throw new FormatException("BT_DEVICES entry is not address,name,port: " + entry);

                units.Add(new BluetoothDeviceInfo(
                    BluetoothAddress.Parse(entry.Substring(0, first).Trim()),
                    entry.Substring(first + 1, last - first - 1),
                    int.Parse(entry.Substring(last + 1).Trim(), CultureInfo.InvariantCulture)));
            }
            return units;
        }

        // True when the port takes a TCP connection within the probe time; the probe is closed at
        // once.
        private static bool Accepts(int port)
        {
            using (TcpClient probe = new TcpClient())
            {
                try
                {
                    IAsyncResult ar = probe.BeginConnect(IPAddress.Loopback, port, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(ProbeTimeoutMs))
                        return false;
                    probe.EndConnect(ar);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
