/*
 * Builds the 140-byte request that sets up a network tunnel to a target id, carrying a 64-byte
 * token. The layout is 0x8C and the command id, target at 2, buffer size at 6, timeout at 8, and
 * 32-byte owner and client slots at 10 and 42. The token fills bytes 74 to 137, and the CRC goes
 * in 138 and 139.
 */
using System;


namespace BelmeLor.Coms.Command
{
    public class SetupNetTunnel2Cmd : ComCommand
    {
        private static readonly byte cmdID = 0x16; // 22 decimal

        uint iTargetID;
        int iBufferSize;
        string iOwner;
        string iClient;
        int iTimeoutComp;
        byte[] iToken;

        public SetupNetTunnel2Cmd(uint targetID, int bufferSize, int timeoutComp, string owner, string client, byte[] token)
        {
            iTargetID = targetID;
            iBufferSize = bufferSize;
            iTimeoutComp = timeoutComp;
            iOwner = owner;
            iClient = client;

            // Only the array reference is stored, so changes the caller makes to it later appear
            // in Data.
            iToken = token;

            // Any length but 64 throws a plain Exception, since the token slot is exactly 64 bytes
            // before the CRC; a null token fails here on Length.
            if (iToken.Length != 64)
                throw new Exception();

            m_response = new GenericProxyRsp(5, cmdID, 2000);
        }

        public override byte[] Data()
        {
            byte[] data = new byte[140];

            Array.Clear(data, 0, data.Length);

            data[0] = 0x8C;
            data[1] = cmdID;

            DataConv.Long2Byte(iTargetID, ref data, 2);
            // Both values are cut to 16 bits.
            DataConv.Short2Byte((ushort)iBufferSize, ref data, 6);
            DataConv.Short2Byte((ushort)iTimeoutComp, ref data, 8);
            DataConv.StringToArray(iOwner, 0, 32, ref data, 10);
            DataConv.StringToArray(iClient, 0, 32, ref data, 42);
            Array.Copy(iToken, 0, data, 74, iToken.Length);

            // do this last
            ushort crc = DataConv.calcCRC(ref data, 0 , data.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }


        public static byte Command
        {
            get
            {
                return cmdID;
            }
        }


        public override string Name
        {
            get
            {
                return "Setup Net Tunnel [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
