/*
 * Parses the five-byte proxy session reply. A frame with 0x69 in byte 0, ProxySessionCmd's ID in
 * byte 1 and a valid CRC sets success and exposes the result byte at offset 2. Its 5000 ms timeout
 * is the longest among the replies here.
 */
namespace BelmeLor.Coms.Command
{
  public class ProxySessionRsp : ComResponse
  {
    const byte rlen = 5;
    const int tout = 5000;
    byte iResult;

    public ProxySessionRsp()
    {
      timeout = tout;
      rlength = rlen;
    }

    public override bool FromBytes(ref byte[] data, int len, ComLink link)
    {
      if (len == rlength)
      {
        if (data[0] == 0x69 && data[1] == ProxySessionCmd.Command)
        {
          if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
          {
            // success reflects only a well-formed frame; the device's answer is in Result.
            success = true;
            iResult = data[2]; // result
            return true;
          }
        }
      }

      return false;
    }

    public byte Result
    {
      get { return iResult; }
    }

    public override string ToString()
    {
      return "";
    }
  }
}
