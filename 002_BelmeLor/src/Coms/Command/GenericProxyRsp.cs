/*
 * Parses a proxy reply whose length, response ID and timeout are supplied by the caller, so one
 * class can serve several proxy commands. A frame counts only if byte 0 is 0x69, byte 1 carries
 * the expected ID and the CRC over all but the last two bytes checks out. The status byte at
 * offset 2 is then exposed.
 */
namespace BelmeLor.Coms.Command
{
  public class GenericProxyRsp : ComResponse
  {
    byte responseid;
    byte responseStatus;

    public GenericProxyRsp(int rlen, byte rspid, int tout)
    {
      timeout = tout;
      rlength = rlen;
      responseid = rspid;
    }

    public override bool FromBytes(ref byte[] data, int len, ComLink link)
    {
      if (len == rlength)
      {
        // check correct response
        if (data[0] == 0x69 && data[1] == responseid)
        {
          // check the crc
          if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
          {
            // success is set for every valid frame, so the device's own verdict must be read from
            // Status, not from Success.
            success = true;
            responseStatus = data[2];
            return true;
          }
        }
      }

      return false;
    }

    public byte Status
    {
      get
      {
        return responseStatus;
      }
    }

    public override string ToString()
    {
      if (success)
        return "Proxy Generic Response : " + responseStatus.ToString();

      return "";
    }
  }
}
