using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace BelmeLor.Coms.Inet
{
	/// <summary>
	/// One instance is either a listening socket or a connected stream. Accept hands back each
	/// connection as a new client-mode instance.
	/// </summary>
	public class TCPComLink : ComLink
	{
		private Socket iSocket;
		private IPAddress iAddress;
		private int iPort;
		private bool iListen;
		private ILogTrace iConsole;
        private int iTimeout;

		/// <summary>
		/// TCP link provides socket based tcp communication in client/server
		/// mode.  The application can either specify to be the server (bind &amp; listen)
		/// or the client that connects to an existing server.
		/// </summary>
		/// <param name="address">server address for TCP connection.  clients use for bind</param>
		/// <param name="port">server port for TCP connection.  clients should use port zero.</param>
		/// <param name="listen">server indictator or client indicator false</param>
		/// <param name="console">target for logging/debug messages</param>
		public TCPComLink(IPAddress address, int port, bool listen, ILogTrace console)
		{
			iAddress = address;
			iPort = port;
			iListen = listen;
			iConsole = console;
			// This offset is added to every per-call timeout. For example, SetTimeout(1000) gives
			// socket send and receive timeouts of 3000 ms.
			TimeoutOffset = 2000;
		}

		/// <summary>
		/// Constructor for Accepted bi-directional TCP SOCKET communications
		/// </summary>
		/// <param name="s">accepted socket from the listen socket accept</param>
		/// <param name="console">application trace logging</param>
		public TCPComLink(Socket s, ILogTrace console)
		{
			// Extract the Final SOCKET
			IPEndPoint ep = s.RemoteEndPoint as IPEndPoint;
			// If the endpoint is not an IP endpoint, the address stays null and the port stays
			// zero.
			if (ep != null)
			{
				iAddress = ep.Address;
				iPort = ep.Port;
			}
			iListen = false;
			iConsole = console;
			iSocket = s;
			TimeoutOffset = 2000;
		}

		public override bool Open()
		{
			try
			{
				// Create a NEW Client Socket
				iSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				// The link is kept blocking so that Connect and Receive wait, bounded only by the
				// socket timeout options.
				iSocket.Blocking = true;

				// Mode : Server/Client
				if (iListen == true)
				{
					iSocket.Bind(new IPEndPoint(
						iAddress, iPort));
					// Up to 10 connections can wait for Accept before new ones are refused.
					iSocket.Listen(10);
					iConsole.Message("TCP Socket listening at [" +
						iPort.ToString() + "]");
				}
				else
				{
					iSocket.Connect(new IPEndPoint(iAddress, iPort));
					iConsole.Message("TCP Socket connected at " +
						iAddress.ToString() + "[" + iPort.ToString() + "]");
				}

				// Allow settling of socket
				System.Threading.Thread.Sleep(200);
			}
			catch (SocketException se)
			{
				// Only a SocketException becomes a false return. Any other exception propagates to
				// the caller.
				if (iListen == true)
				{
					m_msg = String.Format("Failed to create/bind socket [{0}].", iPort.ToString());
				}
				else
				{
					m_msg = String.Format("Failed to create/connect socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				}
				m_err = String.Format("{0} [{1}]", se.Message, se.ErrorCode);
				m_code = se.ErrorCode;
				return false;
			}

			return true;
		}

		/// <summary>
		/// When a TCP link is configured to server mode, the accept function
		/// is invoked to listen to incoming TCP requests.
		/// </summary>
		/// <param name="timeout">accept timeout in milleseconds</param>
		/// <returns>A new TCP link on success - otherwise NULL if the accept failed</returns>
		public TCPComLink Accept(int timeout)
		{
			try
			{
				// Server Mode Accept - Non-Blocking
				if (iListen == false)
				{
					// A client link cannot accept. It returns null without setting Message or
					// Error.
					return null;
				}

				// Create Select ArrayList
				ArrayList al = new ArrayList();
				// Socket.Select takes microseconds, so 500 ms becomes 500000. Select removes the
				// socket from the list unless a connection is pending, so Count == 1 means one is
				// ready.
				al.Add(iSocket);
				// Select for Timeout
				Socket.Select(al, null, null, timeout * 1000);

				// Test for Incoming
				if (al.Count == 1)
				{
					Socket s = iSocket.Accept();
					if (s != null)
					{
						if (s.Connected == true)
						{
							// Server Socket [Client Handler Thread MAY TAKE OVER]
							s.Blocking = true;

							// Final SOCKET
							IPEndPoint ep = s.RemoteEndPoint as IPEndPoint;
							if (ep != null)
							{
								// Calling Open on this new link would replace the accepted socket
								// with a fresh outgoing connection.
								TCPComLink tcp = new TCPComLink(ep.Address, ep.Port, false, iConsole);
								tcp.iSocket = s;
								return tcp;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_msg = String.Format("TCP accept exception [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("{0}", ex.Message);
				return null;
			}

			// This is reached when Select saw nothing, or when the accepted socket was not
			// connected or had no IP endpoint. All of these cases are reported as a timeout.
			m_msg = String.Format("TCP accept operation timed out [{0}:{1}].", iAddress.ToString(), iPort.ToString());
			m_err = "";
			return null;
		}

		public override bool Close()
		{
			// iSocket is cleared before shutdown, so Send and Receive return RESP_ABORT, including
			// from their catch blocks, which recheck it for null.
			Socket s = iSocket;
			try
			{
				if (iSocket != null)
				{
					iSocket = null;
					s.Shutdown(SocketShutdown.Both);
					s.Close();
				}
			}
			catch
			{
				// Shutdown throws on a socket that is not connected, such as a listener, so Close
				// still runs here to release it.
				s.Close();
			}

			// Allow settling of socket
			System.Threading.Thread.Sleep(200);
			return true;
		}

		public override bool SetTimeout(int ms)
		{
            if (iSocket == null)
            {
                m_msg = String.Format("Failed to set socket timeouts [{0}:{1}].", iAddress.ToString(), iPort.ToString());
                m_err = String.Format("Uninitialized socket", null, null);
                return false;
            }

            // The value is only stored. The private SetTimeout applies it to the socket at the
            // next Send or Receive.
            iTimeout = ms;
            return true;
        }

        private void SetTimeout()
        {
			// A zero socket timeout means wait forever, so a zero total is replaced by 0xFFFFFFF
			// ms, which is 268435455 ms or about 74.6 hours.
			if (iTimeout + TimeoutOffset == 0)
			{
				iSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 0xFFFFFFF);
			}
			else
			{
				iSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, iTimeout + TimeoutOffset);
			}
			if (iTimeout + TimeoutOffset == 0)
			{
				iSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 0xFFFFFFF);
			}
			else
			{
				iSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, iTimeout + TimeoutOffset);
			}
        }

		/// <summary>
		/// It seems to happen on occasion where sending can hang on
		/// partial sends - therefore monitor this operation properly
		/// to determine which sockets have gotten out of whack
		/// </summary>
		/// <param name="buffer">linear buffer containing data</param>
		/// <param name="len">number of bytes to send</param>
		/// <returns></returns>
		public override ResponseCode Send(byte[] buffer, int len)
		{
			// Sanity Check
			if (iSocket == null)
			{
				m_msg = String.Format("Failed to send data on socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("Uninitialized socket", null, null);
				return ResponseCode.RESP_ABORT;
			}
            
			try
			{
				SetTimeout();
                int sent = iSocket.Send(buffer, len, SocketFlags.None);
				// A short write is reported as RESP_ERROR and is not retried.
				if (sent != len)
				{
					m_msg = String.Format("Failed to send data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
					m_err = String.Format("Partial send {0}/{1}.", sent.ToString(), len.ToString());
					return ResponseCode.RESP_ERROR;
				}
			}
			catch (SocketException ex)
			{
				m_msg = String.Format("Failed to send data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("{0}", ex.Message);
				if (iSocket == null)
				{
					return ResponseCode.RESP_ABORT;
				}
				// Only WSAETIMEDOUT is mapped to RESP_TOUT. Every other socket error is
				// RESP_ERROR.
				if (ex.ErrorCode == WSAETIMEDOUT)
				{
					return ResponseCode.RESP_TOUT;
				}
				else
				{
					return ResponseCode.RESP_ERROR;
				}
			}
			catch (Exception ex)
			{
				m_msg = String.Format("Failed to send data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("{0}", ex.Message);
				if (iSocket == null)
				{
					return ResponseCode.RESP_ABORT;
				}
				else
				{
					return ResponseCode.RESP_ERROR;
				}
			}
			return ResponseCode.RESP_OK;
		}

		public override ResponseCode Receive(byte[] buffer, int len, out int recvd)
		{
			return Receive(buffer, len, out recvd, 0);
		}

		public override ResponseCode Receive(byte[] buffer, int len, out int recvd, int offset)
		{
			// Data is read in chunks of at most 256 bytes.
			byte[] temp_buf = new byte[256];
			recvd = 0;

			// Sanity Check
			if (iSocket == null)
			{
				m_msg = String.Format("Failed to receive data on socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("Uninitialized socket", null, null);
				return ResponseCode.RESP_ABORT;
			}

            iSocket.Blocking = false;
            iSocket.Blocking = true;
            
			try
			{
				SetTimeout();
                int rx;
                do
                {
                    // For example, with len 600 the reads request 256, 256 and then 88 bytes.
                    int read_len = Math.Min(temp_buf.Length, len - recvd);

                    // This loop will cease receiving if and only if the target goes out of band on the TCP link.
                    rx = iSocket.Receive(temp_buf, 0, read_len, SocketFlags.None);  // LAG Based receive !!!
                    // A return of zero means the peer closed the connection, which ends the loop.
                    if (rx > 0)
                    {
                        // The caller's buffer must hold at least offset + len bytes.
                        Array.Copy(temp_buf, 0, buffer, offset + recvd, rx);
                    }
                    recvd += rx;

                } while ((recvd < len) && (rx > 0));

				// If zero bytes arrive without an exception, the method falls through to RESP_OK
				// with recvd = 0, so callers must check recvd.
				if (recvd > 0 && recvd != len)
				{
					m_msg = String.Format("Failed to receive data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
					m_err = String.Format("Partial receive {0}/{1}.", recvd.ToString(), len.ToString());
					return ResponseCode.RESP_ERROR;
				}
			}
			catch (SocketException ex)
			{
				m_msg = String.Format("Failed to receive data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("{0}", ex.Message);
				if (iSocket == null)
				{
					return ResponseCode.RESP_ABORT;
				}
                // WSAEWOULDBLOCK is treated as a timeout, the same as WSAETIMEDOUT.
                if (ex.ErrorCode == WSAETIMEDOUT || ex.ErrorCode == WSAEWOULDBLOCK)
				{
					return ResponseCode.RESP_TOUT;
				}
				else
				{
					return ResponseCode.RESP_ERROR;
				}
			}
			catch (Exception ex)
			{
				m_msg = String.Format("Failed to receive data via socket [{0}:{1}].", iAddress.ToString(), iPort.ToString());
				m_err = String.Format("{0}", ex.Message);
				if (iSocket == null)
				{
					return ResponseCode.RESP_ABORT;
				}
				else
				{
					return ResponseCode.RESP_ERROR;
				}
			}

            return ResponseCode.RESP_OK;
		}

		public override int Flush()
		{
			byte[] buffer = new byte[512];
			int recvbytes = 0;
			int flushed = 0;
			// The offset is saved and zeroed so that each flush read waits only 100 ms, not 2100
			// ms.
			int toff = TimeoutOffset;
			int tout = iTimeout;
			
			TimeoutOffset = 0;
			
			if (iSocket != null)
			{
				// Flush until there's nothing left,
				// protected with a short receive timeout
				iTimeout = 100;
				// iTimeout is restored after the flush, so later Send and Receive calls use the
				// caller's timeout plus the offset.
				SetTimeout();

				try
				{
					do
					{
						// The loop ends when a read times out, and that exception is swallowed, or
						// when the peer closes the connection.
						recvbytes = iSocket.Receive(buffer, SocketFlags.None);
						if (recvbytes > 0)
						{
							flushed += recvbytes;
						}
					}
					while (recvbytes > 0);
				}
				catch
				{
					//do nothing
				}
			}

			// The offset is restored even when the loop ended through an exception.
			TimeoutOffset = toff;
			iTimeout = tout;
			return flushed;
		}

		public IPAddress IP
		{
			get { return iAddress; }
		}

		public int Port
		{
			get { return iPort; }
		}

		public ILogTrace Console
		{
			get { return iConsole; }
		}

		public override string ToString()
		{
			if (iListen == true)
			{
				return String.Format("TCP listen Socket [{0}]", iPort.ToString());
			}

			return String.Format("TCP Socket [{0}:{1}]", iAddress.ToString(), iPort.ToString());
		}

		// TCP socket error codes
		private const int WSAETIMEDOUT = 10060;
        private const int WSAEWOULDBLOCK = 10035;
        static Random rnd = new Random();
	}
}
