using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Installs a packet filter on the proxy: packets of packetLen bytes that start with the
    /// signature are picked out of the unit's stream, and the flags say how they are checked and
    /// passed on.
    /// </summary>
    public class SetProxyFilterCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.TSProxy.CMD_SETPKTFILTER;
        private int iPacketLen;
        private byte[] iSignature;
        private bool iCheckCRC;
        private bool iDoNotForward;
        private bool iPrependTargetHandle;
        private bool iPrependTargetSerial;

        public SetProxyFilterCmd(int packetLen, byte[] signature, bool checkCRC, bool donotforward, bool prependTargetHandle, bool prependTargetSerial)
        {
            iPacketLen = packetLen;
            iSignature = signature;
            iCheckCRC = checkCRC;
            iDoNotForward = donotforward;
            iPrependTargetHandle = prependTargetHandle;
            iPrependTargetSerial = prependTargetSerial;
            m_response = new GenericProxyRsp(5, cmdID, 2000);
        }

        public override byte[] Data()
        {
            // Layout: 0x8C, command, packet length at 2-3, one byte each at 4-7 for check CRC, do
            // not forward, prepend target handle and prepend target serial, signature length at
            // 8-9, the signature from 10, then the CRC; a 1-byte signature gives 13 bytes.
            byte[] data = new byte[12 + iSignature.Length];

            data[0] = MessageDefs.TSProxy.PROXY_REQUEST;
            data[1] = cmdID;
            DataConv.Short2Byte((UInt16)iPacketLen, ref data, 2);
            data[4] = iCheckCRC ? (byte)1 : (byte)0;
            data[5] = iDoNotForward ? (byte)1 : (byte)0;
            data[6] = iPrependTargetHandle ? (byte)1 : (byte)0;
            data[7] = iPrependTargetSerial ? (byte)1 : (byte)0;
            DataConv.Short2Byte((UInt16)iSignature.Length, ref data, 8);
            Array.Copy(iSignature, 0, data, 10, iSignature.Length);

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
            get { return "Proxy Set Packet Filter [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
