/*
 * Builds a 13-byte calibration write: 0x17, ID 0x98, an ID byte at offset 6, four value bytes at
 * 7–10 and a CRC at 11–12. Bytes 2–5 stay zero. A GenericRsp with a 500 ms timeout is expected
 * back.
 */
namespace BelmeLor.Coms.Command
{
  public class SetCalCmd : ComCommand
  {
    byte iId;
    byte [] iVals;

    public SetCalCmd(byte id, byte[] vals)
    {
      iId = id;
      // The array is kept by reference and read only when Data runs. It must then hold at least
      // four bytes, and any change made to it before that point is what gets sent.
      iVals = vals;
      m_response = new GenericRsp(500, cmdID);
    }
    public SetCalCmd(byte id, byte val)
    {
      iId = id;
      // The single-value form pads the value to four bytes with zeros.
      iVals = new byte[] {val, 0,0,0 };
      m_response = new GenericRsp(500, cmdID);
    }
    
    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[4+9];

      data[0] = 0x17;
      data[1] = SetCalCmd.cmdID;

      data[6] = iId;
      data[7] = iVals[0];
      data[8] = iVals[1];
      data[9] = iVals[2];
      data[10] = iVals[3];

      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return SetCalCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Set GP Cal [0x" + SetCalCmd.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0x98;
  }
}
