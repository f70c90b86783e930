using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Asks the unit for the datalog ring index that matches a time stamp. 8-byte frame: 0x17,
    /// command, the time at 2-5, CRC at 6-7. GetDatalogTimeRsp parses the reply.
    /// </summary>
    public class GetDatalogTimeCmd : ComCommand
    {
        private static readonly byte cmdID = MessageDefs.Gen3.cmd_GET_DATALOG_TIMESTAMP;

        private DateTime iStamp;
        private bool iBinary;

        /// <summary>
        /// binary is true from protocol 0x202A on: the time goes out as DateToBinary, as
        /// GetDatalogParam2Rsp reads the log times for those units; older units take the RTC
        /// BCD form.
        /// </summary>
        public GetDatalogTimeCmd(DateTime stamp, bool binary)
        {
            iStamp = stamp;
            iBinary = binary;
            m_response = new GetDatalogTimeRsp();
        }

        public override byte[] Data()
        {
            byte[] d = new byte[8];

            d[0] = MessageDefs.id_SOURCE_COMMAND;
            d[1] = cmdID;

            uint t = iBinary ? DataConv.DateToBinary(iStamp) : DataConv.RTCH2D(iStamp);
            DataConv.Long2Byte(t, ref d, 2);

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);
            return d;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Get Datalog Time [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
