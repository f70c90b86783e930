/*
 * Builds the six-byte SET_GP_DATA request, which writes one byte into the device's GP data area at
 * a given index. The reply is handled by a GenericRsp created with 500 and this command ID.
 */
using System;
using System.Windows.Forms;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x3F SET_GP_DATA_CMD Command.
    /// Sets the GP data area.
    /// 
    /// This command returns a 0x82 GENERAL_RSP response.
    /// </summary>
    public class SetGPDataCmd : ComCommand
    {
        static readonly byte cmdID = 0x3f;
        private int iIdx;
        private byte iData;

        public SetGPDataCmd(int idx, byte data)
        {
            iIdx = idx;
            iData = data;
            m_response = new GenericRsp(500, cmdID);
        }

        public override byte[] Data()
        {
            byte[] data = new byte[6];
            Array.Clear(data, 0, data.Length);

            data[0] = 0x17;					// Payload length 
            data[1] = cmdID;
            // The index is truncated to a single byte, so only 0-255 are addressable: 256 is sent
            // as 0 and 300 as 44.
            data[2] = (byte)iIdx;
            data[3] = iData;

            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xffff);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get
            {
                return "Set GP Data [0x" + cmdID.ToString("X2") + "]";
            }
        }

    }
}
