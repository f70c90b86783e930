
/*
 * Builds the request for the datalog parameters, which carries no parameters. The bcd flag is not
 * sent on the wire; it is only passed to the GetDatalogParam2Rsp constructor.
 */
namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Returns the datalog parameters.
    /// </summary>
    public class GetDatalogParam2Cmd : ComCommand
    {
        private static readonly byte cmdID = 0x28;
        public static byte Command { get { return cmdID; } }

        public GetDatalogParam2Cmd(bool bcd): base()
        {
            this.m_response = new GetDatalogParam2Rsp(bcd);
        }

        public override byte[] Data()
        {
            // Same 4-byte layout as the other requests without parameters: 0x17, the command ID,
            // then the CRC with seed 0xFFFF over bytes 0 and 1, in bytes 2 and 3.
            byte[] d = new byte[4];

            d[0] = 0x17;
            d[1] = cmdID;

            ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref d, d.Length - 2);

            return d;
        }

        public override string Name { get { return "Get Datalog Param [0x" + cmdID.ToString("X2") + "]"; } }
    }
}
