/*
 * Decodes the 50-byte reply to GetNetStatusCmd into registration state, a text message, GSM
 * status, attach state, network name, signal, an IP address and a large-packet flag. It uses the
 * same 0x81/0x82 scheme: 0x81 fills fields and sets success, 0x82 is consumed with success false,
 * and both return true.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class GetNetStatusRsp : ComResponse
    {
        private static readonly byte rlen = 50;
        private static readonly int tout = 500;

        private byte regstatus;
        private ushort regretries;
        private String netmsg;
        private byte gsmstatus;
        private byte gsmattach;
        private String gsmnetwork;
        private byte gsmsignal;
        private bool lps;

        public GetNetStatusRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if ((len == rlength) && ((data[0] == 0x81) || (data[0] == 0x82)) &&
               (data[1] == GetNetStatusCmd.Command) && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
            {
                if(data[0] == 0x81)
                {
                    // Bytes 2–5 are not read. Registration status is at 6 and retries at 7–8.
                    regstatus = data[6];
                    regretries = DataConv.Byte2Short(ref data, 7);
                    // The message takes 12 bytes at 9–20 and the network name 8 bytes at 24–31.
                    // Bytes 21 and 32–37 are skipped, and the signal is at 38.
                    netmsg = DataConv.ArrayToString(ref data, 9, 12);
                    gsmstatus = data[22];
                    gsmattach = data[23];
                    gsmnetwork = DataConv.ArrayToString(ref data, 24, 8);
                    gsmsignal = data[38];

                    IP = (data[40] == 0) ? String.Empty : data[40] + "." + data[41] + "." + data[42] + "." + data[43];

                    // Only bit 0 of byte 47 is used.
                    lps = ((data[47] & 0x01) != 0);

                    success = true;
                }
                else
                {
                    success = false;
                }


                return true;
            }

            return false;
        }

        public override String ToString()
        {
            return "";

        }

        public byte RegStatus
        {
            get { return regstatus; }
        }

        public ushort RegRetries
        {
            get { return regretries; }
        }

        public String NetMsg
        {
            get { return netmsg; }
        }

        public byte GSMStatus
        {
            get { return gsmstatus; }
        }

        public byte GSMAttach
        {
            get { return gsmattach; }
        }

        public String GMSNetwork
        {
            get { return gsmnetwork; }
        }

        public byte GSMSignal
        {
            get { return gsmsignal; }
        }

        public bool LargePacketSupport
        {
            get { return lps; }
        }

        /// <summary>
        /// Stays null until a 0x81 frame has been parsed.
        /// </summary>
        public string IP { get; private set; }
    }
}
