/*
 * Parses the 132-byte reply to GetWPArrayCmd. The reply holds a status byte, the echoed ID, eight
 * 16-byte wheel records and a CRC, so 2 + 8 × 16 + 2 = 132. The protocol number passed to the
 * constructor decides how WPData.FromRecord reads each record. GetWheelData then hands out the
 * records from the last OK reply.
 */
namespace BelmeLor.Coms.Command
{
   public class GetWPArrayRsp : ComResponse
   {
        private const byte rlen = 132;
        private const int tout = 1000;
        private int protocol;

         /// <summary>
         /// Holds one slot per record; the slots are filled only when an OK reply is parsed.
         /// </summary>
         private GetWPMegaRsp.WPData [] wheelData = new GetWPMegaRsp.WPData [8];

        public GetWPArrayRsp(int proto)
        {
            timeout = tout;
            rlength = rlen;
            protocol = proto;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len != rlen)
                return false;

            if(data[0]!=DataConv.rspROK && data[0]!=DataConv.rspRNOK)
                return false;

            if (data[1] != GetWPArrayCmd.Command)
                return false;

            ushort crc = DataConv.Byte2Short(ref data, len - 2);
            if (!DataConv.checkCRC(ref data, len - 2, crc, DataConv.rInitialCRC))
            {
                return false;
            }

            if (data[0] == DataConv.rspROK)
            {
                // From protocol 0x202A on, the first byte of each record is the top byte of a 24-bit
                // ID. Older protocols still send the byte, so records stay 16 bytes apart either way.
                for (int loop = 0; loop < 8; loop++)
                {
                    // Record offsets run from 2 (loop 0) to 114 (loop 7), so the last record ends
                    // at byte 129, just before the CRC at 130–131.
                    wheelData[loop] = GetWPMegaRsp.WPData.FromRecord(ref data, 2 + loop * 16, protocol >= 0x202A);
                }
                success = true;
            }
            else
            {
                success = false;
            }

            return true;
        }

        public override string ToString()
        {
            if(success==false)
                return "";

            return "";
        }

        public GetWPMegaRsp.WPData GetWheelData(int idx)
        {
            // idx must be 0–7, or the array access throws IndexOutOfRangeException.
            return wheelData[idx];
        }
    }
}
