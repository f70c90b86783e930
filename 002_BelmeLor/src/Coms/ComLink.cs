namespace BelmeLor.Coms
{
	/// <summary>
	/// Abstract interface to the shared Com Link services
	/// Contains methods/properties that must be supported by inherited
	/// classes to abstract the interface to the application.
	/// </summary>
	public abstract class ComLink
	{
		/// <summary>
		/// The ResponseCode enumerates the possible response codes from
		/// a Send/Receive operation
		/// </summary>
		public enum ResponseCode
		{
			/// <summary>
			/// Zero is the only success value; callers should compare against RESP_OK rather than
			/// test for non-zero.
			/// </summary>
			RESP_OK = 0,		// Operation completed successfully
			/// <summary>
			/// In the TCP link, RESP_ABORT means the socket was missing, either before the call or
			/// because Close cleared it during the call.
			/// </summary>
			RESP_ABORT,			// Operation was aborted - critical error
			RESP_ERROR,			// Operation failed - non-critical error
			RESP_TOUT,			// Operation timed out
			RESP_INVALID,		// Operation is invalid in the current context
		}

		/// <summary>
		/// The Open() operation attempts to open the communications link.
		/// For TCP links, Open() may attempt to bind and listen (server) or it may
		/// attempt to connect (client).
		/// </summary>
		/// <returns>true for success, false for failure</returns>
		public abstract bool Open();

		/// <summary>
		/// The Close() operation attempts to close the established communication link.
		/// Generally closing the link will free associated resources.  For example, TCP
		/// ports that are consider "zombies" (Lingering) are released when the Close() is
		/// invoked.
		/// </summary>
		/// <returns>true for success, false for failure</returns>
		public abstract bool Close();

		/// <summary>
		/// Flush the receive buffer too clear uncollected bytes from previous operations
		/// </summary>
		/// <returns>the number of bytes flushed from the receive buffer</returns>
		public abstract int Flush();

		/// <summary>
		/// The SetTimeout(ms) method is used to set the timeout on the receive operations.
		/// </summary>
		/// <param name="ms">the timeout in milliseconds</param>
		/// <returns>true if the operation succeeds, otherwise false</returns>
		public abstract bool SetTimeout(int ms);

		/// <summary>
		/// The Send(data,len) method is used to send data via the established link.  The
		/// operation will attempt to send data until successful or until the established
		/// timeouts on the receive operation have expired.
		/// </summary>
		/// <param name="data">a byte array containing the data to send</param>
		/// <param name="len">the number of bytes to send</param>
		/// <returns>a valid response code</returns>
		public abstract ResponseCode Send(byte[] data, int len);

		/// <summary>
		/// The Receive(data,len,out recvd) method is used to receive data via the
		/// established link.  The operation will block until either the requested
		/// number of bytes are received or the receive timeout has expired.  The result
		/// may be a partial receive which can be detected and interpretable via the expected
		/// data length and the (out recvd) argument.  Data will be appended to the passed buffer until either
		/// the request number of bytes are received or the timeout has occurred.
		/// </summary>
		/// <param name="data">receive buffer</param>
		/// <param name="len">the number of bytes to receive</param>
		/// <param name="recvd">an out parameter indicating the number of bytes actually received</param>
		/// <returns>a valid response code</returns>
		public abstract ResponseCode Receive(byte[] data, int len, out int recvd);

		/// <summary>
		/// The Receive(data,len,out recvd,offset) method is used to receive data via the
		/// established link.  The operation will block until either the requested
		/// number of bytes are received or the receive timeout has expired.  The result
		/// may be a partial receive which can be detected and interpretable via the expected
		/// data length and the (out recvd) argument.  Data is copied into buffer offset by offset.
		/// </summary>
		/// <param name="data">receive buffer</param>
		/// <param name="len">the number of bytes to receive</param>
		/// <param name="recvd">an out parameter indicating the number of bytes actually received</param>
		/// <param name="offset">receive buffer offset</param>
		/// <returns>a valid response code</returns>
		public abstract ResponseCode Receive(byte[] data, int len, out int recvd, int offset);

		/// <summary>
		/// Communications offset that is added to the response timeout.
		/// </summary>
		public int TimeoutOffset { get; set; }

		/// <summary>
		/// The size of the receive buffer - used to determine whether the communications should
		/// be segmented into sequential send/receive operations that fit within the receive buffer.
		/// </summary>
		protected int m_maxRXsize;

		/// <summary>
		/// The maximum recieve buffer size expected upon the communications link
		/// </summary>
		public int MaxRXSize
		{
			// No default is set here, so the field stays zero until a caller or subclass assigns
			// it.
			get { return m_maxRXsize; }
			set { m_maxRXsize = value; }
		}
        
		/// <summary>
		/// Error describes detail about the most recent operation if available
		/// </summary>
		protected string m_err;
		/// <summary>
		/// Only subclasses write this. It is not cleared when an operation succeeds, so it can
		/// still describe an earlier failure.
		/// </summary>
		public string Error
		{
			get { return m_err; }
		}

		/// <summary>
		/// Message describes a brief message about the most recent error
		/// </summary>
		protected string m_msg;
		/// <summary>
		/// Like Error, this keeps the text of the last failure and is not reset when an operation
		/// succeeds.
		/// </summary>
		public string Message
		{
			get { return m_msg; }
		}

		/// <summary>
		/// Code provides an error code that is interpretable within the calling
		/// interface.  NET socket errors for example provide some type of type of
		/// predefined error vector.
		/// </summary>
		protected int m_code;
		/// <summary>
		/// In the TCP link, only Open sets this, from the SocketException error code. Other
		/// failures leave the previous value in place.
		/// </summary>
		public int Code
		{
			get { return m_code; }
		}
	}
}
