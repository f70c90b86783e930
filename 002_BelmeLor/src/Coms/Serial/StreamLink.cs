/*
 * Adapts a NetworkStream to the ComLink interface so command and response frames can travel over a
 * network connection. Send writes a whole buffer in one call. Receive polls the stream in 5 ms
 * steps until the requested byte count has arrived or a wait budget, made from SetTimeout plus
 * TimeoutOffset, runs out. Flush drains leftover bytes. Open only returns true, since the stream
 * comes from the constructor, and Close closes the stream and then raises OnConnectionClosing.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Threading;
using System.Net.Sockets;
using System.IO;

namespace BelmeLor.Coms.Serial
{
    public class StreamLink : ComLink
    {
        #region Private data
        private NetworkStream m_sStream;
        /// <summary>
        /// Stays zero until SetTimeout is called, so until then Receive waits only for
        /// TimeoutOffset.
        /// </summary>
        private int m_sTimeout;
        #endregion

        #region Events
        /// <summary>
        /// Raised after the stream has been closed, so handlers receive a link whose stream is
        /// already closed.
        /// </summary>
        public event EventHandler OnConnectionClosing;
        #endregion

        #region Constructor
        public StreamLink(NetworkStream stream)
            : base()
        {
            m_sStream = stream;
            // Added to every Receive wait. For example, after SetTimeout(500) the budget is 5500
            // ms of sleeping.
            TimeoutOffset = 5000; // 5 seconds internal slop
        }
        #endregion

        #region Public Functions
        public override bool Open()
        {
            return true;
        }

        public override bool Close()
        {
            m_sStream.Close();
            if (OnConnectionClosing != null) OnConnectionClosing(this, EventArgs.Empty);
            return true;
        }

        public override bool SetTimeout(int ms)
        {
            m_sTimeout = ms;
            return true;
        }

        /// <summary>
        /// Any exception during the write is caught and turned into RESP_ABORT, with m_msg and
        /// m_err set. Otherwise the result is RESP_OK.
        /// </summary>
        public override ResponseCode Send(byte[] buffer, int len)
        {
            try
            {
                m_sStream.Write(buffer, 0, len);
                return ResponseCode.RESP_OK;
            }
            catch (Exception ex)
            {
                m_msg = string.Format("Failed to send data to stream");
                m_err = string.Format("{0}.", ex.Message);
            }

            return ResponseCode.RESP_ABORT;
        }
        
        public override ResponseCode Receive(byte[] buffer, int len, out int recvd)
        {
            return Receive(buffer, len, out recvd, 0);
        }

        /// <summary>
        /// Bytes are stored at buffer[offset + recvd], so the buffer needs room for offset + len
        /// bytes. Only sleep time counts toward the budget, and the counter is not reset when data
        /// arrives. If the budget runs out first, RESP_TOUT is returned and recvd holds the partial
        /// count. An exception returns RESP_ABORT.
        /// </summary>
        public override ResponseCode Receive(byte[] buffer, int len, out int recvd, int offset)
        {
            int sleepCount = 0;
            int rlen = 0;
            recvd = 0;
            
            try
            {
                do
                {
                    rlen = 0;
                    if (m_sStream.DataAvailable)
                    {
                        // Read may return fewer bytes than asked for, so each pass asks only for
                        // the bytes still missing.
                        rlen = m_sStream.Read(buffer, offset+recvd, len - recvd);
                        recvd += rlen;
                    }
                    else
                    {
                        Thread.Sleep(5);
                        sleepCount += 5;
                    }
                }
                while (len > recvd && sleepCount < m_sTimeout + TimeoutOffset);

                if (len == recvd)
                {
                    return ResponseCode.RESP_OK;
                }

                return ResponseCode.RESP_TOUT;
            }
            catch (Exception ex)
            {
                m_msg = string.Format("Failed to receive data from stream");
                m_err = string.Format("{0}.", ex.Message);
            }
            
            return ResponseCode.RESP_ABORT;
        }

        /// <summary>
        /// Reads out all available data out of the link
        /// </summary>
        /// <returns>The number of bytes of data read</returns>
        public override int Flush()
        {
            // Bytes are discarded one at a time with ReadByte. Any exception ends the loop
            // quietly, and the count read so far is returned.
            int sleepCount = 0;
            int readCount = 0;

            DateTime timeoutStart = DateTime.UtcNow;

            try
            {
                while (true)
                {
                    if (m_sStream.DataAvailable)
                    {
                        m_sStream.ReadByte();
                        readCount++;
                        sleepCount = 0; // Reset sleep only on new data
                    }
                    else
                    {
                        Thread.Sleep(5);
                        sleepCount += 5;
                    }

                    // Because a read resets the counter, 100 ms means 20 empty polls in a row.
                    if (sleepCount >= 100) break; // Return if theres is no new data available

                    if ((DateTime.UtcNow - timeoutStart).TotalSeconds >= (2)) break; // Emergency break after 2 seconds
                }
            }
            catch { }

            return readCount;
        }

        public override string ToString()
        {
            return "Network Stream " + m_sStream.ToString();
        }
        #endregion

        #region Public Data
        /// <summary>
        /// Exposes the same stream the link reads from, so outside reads take bytes that Receive or
        /// Flush would otherwise get.
        /// </summary>
        public NetworkStream Stream { get { return m_sStream; } }
        #endregion
    }
}
