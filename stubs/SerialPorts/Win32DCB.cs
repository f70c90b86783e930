// Stand-in for SerialPorts.Win32DCB, the Win32/CE serial-port wrapper's device control block, with
// the members SerialComLink calls. Get and Set read and change the System.IO.Ports.SerialPort open
// under the handle.
using System;
using System.IO.Ports;

namespace SerialPorts
{
    /// <summary>
    /// A port's line settings, with the values of a Win32 DCB: ParityBits 0 none, 1 odd, 2 even,
    /// 3 mark, 4 space; StopBits 0 one, 1 one and a half, 2 two; Bitfield the DCB flag bits, of
    /// which the flow control ones are used (fOutxCtsFlow, fDtrControl, fRtsControl, fOutX, fInX).
    /// </summary>
    public class Win32DCB
    {
        private const uint fBinary = 0x0001;
        private const uint fOutxCtsFlow = 0x0004;
        private const uint fDtrControlMask = 0x0030;
        private const uint DTR_CONTROL_ENABLE = 0x0010;
        private const uint fOutX = 0x0100;
        private const uint fInX = 0x0200;
        private const uint fRtsControlMask = 0x3000;
        private const uint RTS_CONTROL_ENABLE = 0x1000;
        private const uint RTS_CONTROL_HANDSHAKE = 0x2000;

        private const byte ONESTOPBIT = 0;
        private const byte ONE5STOPBITS = 1;
        private const byte TWOSTOPBITS = 2;

        public int BaudRate;
        public byte ByteSize;
        public byte ParityBits;
        public byte StopBits;
        public uint Bitfield;

        private string m_fault = "";

        public Win32DCB()
        {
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

            // A plain device's line is set by its other end: the settings are kept as given.
            if (p.Plain != null)
                return true;

            System.IO.Ports.SerialPort port = p.Port;

            BaudRate = port.BaudRate;
            ByteSize = (byte)port.DataBits;
            ParityBits = (byte)port.Parity;
            if (port.StopBits == System.IO.Ports.StopBits.Two)
                StopBits = TWOSTOPBITS;
            else if (port.StopBits == System.IO.Ports.StopBits.OnePointFive)
                StopBits = ONE5STOPBITS;
            else
                StopBits = ONESTOPBIT;

            // Win32 serial I/O is always binary.
            Bitfield = fBinary;
            if (port.DtrEnable)
                Bitfield |= DTR_CONTROL_ENABLE;
            if (port.Handshake == Handshake.RequestToSend || port.Handshake == Handshake.RequestToSendXOnXOff)
                Bitfield |= fOutxCtsFlow | RTS_CONTROL_HANDSHAKE;
            else if (port.RtsEnable)
                Bitfield |= RTS_CONTROL_ENABLE;
            if (port.Handshake == Handshake.XOnXOff || port.Handshake == Handshake.RequestToSendXOnXOff)
                Bitfield |= fOutX | fInX;
            return true;
        }

        /// <summary>
        /// CTS output flow control or RTS handshaking becomes Handshake.RequestToSend and XON/XOFF in
        /// either direction Handshake.XOnXOff; DTR and RTS held on become DtrEnable and RtsEnable.
        /// </summary>
        public bool Set(IntPtr handle)
        {
            OpenPort p = OpenPort.Find(handle);

            if (p == null)
            {
                m_fault = OpenPort.NotOpen;
                return false;
            }

            if (p.Plain != null)
                return true;

            System.IO.Ports.SerialPort port = p.Port;
            bool rtsFlow = (Bitfield & fOutxCtsFlow) != 0 || (Bitfield & fRtsControlMask) == RTS_CONTROL_HANDSHAKE;
            bool xonXoff = (Bitfield & (fOutX | fInX)) != 0;

            try
            {
                port.BaudRate = BaudRate;
                port.DataBits = ByteSize;
                port.Parity = (Parity)ParityBits;
                if (StopBits == TWOSTOPBITS)
                    port.StopBits = System.IO.Ports.StopBits.Two;
                else if (StopBits == ONE5STOPBITS)
                    port.StopBits = System.IO.Ports.StopBits.OnePointFive;
                else
                    port.StopBits = System.IO.Ports.StopBits.One;

                port.DtrEnable = (Bitfield & fDtrControlMask) == DTR_CONTROL_ENABLE;
                if (rtsFlow)
                    port.Handshake = xonXoff ? Handshake.RequestToSendXOnXOff : Handshake.RequestToSend;
                else
                {
                    port.Handshake = xonXoff ? Handshake.XOnXOff : Handshake.None;
                    port.RtsEnable = (Bitfield & fRtsControlMask) == RTS_CONTROL_ENABLE;
                }
            }
            catch (Exception ex)
            {
                m_fault = ex.Message;
                return false;
            }
            return true;
        }
    }
}
