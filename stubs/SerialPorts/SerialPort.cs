// Stand-in for SerialPorts.SerialPort, the Win32/CE serial-port wrapper's port class, with the
// members SerialComLink calls. The work is handed on to System.IO.Ports.SerialPort, or to a
// PlainDevice for a device that it cannot open (a pseudo-terminal).
// The environment variable SERIAL_PORTS maps Win32 port names to devices of this machine, as
// "COM7=/tmp/ttyUnit;COM8=/dev/ttyUSB0"; a name it does not list is opened as it is.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SerialPorts
{
    /// <summary>
    /// A serial port known by a handle, like a Win32 COM port. One handle serves both directions,
    /// so InHandle, OutHandle and Handle are the same. Fault holds the text of the last failure.
    /// </summary>
    public class SerialPort
    {
        private IntPtr m_handle;
        private string m_fault = "";

        /// <summary>
        /// console is the caller's trace sink (an ILogTrace, which lives in the library that uses
        /// this one, so it is taken as object). Nothing is traced here.
        /// </summary>
        public SerialPort(object console)
        {
        }

        /// <summary>
        /// Wraps a port that is already open under this handle.
        /// </summary>
        public SerialPort(int handle, object console)
        {
            m_handle = new IntPtr(handle);
        }

        public IntPtr InHandle
        {
            get { return m_handle; }
        }

        public IntPtr OutHandle
        {
            get { return m_handle; }
        }

        public IntPtr Handle
        {
            get { return m_handle; }
        }

        public string Fault
        {
            get { return m_fault; }
        }

        /// <summary>
        /// Opens the named port; a Win32 device name such as "COM3:" loses its trailing colon.
        /// overlapped (false at the only call) asks for no overlapped I/O and is not used here.
        /// </summary>
        public bool OpenRS232(string name, bool overlapped)
        {
            string device = Device(name.TrimEnd(':'));
            System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort(device);
            PlainDevice plain = null;

            try
            {
                port.Open();
            }
            catch (IOException)
            {
                // Mono's SerialPort cannot open a pseudo-terminal (PlainDevice.cs says why).
                try
                {
                    plain = new PlainDevice(device);
                }
                catch (Exception ex)
                {
                    m_fault = ex.Message;
                    return false;
                }
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }

            m_handle = OpenPort.Add(port, plain);
            return true;
        }

        public bool Close()
        {
            OpenPort p = OpenPort.Remove(m_handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            m_handle = IntPtr.Zero;
            try
            {
                if (p.Plain != null)
                    p.Plain.Close();
                else
                    p.Port.Close();
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }

        public bool SetDTR(bool on)
        {
            OpenPort p = OpenPort.Find(m_handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            // A plain device has no modem lines.
            if (p.Plain != null)
                return true;

            try
            {
                p.Port.DtrEnable = on;
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops the bytes received and not read yet.
        /// </summary>
        public bool Flush()
        {
            OpenPort p = OpenPort.Find(m_handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            try
            {
                if (p.Plain != null)
                    p.Plain.Discard();
                else
                    p.Port.DiscardInBuffer();
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes len bytes, allowing WriteMultiplier * len + WriteConstant ms (no limit when that
        /// is 0). As with Win32, a timeout is no failure: it returns true with sent 0.
        /// </summary>
        public bool Write(ref byte[] buffer, uint len, out uint sent)
        {
            OpenPort p = OpenPort.Find(m_handle);

            sent = 0;
            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            long total = (long)p.Timeouts.WriteMultiplier * len + p.Timeouts.WriteConstant;

            try
            {
                if (p.Plain != null)
                    p.Plain.Write(buffer, (int)len);
                else
                {
                    p.Port.WriteTimeout = total == 0 ? Timeout.Infinite : (int)Math.Min(int.MaxValue, total);
                    p.Port.Write(buffer, 0, (int)len);
                }
                sent = len;
            }
            catch (TimeoutException)
            {
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads up to len bytes to the start of buffer, by the Win32 timeout rules: the whole read
        /// may take ReadMultiplier * len + ReadConstant ms (no limit when that is 0), and once a
        /// byte has come, at most ReadInterval ms may pass between two reads (no limit when 0).
        /// What arrived by then is returned; a timeout with nothing is true with read 0.
        /// </summary>
        public bool Read(ref byte[] buffer, uint len, out uint read)
        {
            OpenPort p = OpenPort.Find(m_handle);

            read = 0;
            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            long total = (long)p.Timeouts.ReadMultiplier * len + p.Timeouts.ReadConstant;
            uint interval = p.Timeouts.ReadInterval;
            Stopwatch clock = Stopwatch.StartNew();

            try
            {
                while (read < len)
                {
                    long wait = Timeout.Infinite;

                    if (total > 0)
                        wait = Math.Max(0, total - clock.ElapsedMilliseconds);
                    if (read > 0 && interval > 0 && (wait == Timeout.Infinite || interval < wait))
                        wait = interval;
                    if (wait == 0)
                        break;

                    if (p.Plain != null)
                    {
                        int n = p.Plain.Read(buffer, (int)read, (int)(len - read), (int)Math.Min(int.MaxValue, wait));

                        if (n == 0)
                            break;
                        read += (uint)n;
                        continue;
                    }
                    p.Port.ReadTimeout = (int)Math.Min(int.MaxValue, wait);
                    read += (uint)p.Port.Read(buffer, (int)read, (int)(len - read));
                }
            }
            catch (TimeoutException)
            {
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }

        // The device that SERIAL_PORTS maps a port name to, or the name itself.
        private static string Device(string name)
        {
            string map = Environment.GetEnvironmentVariable("SERIAL_PORTS");

            if (map != null)
            {
                foreach (string entry in map.Split(';'))
                {
                    int eq = entry.IndexOf('=');

                    if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                        return entry.Substring(eq + 1).Trim();
                }
            }
            return name;
        }
    }

    /// <summary>
    /// The ports open in this process, by handle, so that Win32DCB and Win32Tmout find a port by
    /// its handle as the Win32 calls do. Each keeps the timeouts last set on it. Plain is set for a
    /// device that System.IO.Ports could not open; Port is then unused.
    /// </summary>
    internal class OpenPort
    {
        internal const string NotOpen = "The handle is not an open port";

        private static readonly Dictionary<IntPtr, OpenPort> s_ports = new Dictionary<IntPtr, OpenPort>();
        private static int s_lastHandle;

        internal readonly System.IO.Ports.SerialPort Port;
        internal readonly PlainDevice Plain;
        internal readonly Win32Tmout Timeouts = new Win32Tmout();

        private OpenPort(System.IO.Ports.SerialPort port, PlainDevice plain)
        {
            Port = port;
            Plain = plain;
        }

        internal static IntPtr Add(System.IO.Ports.SerialPort port, PlainDevice plain)
        {
            lock (s_ports)
            {
                IntPtr handle = new IntPtr(++s_lastHandle);

                s_ports.Add(handle, new OpenPort(port, plain));
                return handle;
            }
        }

        internal static OpenPort Find(IntPtr handle)
        {
            OpenPort p;

            lock (s_ports)
            {
                s_ports.TryGetValue(handle, out p);
            }
            return p;
        }

        internal static OpenPort Remove(IntPtr handle)
        {
            OpenPort p;

            lock (s_ports)
            {
                if (s_ports.TryGetValue(handle, out p))
                    s_ports.Remove(handle);
            }
            return p;
        }
    }
}
