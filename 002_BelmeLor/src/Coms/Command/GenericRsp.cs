/*
 * Checks a fixed-length device reply made of a status byte, the echoed command ID and, optionally,
 * a two-byte CRC. The constructors set the timeout, the expected length and whether the CRC is
 * checked. FromBytes rejects a frame with the wrong length, an unknown status, a mismatched ID or
 * a bad CRC, and sets success only for the OK status.
 */
namespace BelmeLor.Coms.Command
{
   public class GenericRsp : ComResponse
   {
       private byte rspID;
       private bool rcrc;
       private byte rlen = 4;

       public GenericRsp(int tout, byte cmdID)
       {
           timeout = tout;
           rlength = rlen; 
           rspID = cmdID;
           rcrc = true;
           rlen = 4;
       }

       /// <summary>
       /// With a CRC the frame is 4 bytes (status, ID, two CRC bytes); without one it is only
       /// status and ID, so 2 bytes.
       /// </summary>
       public GenericRsp(int tout, byte cmdID, bool crc)
        {
            timeout = tout;
            rlength = rlen;
            rspID = cmdID;
            rcrc = crc;
            if (crc)
                rlen = 4;
            else
                rlen = 2;
            rlength = rlen;
        }

        /// <summary>
        /// The caller gives the exact frame length, so the reply may carry extra bytes between the
        /// ID and the CRC.
        /// </summary>
        public GenericRsp(int tout, byte cmdID, bool crc, byte responselen)
        {
            timeout = tout;
            rlength = rlen = responselen;
            rspID = cmdID;
            rcrc = crc;
        }

        /// <summary>
        /// Returns true for any well-formed frame, including a not-OK or maintenance status;
        /// success tells these apart from OK.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if(len != rlen)
                return false;

            if(data[0]!=DataConv.rspROK && data[0]!=DataConv.rspRNOK && data[0]!=DataConv.rspMaint)
                return false;

            if (data[1] != rspID)
                    return false;

            if(rcrc)
            {
                // The last two bytes hold the CRC over every byte before them, e.g. bytes 0–1 of a
                // 4-byte frame.
                ushort crc = DataConv.Byte2Short(ref data, len - 2);
                if (!DataConv.checkCRC(ref data, len - 2, crc, DataConv.rInitialCRC))
                {                   
                    return false;
                }
            }
            success = (data[0] == DataConv.rspROK);
            return true;
       }

       public override string ToString()
        {
            return "";
        }
   }
}
