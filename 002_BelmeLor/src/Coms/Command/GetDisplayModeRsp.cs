/*
 * Parses the five-byte display mode reply. Byte 0 is 0x81 (accepted) or 0x82 (refused), byte 1
 * must echo GetDisplayModeCmd's ID, byte 2 holds the mode and the last two bytes hold a CRC. A
 * refused but well-formed frame still returns true, with success false.
 */
namespace BelmeLor.Coms.Command
{
  public class GetDisplayModeRsp : ComResponse
  {
    const byte rlen = 5;
    const int tout = 500;
    byte val;

    public GetDisplayModeRsp()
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
          if (data[1] == GetDisplayModeCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                success = true;
                val = data[2];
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

    public override string ToString()
    {
      if (success)
      {
        // Only mode 0 (numeric) and mode 1 (graphic) are named. Any other value, or a refused
        // reply, reads as invalid.
        switch (val)
        {
          case 0:
            return "Display mode is NUMERIC";
          case 1:
            return "Display mode is GRAPHIC";
        }
      }

      return "Display mode is invalid";
    }

    public byte DisplayMode
    {
      get
      {
        return val;
      }
    }
  }
}
