/*
 * Decodes the 50-byte reply to GetNetDevParamCmd into public fields: device ID and user strings,
 * the last reset date, a 24-bit TCP data usage, auto-clear and reset-day bytes, and a data limit.
 * Acceptance uses the same length, ACK/NAK, echoed-command and CRC checks as GetGPRSParam2Rsp, and
 * fields are written only on an ACK (0x81).
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class GetNetDevParamRsp : ComResponse
    {
        private const byte rlen = 50;
        private const int tout = 500;

        public string iDevID;
        public string iDevUser;
        public int iDataLimit;
        public int iDataUsageUDP;
        public int iDataUsageTCP;
        public int iAutoClear;
        public int iDataResetDay;
        public DateTime iLastResetDate;

        public GetNetDevParamRsp()
        {
            timeout = tout;
            rlength = rlen;
        }
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlen)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetNetDevParamCmd.Command)
                    {
                        if (DataConv.checkCRC(ref data, len-2, DataConv.Byte2Short(ref data, len-2), 0xFFFF))
                        {
                            if (data[0] == 0x81)
                            {
                                this.iDevID = DataConv.ArrayToString(ref data, 2, 16);
                                this.iDevUser = DataConv.ArrayToString(ref data, 18, 16);
                                this.iLastResetDate = DataConv.BinaryToDate(DataConv.Byte2Long(ref data, 34));
                                this.iDataUsageTCP = DataConv.Byte2Short(ref data, 40);
                                // Byte 47 supplies bits 16 to 23 of the TCP usage, above the 16
                                // bits from bytes 40 and 41; for example, 0x1234 there with byte
                                // 47 = 2 gives 0x021234 = 135732.
                                this.iDataUsageTCP |= data[47] << 16;
                                this.iAutoClear = data[42];
                                this.iDataResetDay = data[43];
                                this.iDataLimit = data[44];
                                // A limit byte of 255 switches to a value derived from byte 46 as
                                // (16384 + n * 1024) / 64, so n = 4 gives 20480 / 64 = 320.
                                if (iDataLimit == 255)
                                {
                                    iDataLimit = (16384 + data[46] * 1024) / 64;  // in 64bytes blocks
                                }
                                this.success = true;
                            }
                            else
                            {
                                this.success = false;
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            if (success) return "";
            else return "";
        }

    }
}
