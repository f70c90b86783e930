/*
 * Parses the 12-byte reply to the event-log download command. FromBytes returns true for any
 * correctly framed reply. success records whether the device accepted it (0x81) or refused it
 * (0x82). Only an accepted reply updates the event count and the events-per-packet value.
 */
namespace BelmeLor.Coms.Command
{
  public class DownloadEventLogRsp : ComResponse
  {
    const byte rlen = 12;
    const int tout = 200;

    int eventCount;
    int eventsPerPacket;

    public DownloadEventLogRsp()
    {
      timeout = tout;
      rlength = rlen;
    }

    public override bool FromBytes(ref byte[] data, int len, ComLink link)
    {
      // A frame of any other length is rejected before any byte is inspected. The last two bytes
      // hold a CRC, seeded with 0xFFFF, over everything before them.
      if (len == rlength)
      {
        if (data[0] == 0x81 || data[0] == 0x82)
        {
          if (data[1] == DownloadEventLogCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                // The event count is the 16-bit value at offsets 2–3, and byte 4 supplies
                // EventsPerPacket. Bytes 5–9 are not read.
                eventCount = DataConv.Byte2Short(ref data, 2);
                eventsPerPacket = data[4];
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

    public int EventCount
    {
      get
      {
        return eventCount;
      }
    }

    public int EventsPerPacket
    {
      get
      {
        return eventsPerPacket;
      }
    }
  }
}
