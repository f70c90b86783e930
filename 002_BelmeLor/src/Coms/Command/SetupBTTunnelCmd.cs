/*
 * Builds the 90-byte request that sets up a Bluetooth tunnel. The layout is 0x8C and the command
 * id, an 18-byte device address slot at 2, buffer size at 20, timeout at 22, and 32-byte owner and
 * client slots at 24 and 56. A CRC goes in bytes 88 and 89. A GenericProxyRsp built with this
 * command id is expected.
 */
using System;


namespace BelmeLor.Coms.Command
{
    public class SetupBTTunnelCmd : ComCommand
    {
        private static readonly byte cmdID = 0x0E; // 14 decimal

        string iDevAddress;
        int iBufferSize;
        string iOwner;
        string iClient;
        int iTimeoutComp;
        

        public SetupBTTunnelCmd(string devaddr, int bufferSize, int timeoutComp, string owner, string client)
        {
            iDevAddress = devaddr;
            iBufferSize = bufferSize;
            iTimeoutComp = timeoutComp;
            iOwner = owner;
            iClient = client;

            m_response = new GenericProxyRsp(5, cmdID, 10000);
        }

        public override byte[] Data()
        {
            byte[] data = new byte[90];

            Array.Clear(data, 0, data.Length);

            data[0] = 0x8C;
            data[1] = cmdID;

            DataConv.StringToArray(iDevAddress, 0, 18, ref data, 2);
            // Both integers are cut to 16 bits, so a buffer size of 70000 goes out as 4464.
            DataConv.Short2Byte((ushort)iBufferSize, ref data, 20);
            DataConv.Short2Byte((ushort)iTimeoutComp, ref data, 22);
            DataConv.StringToArray(iOwner, 0, 32, ref data, 24);
            DataConv.StringToArray(iClient, 0, 32, ref data, 56);

            // do this last
            ushort crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
            // The CRC covers bytes 0 to 87, so any field written after it would not be protected.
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
                return "Setup BT Tunnel [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
