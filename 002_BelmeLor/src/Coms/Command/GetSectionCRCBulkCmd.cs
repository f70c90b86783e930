using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Sends a chunk's joined WriteBinImage frames (bounds) in one go, followed by the 16-byte
    /// Get Section CRC request for the same chunk. The image writes get no reply, so the one reply
    /// is the section CRC, which GetSectionCRCRsp parses.
    /// </summary>
    public class GetSectionCRCBulkCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_GET_SECTION_CRC;

        private int imageSelect;
        private ushort dataAddress;
        private ushort dataLength;
        private byte[] writeFrames;

        public GetSectionCRCBulkCmd(int imgSelect, ushort address, ushort chunks, byte[] bounds)
        {
            m_response = new GetSectionCRCRsp();
            imageSelect = imgSelect;
            dataAddress = address;
            dataLength = chunks;
            writeFrames = bounds;
        }
        public override byte[] Data()
        {
            byte[] payload = new byte[writeFrames.Length + 16];

            Array.Copy(writeFrames, 0, payload, 0, writeFrames.Length);

            // The CRC request in the GetSectionCRCCmd layout: image select at 2, address at 6-7,
            // parts at 8-9, CRC over its first 14 bytes at 14-15.
            int p = writeFrames.Length;
            payload[p] = MessageDefs.id_SOURCE_COMMAND;
            payload[p + 1] = cmdID;
            payload[p + 2] = (byte)imageSelect;
            DataConv.Short2Byte(dataAddress, ref payload, p + 6);
            DataConv.Short2Byte(dataLength, ref payload, p + 8);
            ushort crc = DataConv.calcCRC(ref payload, p, 14, 0xFFFF);
            DataConv.Short2Byte(crc, ref payload, p + 14);
            return payload;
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
                return "Get Section CRC Bulk [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
