// Stand-in for SerialPorts.Win32Tmout, the Win32/CE serial-port wrapper's COMMTIMEOUTS, with the
// members SerialComLink calls. SerialPort.Read and Write apply the values kept for a handle.
using System;

namespace SerialPorts
{
    /// <summary>
    /// A port's timeouts in ms, as in Win32 COMMTIMEOUTS. Get reads those kept for an open port,
    /// Set keeps new ones for it; a newly opened port has all 0 (no timeouts).
    /// </summary>
    public class Win32Tmout
    {
        public uint ReadInterval;
        public uint ReadMultiplier;
        public uint ReadConstant;
        public uint WriteMultiplier;
        public uint WriteConstant;

        private string m_fault = "";

        public Win32Tmout()
        {
        }

        public Win32Tmout(uint readConstant, uint writeConstant)
        {
            ReadConstant = readConstant;
            WriteConstant = writeConstant;
        }

        public string Fault
        {
            get { return m_fault; }
        }

        public bool Get(IntPtr handle)
        {
            OpenPort p = OpenPort.Find(handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            Copy(p.Timeouts, this);
            return true;
        }

        public bool Set(IntPtr handle)
        {
            OpenPort p = OpenPort.Find(handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            Copy(this, p.Timeouts);
            return true;
        }

        private static void Copy(Win32Tmout from, Win32Tmout to)
        {
            to.ReadInterval = from.ReadInterval;
            to.ReadMultiplier = from.ReadMultiplier;
            to.ReadConstant = from.ReadConstant;
            to.WriteMultiplier = from.WriteMultiplier;
            to.WriteConstant = from.WriteConstant;
        }
    }
}
