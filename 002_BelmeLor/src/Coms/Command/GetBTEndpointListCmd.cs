/*
 * Builds a six-byte proxy request for one block of the Bluetooth endpoint list. It registers a
 * GetBTEndpointListRsp to parse the answer. The block index fills bytes 2–3 and a CRC fills the
 * last two.
 */
using System.Collections.Generic;

namespace BelmeLor.Coms.Command
{
  public class GetBTEndpointListCmd : ComCommand
  {
    ushort iBlockIndex;
    public GetBTEndpointListCmd(ushort blockIndex)
    {
      this.iBlockIndex = blockIndex;
      m_response = new GetBTEndpointListRsp();
    }

    public override byte[] Data()
    {
      byte[] data;
      ushort crc;

      data = new byte[6];

      data[0] = 0x8C; // PROXY_CMD_REQUEST
      data[1] = GetBTEndpointListCmd.cmdID;

      DataConv.Short2Byte(this.iBlockIndex, ref data, 2);

      // The CRC, seeded with 0xFFFF, covers bytes 0–3, so it must be computed after the block
      // index has been written.
      crc = DataConv.calcCRC(ref data, 0, data.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref data, data.Length - 2);

      return data;
    }

    public static byte Command
    {
      get
      {
        return GetBTEndpointListCmd.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Get Proxy Bluetooth Endpoint List [0x" + GetBTEndpointListCmd.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0x0F;
  }
}
