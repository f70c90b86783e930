/*
 * Decodes the 12-byte live sensor reading returned for GetRTDataCmd. It holds pressure,
 * temperature, a low-battery flag, a transmit count, maximum and minimum pressure, and an RF alert
 * flag. Only a 0x81 reply with a matching command echo and a valid CRC updates the fields. A valid
 * 0x82 reply returns true with success false and keeps the earlier values.
 */
namespace BelmeLor.Coms.Command
{
  public class GetRTDataRsp : ComResponse
  {
    const byte rlen = 12;
    const int tout = 1000;

    byte press;
    byte temp;
    byte pressHi;   // Pmax for debug purpose
    byte pressLo;   // Pmin for debug purpose
    byte loBatt;    // 1 byte
    ushort txCount;
    byte rfalert;

    public GetRTDataRsp()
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
          if (data[1] == GetRTDataCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                // Frame layout: byte 2 pressure, byte 3 temperature, byte 4 low battery, bytes 5–6
                // transmit count, byte 7 maximum pressure, byte 8 minimum pressure, byte 9 RF
                // alert, bytes 10–11 CRC. The fields are read in a different order from how they
                // are declared.
                press = data[2];
                // The raw byte is kept as is; no offset or sign is applied here, so Temperature
                // reads 0–255.
                temp = data[3];
                loBatt = data[4];
                txCount = DataConv.Byte2Short(ref data, 5);
                pressHi = data[7];
                pressLo = data[8];
                rfalert = data[9];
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
    /// tire pressure in PSI.
    /// </summary>
    public byte Pressure
    {
      get
      {
        return press;
      }
    }

    /// <summary>
    /// tire temperature in Celsius.
    /// </summary>
    public byte Temperature
    {
      get
      {
        return temp;
      }
    }

    public byte PressureMax
    {
      get {
        return pressHi;
      }
    }

    public byte PressureMin
    {
      get {
        return pressLo;
      }
    }

    public bool LowBattery
    {
      get
      {
        // Both flags compare against exactly 0x01, so any other raw value, including 0xFF, reads
        // as false.
        return (loBatt == 0x01);
      }
    }

    public ushort TXCount
    {
      get
      {
        return txCount;
      }
    }

    public bool RFAlert
    {
      get
      {
        return (rfalert == 0x01);
      }
    }
  }
}
