/*
 * Sends a raw, caller-supplied byte sequence and optionally expects a reply of a given length.
 * Data() returns the payload as given or with a CRC appended. A UserResponse is created only when
 * responseLen is positive; otherwise m_response is not assigned here. The static Command is 0x00
 * for every instance.
 */
using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Test Command
    /// 
    /// This class is for communication testing only
    /// 
    /// </summary>
    public class UserCmd : ComCommand
    {
        byte[] iPayload;
        bool iCRC;

        public UserCmd(ref byte[] payload, bool crc, int responseLen, int timeout, bool responseCRC)
        {
            iPayload = payload;
            iCRC = crc;

            if (responseLen > 0)
                m_response = new UserResponse(responseLen, timeout, responseCRC);
        }

        public UserCmd(ref byte[] payload, bool crc, int responseLen, int timeout)
        {
            iPayload = payload;
            iCRC = crc;

            if (responseLen > 0)
                m_response = new UserResponse(responseLen, timeout);
        }

        /// <summary>
        /// With this constructor Data() returns null, since there is no payload and iCRC is false.
        /// </summary>
        public UserCmd(int responseLen, int timeout)
        {
            iPayload = null;
            iCRC = false;

            if (responseLen > 0)
                m_response = new UserResponse(responseLen, timeout);
        }

        public override byte[] Data()
        {
            // When iCRC is false the stored payload array itself is returned, not a copy, so later
            // edits by the caller change what is sent.
            if (iCRC)
            {
                // Appends a CRC over the whole payload: a 3-byte payload yields a 5-byte frame
                // with the CRC in bytes 3-4.
                byte[] data = new byte[iPayload.Length + 2];

                ushort crc = DataConv.calcCRC(ref iPayload, 0, iPayload.Length , 0xffff);

                Array.Copy(iPayload, data, iPayload.Length) ;
                DataConv.Short2Byte(crc, ref data, data.Length - 2);
               
                return data;
            }
            else 
                return iPayload;
        }

        public static byte Command { get { return 0x00; } }

        public override string Name
        {
            get
            {
                if (iPayload == null)
                    return "User Command";

                // Shows at most the first two payload bytes in hex. An empty payload falls through
                // to the plain name.
                if (iPayload.Length == 1)
                    return "User Command [" + iPayload[0].ToString("X2") + "]";

                if (iPayload.Length == 2)
                    return "User Command [" + iPayload[0].ToString("X2") + " " + iPayload[1].ToString("X2") + "]";

                if (iPayload.Length > 2)
                    return "User Command [" + iPayload[0].ToString("X2") + " " + iPayload[1].ToString("X2") + "...]";

                return "User Command";
            }
        }

    }
}
