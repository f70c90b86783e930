/*
 * Builds the four-byte frame 0x17, 0x3C plus a two-byte CRC that asks for the display mode.
 * GetDisplayModeRsp is registered as the parser for the answer.
 */
namespace BelmeLor.Coms.Command
{
  public class GetDisplayModeCmd : ComCommand
  {

    public GetDisplayModeCmd()
    {
      m_response = new GetDisplayModeRsp();
    }

    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[4];

      data[0] = 0x17;
      data[1] = GetDisplayModeCmd.cmdID;

      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return GetDisplayModeCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Get Display Mode [0x" + GetDisplayModeCmd.cmdID.ToString("X2") + "]";
      }
    }
    /// <summary>
    /// GetDisplayModeRsp compares byte 1 of the reply against this same ID.
    /// </summary>
    static readonly byte cmdID = 0x3C;
  }
}
