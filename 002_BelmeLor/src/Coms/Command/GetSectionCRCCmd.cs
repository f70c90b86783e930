/*
 * Builds the 16-byte Get Section CRC request (command 0xA3) for one image section and pairs it
 * with a GetSectionCRCRsp for the reply.
 */
namespace BelmeLor.Coms.Command
{
    public class GetSectionCRCCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.cmd_GET_SECTION_CRC;
        public const int CHUNK_SIZE = 132;

        private int imageSelect;
        private ushort dataAddress;
        private ushort dataLength;



        public GetSectionCRCCmd(int imgSelect, ushort address, ushort chunks)
        {
            m_response = new GetSectionCRCRsp();
            imageSelect = imgSelect;
            dataAddress = address;
            dataLength = chunks;
        }
        public override byte[] Data()
        {
            // Layout: byte 2 holds the image select, bytes 6 and 7 the address, bytes 8 and 9 the
            // chunk count, and bytes 14 and 15 the CRC; bytes 3 to 5 and 10 to 13 stay zero from
            // array allocation.
            byte[] payload = new byte[16];

            payload[0] = MessageDefs.id_SOURCE_COMMAND;
            payload[1] = cmdID;
            // In an unchecked context only the low byte of the int is kept, so 257 is sent as 1.
            payload[2] = (byte)imageSelect;
            DataConv.Short2Byte(dataAddress, ref payload, 6);
            DataConv.Short2Byte(dataLength, ref payload, 8);
            ushort crc = DataConv.calcCRC(ref payload, 0, payload.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref payload, payload.Length - 2);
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
                return "Get Section CRC [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }
}
