/*
 * Parses one block of a network endpoint list reply into (ushort, uint) pairs. A frame is accepted
 * only with the exact length, the 0x69 start byte, the matching command id and a valid trailing
 * CRC.
 */
namespace BelmeLor.Coms.Command
{
    using System.Collections.Generic;

    public class GetNetEndpointListRsp : ComResponse
    {
        public const ushort TARGETS_PER_BLOCK = 32;
        /// <summary>
        /// 32 entries of 6 bytes plus 6 gives 198 bytes.
        /// </summary>
        const byte rlen = (TARGETS_PER_BLOCK * 6) + 6; // 6 bytes for header and crc, block size 0x20
        const int tout = 2000;

        public GetNetEndpointListRsp ()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength && data[0] == 0x69 && data[1] == GetNetEndpointListCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    success = true;

                    TargetList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ushort, uint>>();
                    // Count reported by the device; the loop stops at the smaller of this count
                    // and 32.
                    ushort t = DataConv.Byte2Short(ref data, 2);
                    for (int j = 0; j < TARGETS_PER_BLOCK && j < t; j++)
                    {
                        // Entry j holds a two-byte value at 4 + 6j and a four-byte value at 6 +
                        // 6j. Entry 31 ends at byte 195, which leaves 196–197 for the CRC.
                        KeyValuePair<ushort, uint> clientRegRec = new KeyValuePair<ushort, uint>(
                            DataConv.Byte2Short(ref data, 4 + (j * 6)),
                            DataConv.Byte2Long(ref data, 6 + (j * 6)));
                        TargetList.Add(clientRegRec);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaced only when a frame passes every check, so it is null before the first good
        /// frame.
        /// </summary>
        public List<KeyValuePair<ushort, uint>> TargetList { get; private set; }


        public override string ToString()
        {
            return "";
        }
    }
}
