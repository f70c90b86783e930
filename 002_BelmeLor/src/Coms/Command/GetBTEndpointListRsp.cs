/*
 * Parses one block of a Bluetooth endpoint list reply into (id, name) pairs. FromBytes checks the
 * exact length, the 0x69 start byte, the command id and the trailing CRC before it rebuilds
 * TargetList.
 */
namespace BelmeLor.Coms.Command
{
    using System.Collections.Generic;

    public class GetBTEndpointListRsp : ComResponse
    {
        public const ushort TARGETS_PER_BLOCK = 8;
        /// <summary>
        /// 8 entries of 22 bytes plus 6 gives 182 bytes.
        /// </summary>
        const byte rlen = (TARGETS_PER_BLOCK * 22) + 6; // 22 bytes per target, 6 bytes for header and crc
        const int tout = 2000;

        public GetBTEndpointListRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength && data[0] == 0x69 && data[1] == GetBTEndpointListCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    success = true;

                    TargetList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ushort, string>>();
                    ushort t = DataConv.Byte2Short(ref data, 2);
                    // Reads at most 8 entries even if the declared count t is larger, so t = 12
                    // yields 8 pairs and t = 0 leaves the list empty.
                    for (int j = 0; j < TARGETS_PER_BLOCK && j < t; j++)
                    {
                        // Entry j starts at 4 + 22j: a four-byte value cut to ushort, then an
                        // 18-byte name. For j = 7 the name ends at byte 180, where the CRC begins.
                        KeyValuePair<ushort, string> clientRegRec =
                            new KeyValuePair<ushort, string>((ushort)DataConv.Byte2Long(ref data, 4 + (j * 22)),
                            DataConv.ArrayToString(ref data, 8 + (j * 22), 18));
                        TargetList.Add(clientRegRec);
                    }
                    return true;
                }
            }

            return false;
        }

        public List<KeyValuePair<ushort, string>> TargetList { get; private set; }


        public override string ToString()
        {
            return "";
        }


    }
}
