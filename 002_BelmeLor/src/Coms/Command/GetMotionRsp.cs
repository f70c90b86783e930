/*
 * Parses the 16-byte reply to GetMotionCmd into a vehicle byte, a 16-bit motion ID and an enabled
 * flag. Validation checks the length, the 0x81/0x82 status byte, the command echo and the trailing
 * CRC, in that order. Only 0x81 fills the fields; 0x82 returns true with success false.
 */
using System;

namespace BelmeLor.Coms.Command
{
  public class GetMotionRsp : ComResponse
  {
    const byte rlen = 16;
    const int tout = 200;

    byte vehicle;    // 1 byte.
    ulong inmotion;
    ushort motionid; // 2 bytes.
    bool enabled;    // 1 byte.
    DateTime tstamp;

    public GetMotionRsp()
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
          if (data[1] == GetMotionCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                vehicle = data[2];
                // InMotion and TimeStamp are not taken from the frame. Every successful parse sets
                // them to 0 and DateTime.MinValue.
                inmotion = 0;
                // Bytes 3–5 are skipped. The motion ID comes from offsets 6–7 and byte 8 is the
                // enabled flag.
                motionid = DataConv.Byte2Short(ref data, 6);
                // Only exactly 0x01 counts as enabled; any other value, such as 0xFF, gives false.
                enabled = (data[8] == 0x01);
                tstamp = DateTime.MinValue;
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

    public override string ToString()
    {
      if (success)
        return "";

      return "";
    }

    /// <summary>
    /// The stored byte is widened to Int32, so Vehicle is always 0–255.
    /// </summary>
    public Int32 Vehicle
    {
      get
      {
        return vehicle;
      }
    }

    public ulong InMotion
    {
      get
      {
        return inmotion;
      }
    }

    public UInt16 MotionID
    {
      get
      {
        return motionid;
      }
    }

    public bool Enabled
    {
      get
      {
        return enabled;
      }
    }

    public DateTime TimeStamp
    {
      get
      {
        return tstamp;
      }
    }
  }
}
