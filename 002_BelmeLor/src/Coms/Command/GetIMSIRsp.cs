/*
 * Parses the 36-byte IMSI reply and checks the command echo and the trailing CRC. On 0x81 it keeps
 * the text decoded from 16 bytes at offset 2. A valid 0x82 frame returns true with success false
 * and leaves IMSI unchanged, which is null on a fresh object.
 */
namespace BelmeLor.Coms.Command
{
  public class GetIMSIRsp : ComResponse
  {
    const byte rlen = 36;
    const int tout = 500;

    string imsi;

    public GetIMSIRsp()
    {
      timeout = tout;
      rlength = rlen;
    }

    public override bool FromBytes(ref byte[] data, int len, ComLink link)
    {
      if (len == rlength)
      {
        if (data[0] == 0x81 || data[0] == 0x82)
        {
          if (data[1] == GetIMSICmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                // Bytes 18–33 are not read, and bytes 34–35 carry the CRC.
                imsi = DataConv.ArrayToString(ref data, 2, 16);
                success = true;
              }
              else
              {
                success = false;
              }
              return true;
            }
          }
        }
      }
      return false;
    }

    public string IMSI
    {
      get
      {
        return imsi;
      }
    }

    public override string ToString()
    {
      if (success)
        return "";

      return "";
    }
  }
}
