using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Inet;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// The DownloadEventPacket provides a command response format for TPMS Firmware 4.13 and above.
	/// The class provides extraction of <see cref="EventCount"/> and <see cref="EventData"/> based upon a
	/// load balancing order requested by the calling application
    /// </summary>
    public class DownloadEventPacket : ComResponse
    {
		/// <summary>
		/// rlen provides the transmission from the receiver in response to the
		/// DataPacket request
		/// </summary>
		private const byte rlen = 5;

        /// <summary>
		/// Provides a response offset to allow for load balancing of the events download.
		/// This protection ensures that lower level firmware code has adequate time to execute other
		/// CommSrv transactions (such as updates) and provide the effects of load balancing upon the
		/// events downlaod.
        /// </summary>
		private const int tout = 200;

		/// <summary>
		/// The size in bytes of a single event record
		/// </summary>
		private const int EventLength = 16;

		/// <summary>
		/// The master loop calculates the size of the buffer required to accomodate the number
		/// of events in the actual loop.
		/// </summary>
		private int iLPP;

		/// <summary>
		/// The master event loop manages the timeout based upon the accumulated events
		/// received from the target.
		/// </summary>
		/// <param name="lpp"></param>
		public DownloadEventPacket(int lpp)
        {
            timeout = tout;
            // The frame is 5 bytes of overhead plus lpp records of 16 bytes each. For example, lpp
            // 4 gives 5 + 64 = 69 bytes.
            rlength = rlen + (lpp * EventLength);
			iLPP = lpp;
			iEventArray = new byte[lpp * EventLength];
        }

		/// <summary>
		/// Implements the event frame extraction
		/// </summary>
		/// <param name="data"></param>
		/// <param name="len"></param>
		/// <param name="link"></param>
		/// <returns></returns>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
			// To Smaller OR To Bigger
            if (len != rlength) return false;

			// DataPacket Validation
            if ((data[0] != 0x40) && (data[0] != 0x41)) return false;
			// This is a 16-bit checksum seeded with 0x00 over all bytes except the last two, which
			// hold the expected value. Command frames instead use a CRC seeded with 0xFFFF.
			if (DataConv.checkSum16(ref data, len-2, DataConv.Byte2Short(ref data, len-2), 0x00) == false)
			{
				return false;
			}

			// DataPacket Extraction
			iEventCount = DataConv.Byte2Short(ref data, 1);
			// Records start at byte 3, after the header byte and the 2-byte count.
			Array.Copy(data, 3, iEventArray, 0, iLPP * EventLength);

			// Successful Extraction
			success = true;
            // success is set only by a valid frame. A rejected frame leaves earlier contents
            // untouched.
            return true;
        }

        public override string ToString()
        {
            if (success == false)
            {
                return "";
            }
            return "";
        }

		/// <summary>
		/// Provide the number of events that remain pending in the target
		/// queue
		/// </summary>
		public int EventCount
		{
			// This returns the count read from bytes 1 and 2, which is kept in iEventCount.
			get { return iEventCount; }
		}

		/// <summary>
		/// Each call to the event array performs an extraction of each
		/// event from the array.
		/// </summary>
		/// <param name="index">Index of 0 through [events-1]</param>
		/// <returns>A copy of the event from the array</returns>
		public byte[] EventData(int index)
		{
			byte[] data = new byte[EventLength];
			// index must be between 0 and lpp - 1, or Array.Copy throws. Before a frame is parsed,
			// the result is all zeros.
			Array.Copy(iEventArray, index * EventLength, data, 0, EventLength);
			return data;
		}

		/// <summary>
		/// The EventArray container receives all allocations as an incoming receiver
		/// takes place.
		/// </summary>
		private byte[] iEventArray;

		/// <summary>
		/// The total number of events that were received in this frame
		/// </summary>
		private ushort iEventCount;
    }
}
