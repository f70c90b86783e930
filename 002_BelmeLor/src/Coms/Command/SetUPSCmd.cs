/*
 * Builds a 13-byte UPS configuration frame: 0x17, ID 0xF4, the UPSCommand value in byte 2 and its
 * parameter in byte 3. Bytes 4–10 are zero and bytes 11–12 hold a CRC over the first eleven bytes.
 * A GenericRsp with a 500 ms timeout is registered as the reply.
 */
using System;

namespace BelmeLor.Coms.Command
{
  public class SetUPSCmd : ComCommand
  {
    /// <summary>
    /// Each member is sent as a single raw byte, so new values must stay within 0–255.
    /// </summary>
    public enum UPSCommand {
      ChargeTimeoutHours = 1,
      IgnitionTimeoutHours = 2,
      EnableUPSManagement = 100,
      ResetUPS = 123
    };

    UPSCommand Cmd;
    byte Param;

    public SetUPSCmd(UPSCommand cmd, byte param)
    {
      m_response = new GenericRsp(500, cmdID);
      Cmd = cmd;
      Param = param;
    }

    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[4 + 9];
      Array.Clear (data, 0, data.Length);

      // #define TM_POLL        0x17
      data[0] = 0x17;
      // #define UPS_CONFIG    0xF4
      data[1] = SetUPSCmd.cmdID;

      data[2] = (byte) Cmd;
      data[3] = Param;

      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return SetUPSCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Set UPS [0x" + SetUPSCmd.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0xF4;
  }
}
