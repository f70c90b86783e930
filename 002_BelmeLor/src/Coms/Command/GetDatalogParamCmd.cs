/*
 * Builds the four-byte GET_DATALOG_PARAM request and pairs it with a GetDatalogParamRsp that
 * parses the device's reply. The command ID is also exposed statically so that the response can
 * check the ID echoed back in the reply.
 */
using System;
using System.Windows.Forms;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// 0x28 GET_DATALOG_PARAM Command.
    /// Gets the current status of the datalogger
    /// </summary>
    public class GetDatalogParamCmd : ComCommand
    {
        static readonly byte cmdID = 0x28;

        public GetDatalogParamCmd()
        {
           m_response = new GetDatalogParamRsp(); 
        }

        public override byte[] Data()
        {
            byte[] data = new byte[4];

            data[0] = 0x17;					// Payload length 
            data[1] = cmdID;
            
            // Frame layout: byte 0 is the header, byte 1 the command ID, and bytes 2-3 the CRC
            // computed over the first two bytes with seed 0xffff.
            UInt16 crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xffff);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command { get { return cmdID; } }

        public override string Name
        {
            get
            {
                return "Get Datalog Parameters [0x" + cmdID.ToString("X2") + "]";
            }
        }

    }
}
