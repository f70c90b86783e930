/*
 * Builds the four-byte frame 0x17, 0x29 plus CRC that requests the system parameters.
 * GetSystemParamRsp is registered as the reply parser.
 */
namespace BelmeLor.Coms.Command
{
  public class GetSystemParamCmd : ComCommand
  {

    public GetSystemParamCmd()
    {
      m_response = new GetSystemParamRsp();
    }

    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[4];

      data[0] = 0x17;
      data[1] = GetSystemParamCmd.cmdID;

      // The CRC, seeded with 0xFFFF, covers bytes 0–1 and is stored in bytes 2–3.
      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return GetSystemParamCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Get System Parameters [0x" + GetSystemParamCmd.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0x29;
  }
}
