/*
 * Implements the ComLink transport over a Windows serial port, wrapping a SerialPort object and
 * the Win32DCB and Win32Tmout settings. Open configures speed and byte size and sets default
 * timeouts. SetTimeout(int) only records a value, which the private SetTimeout() writes into the
 * read constant at the start of every Receive. Send and Receive map Win32 results to ResponseCode
 * values, and on failure they leave a readable message in m_msg and the fault text in m_err. The
 * link is built either from a port number or from an existing handle.
 */
using System;
using System.Runtime.InteropServices;
using SerialPorts;


namespace BelmeLor.Coms.Serial
{
    public class SerialComLink : ComLink
    {
        private int         m_sPort;			// Port number
        private int         m_sSpeed;  		// Speed in bps
        
        private SerialPort m_sCom;
        private int         m_timeout;      // read timeout


        public SerialComLink(int port, int speed, ILogTrace console)
        {
            m_sPort = port;
            m_sSpeed = speed;
            m_sCom = new SerialPort(console);

            // In this class TimeoutOffset is used only by the private SetTimeout, which adds it to
            // the read constant before each receive.
            TimeoutOffset = 5 * 1000;       // 5 second added to the WRITE timeout to allow for USB lag
        }

        /// <summary>
        /// m_sPort stays 0 here, so error messages and ToString report COM0 for handle-based links.
        /// </summary>
        public SerialComLink(int handle, ILogTrace console)
        {
            m_sSpeed = 115200;  // bit of an assumption :)
            m_sCom = new SerialPort(handle, console);

            TimeoutOffset = 5 * 1000;       // 5 second added to the WRITE timeout to allow for USB lag
        }

        public override bool Open()
        {
            string comname = String.Format("COM{0}:", m_sPort);

            // Opens by name only when a handle is zero, which lets a link built from an existing
            // handle skip this step and go straight to configuration.
            if (m_sCom.InHandle == IntPtr.Zero || m_sCom.OutHandle == IntPtr.Zero)
            {
                if (m_sCom.OpenRS232(comname, false) == false)
                {
                    m_msg = String.Format("Failed to open Com port {0}.", m_sPort);
                    m_err = String.Format("{0}.", m_sCom.Fault);
                    return false;
                }
            }

            Win32DCB s = new Win32DCB();

            // Obtain the port settings

            if (s.Get(m_sCom.Handle) == false)
            {
                // Each configuration failure closes the port before returning false, so a failed
                // Open leaves the port closed.
                m_sCom.Close();
                m_msg = String.Format("Failed to obtain Com port {0} settings.", m_sPort);
                m_err = String.Format("{0}.", s.Fault);
                return false;

            }

            // Speed, byte size, parity and stop bits are overwritten. The flag bits are ORed into
            // the bitfield read back from the port, so bits already set there stay set.
            s.BaudRate = m_sSpeed;
            s.ByteSize = 8;
            s.ParityBits = 0;
            s.StopBits = 0;

            s.Bitfield |= 0x1015;

            // Attempt to format the com port

            if (s.Set(m_sCom.Handle) == false)
            {
                m_sCom.Close();
                m_msg = String.Format("Failed to set Com port {0} settings.", m_sPort);
                m_err = String.Format("{0}.", s.Fault);
                return false;
            }
 
            // Default to no timeout

            Win32Tmout t = new Win32Tmout(0,0);
            // The read constant is left at zero here; Receive replaces it through the private
            // SetTimeout before every read.
            t.WriteConstant = 1;
            t.WriteMultiplier = 1;
            t.ReadMultiplier = 1;
            t.ReadInterval = 1000;              // 1 second before timeout restart

            if (t.Set(m_sCom.Handle) ==  false)
            {
                m_sCom.Close();
                m_msg = String.Format("Failed to set Com port {0} timeout.", m_sPort);
                m_err = String.Format("{0}.", t.Fault);
                return false;
            }

            m_sCom.SetDTR(true);

            return true;

        }


        public override bool Close()
        {
            if (m_sCom.Close() == false)
            {
                m_msg = String.Format("Failed to close Com port {0}.", m_sPort);
                m_err = String.Format("{0}.", m_sCom.Fault);
                return false;
            }
       
            return true;
        }


        /// <summary>
        /// Only stores the value, which takes effect at the next Receive. It always reports
        /// success.
        /// </summary>
        public override bool SetTimeout(int ms)
        {
            m_timeout = ms;
            return true;
        }

        private bool SetTimeout()
        {
            Win32Tmout t = new Win32Tmout();
            
            if (t.Get(m_sCom.Handle) == false)
            {
                m_msg = String.Format("Failed to get Com port {0} timeout settings.", m_sPort);
                m_err = String.Format("{0}.", t.Fault);
                return false;
            }

            // Example: SetTimeout(500) with the 5000 ms offset gives a read constant of 5500 ms.
            // The other fields read back from the port keep the values Open set.
            t.ReadConstant = (uint )(m_timeout + TimeoutOffset);							// Single Char timeout

            if (t.Set(m_sCom.Handle) == false)												// Configure the timers
            {
                m_msg = String.Format("Failed to set Com port {0} timeout settings.", m_sPort);
                m_err = String.Format("{0}.", t.Fault);
                return false;
            }

            return true;
        }


        public override ResponseCode Send(byte[] buffer, int len)
        {
            UInt32 nSent;

            if (m_sCom.Write(ref buffer, (uint)len, out nSent) == true)
            {
                // A full write is OK. A short write with no Win32 error counts as a timeout, and a
                // short write with an error falls through to the abort path below.
                if (nSent == len)
                    return ResponseCode.RESP_OK;
                else
                {
                    int err2 = Marshal.GetLastWin32Error();

                    if (err2 == 0 )
                    {
                        m_msg = String.Format("Failed to send data to Com port {0}.", m_sPort);
                        m_err = "";
                        return ResponseCode.RESP_TOUT;
                    }
                }
            }

            // Reached when Write fails or when a short write left an error code; that code is
            // included in the message.
            int err = Marshal.GetLastWin32Error();

            m_msg = String.Format("Failed to send data to Com port {0}. Win32 Error {1}", m_sPort, err);

            

            m_err = String.Format("{0}.", m_sCom.Fault); 
            return ResponseCode.RESP_ABORT;
        }


        public override ResponseCode Receive(byte[] buffer, int len, out int recvd)
        {
            return Receive(buffer, len, out recvd, 0);
        }

        public override ResponseCode Receive(byte[] buffer, int len, out int recvd, int offset)
        {
            UInt32 nRecvd = 0;
            // Each read lands at the start of tmp and is then copied to buffer at the running
            // count, so len must not exceed buffer.Length.
            byte[] tmp = new byte[buffer.Length];

            recvd = 0;

            if (offset != 0)
                throw new Exception("Link does not support non-zero offsets");

            // Writes m_timeout plus TimeoutOffset to the port before reading. If that fails, the
            // call returns RESP_ERROR without reading.
            if (SetTimeout() == false) 
                return ResponseCode.RESP_ERROR;

            while (recvd < len)
            {
                // Asks only for the bytes still missing. Example: with len 15, a first read of 10
                // leaves 5 to request next.
                if (m_sCom.Read(ref tmp, (uint)len - (uint)recvd, out nRecvd) == false )
                {
                    int err = Marshal.GetLastWin32Error();

                    m_msg = String.Format("Failed to receive {0} bytes from Com port {1}. Win32 Error : {2}", len, m_sPort, err);
                    m_err = String.Format("{0}.", m_sCom.Fault);
                    return ResponseCode.RESP_ABORT;
                }

                // A read returning no bytes is treated as a timeout; recvd still reports the bytes
                // gathered so far.
                if (nRecvd == 0)
                {
                    m_msg = String.Format("Failed to receive {0} bytes from Com port {1} due to timeout.", len, m_sPort);
                    m_err = String.Format("{0}.", m_sCom.Fault);
                    return ResponseCode.RESP_TOUT;
                }
                else
                {
                    Array.Copy(tmp, 0,                          // Source
                               buffer, recvd,                   // Destination
                               (int)nRecvd);                    // Length

                    recvd += (int)nRecvd;
                }

            }

            return ResponseCode.RESP_OK;
        }

        /// <summary>
        /// Always returns 0, whatever the underlying flush does.
        /// </summary>
        public override int Flush()
        {
            m_sCom.Flush();
            return 0;
        }

        public int Port
        {
            get { return m_sPort; }
        }

        public int Speed
        {
            get { return m_sSpeed; }
        }

        public override String ToString()
        {
            return "RS232 on COM" + m_sPort.ToString() + " @ " + m_sSpeed.ToString() + "bps";
        }

        public SerialPort SerialPort
        {
            get
            {
                return m_sCom;
            }
        }

    }
}
