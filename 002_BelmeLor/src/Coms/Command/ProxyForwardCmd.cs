/*
 * Wraps a payload for the proxy to forward to a 32-bit target id. The frame is 0x8C and 0x03, then
 * the target at 2, payload length at 6, expected reply length at 8 and reply timeout at 10, then
 * the payload from 12 and a CRC in the last two bytes. rlen goes into both the frame and
 * ProxyForwardRsp, while ctimeout sets only the response's own wait time.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class ProxyForwardCmd : ComCommand
    {
        private static readonly byte cmdID = 0x03;
        private UInt32 iTargetID;
        private byte[] iPayload;
        private int iPOffset;
        private int iPLen;
        private int iRLen;
        private int iRTimeout;

        public ProxyForwardCmd(UInt32 targetID, byte[] data, int doffset, int dlen, int rlen, int rtimeout, int ctimeout)
        {
            iTargetID = targetID;
            iPayload = data;
            iPOffset = doffset;
            iPLen = dlen;
            iRLen = rlen;
            iRTimeout = rtimeout;
            m_response = new ProxyForwardRsp(rlen, ctimeout);
        }

        public override byte[] Data()
        {
            // Frame length is 14 + dlen; for example, dlen 10 gives 24 bytes with the CRC at
            // 22–23.
            byte[] data = new byte[14 + iPLen];

            data[0] = 0x8C;
            data[1] = cmdID;
            DataConv.Long2Byte(iTargetID, ref data, 2);
            // The (UInt16) casts keep only the low 16 bits of each length and of the timeout.
            DataConv.Short2Byte((UInt16)iPLen, ref data, 6);
            DataConv.Short2Byte((UInt16)iRLen, ref data, 8);
            DataConv.Short2Byte((UInt16)iRTimeout, ref data, 10);

            // With a null payload or zero length the payload region stays zero, but it is still
            // counted in the length field.
            if (iPayload != null && iPLen > 0)
                Array.Copy(iPayload, iPOffset, data, 12, iPLen);

            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return"Proxy Formward Command[0x" + cmdID.ToString("X2") + "]"; }
        }

    }

}
