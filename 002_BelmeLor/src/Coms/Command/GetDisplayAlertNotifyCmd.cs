/*
 * Builds the four-byte frame that requests the display alert notification: lead byte 0x17, command
 * ID 0x78, then a CRC seeded with 0xFFFF over those two bytes. A GetDisplayAlertNotifyRsp is
 * created up front as the expected reply.
 */
namespace BelmeLor.Coms.Command
{
  public class GetDisplayAlertNotifyCmd : ComCommand
  {

    public GetDisplayAlertNotifyCmd()
    {
      m_response = new GetDisplayAlertNotifyRsp();
    }

    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[4];

      data[0] = 0x17;
      data[1] = GetDisplayAlertNotifyCmd.cmdID;

      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return GetDisplayAlertNotifyCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Get Display Alert Notification [0x" + GetDisplayAlertNotifyCmd.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0x78;
  }
}
