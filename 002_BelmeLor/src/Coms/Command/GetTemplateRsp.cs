/*
 * Parses the 54-byte template reply: the type at offset 2, the size at offset 3, and a 48-byte
 * index copied from offsets 4–51, followed by a two-byte CRC. Accepted (0x81) replies fill the
 * fields. Refused (0x82) replies still return true, with success false.
 */
using System;

namespace BelmeLor.Coms.Command
{
  public class GetTemplateRsp : ComResponse
  {
    const byte rlen = 54;
    const int tout = 500;

    byte ttype;
    byte tsize;
    /// <summary>
    /// The index buffer is allocated once and overwritten in place on each successful parse, so a
    /// caller holding the array sees later updates.
    /// </summary>
    byte[] tindex = new byte[48];

    public GetTemplateRsp()
    {
      timeout = tout;
      rlength = rlen;
    }

    public override bool FromBytes(ref byte[] data, int len, ComLink link)
    {
      if (len == rlen)
      {
        if (data[0] == 0x81 || data[0] == 0x82)
        {
          if (data[1] == GetTemplateCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                ttype = data[2];
                tsize = data[3];
                // Because the length is already fixed at 54, copying 48 bytes from offset 4 always
                // stays inside the frame.
                Array.Copy(data, 4, tindex, 0, tindex.Length);
                success = true;
              }
              else
              {
                // handle invalid proxy response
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
        return "";

      return "";
    }

    public byte TemplateType
    {
      get
      {
        return ttype;
      }
    }

    public byte TemplateSize
    {
      get
      {
        return tsize;
      }
    }
    /// <summary>
    /// Returns the internal array itself, so any change a caller makes alters this response's data.
    /// </summary>
    public byte[] TemplateIndex
    {
      get
      {
        return tindex;
      }
    }
  }
}
