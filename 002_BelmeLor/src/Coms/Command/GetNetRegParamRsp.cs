using System;

namespace BelmeLor.Coms.Command
{
  /// <summary>
  /// Gets networking registration parameters from the TPMS Proxy.
  /// </summary>
  public class GetNetRegParamRsp : ComResponse
  {
    /// <summary>
    /// Byte 2 and bytes 58 to 61 are not read, and the CRC takes the last two bytes.
    /// </summary>
    const byte rlen = 64; // 8 + 48 + 4 + 4;
    const int tout = 500;

    byte hostType;
    /// <summary>
    /// Host stays empty until a successful parse.
    /// </summary>
    string hostname = String.Empty;
    ushort port;
    byte control;
    byte interval;
    byte iface;
    byte ifaceselect;

    public GetNetRegParamRsp()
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
          if (data[1] == GetNetRegParamCmd.Command)
          {
            if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
            {
              if (data[0] == 0x81)
              {
                hostType = data[3];
                if (hostType == 0) // IP_V4
                {
                  hostname = data[4] +"."+ data[5]+"."+data[6]+"."+data[7];
                }
                else
                {
                  hostname = DataConv.ArrayToString(ref data, 4, 48);
                }
                // Port, control, interval and the interface bytes sit after the 48-byte host field
                // whatever the host type.
                port = DataConv.Byte2Short(ref data, 52);
                control = data[54];
                interval = data[55];
                iface = data[56];
                ifaceselect = data[57];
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
    
    /// <summary>
    /// The type of host name being cached: either an IP address or a DNS name.
    /// </summary>
    public byte HostType
    {
      get
      {
        return hostType;
      }
    }

    /// <summary>
    /// The host name being cached. This may be an IP address or a DNS name. To distinguish the type use the 
    /// HostType accessor.
    /// </summary>
    public string Host
    {
      get
      {
        return hostname;
      }
    }
    /// <summary>
    /// The port number of the service being cached.
    /// </summary>
    public UInt16 Port
    {
      get
      {
        return port;
      }
    }

    /// <summary>
    /// The service control flags as follows.
    /// Bit 0. 1 = REGISTER, 0 = TIMED
    /// Bit 1. 1 = ENABLED, 0 = DISABLED.
    /// Bit 2. 1 = USE TMC, 0 = USE GP.
    /// </summary>
    public byte Control
    {
      get
      {
        return control;
      }
    }

    public byte Interval
    {
      get
      {
        return interval;
      }
    }

    public byte Interface
    {
      get
      {
        return iface;
      }
    }

    public byte InterfaceSelect
    {
      get
      {
        return ifaceselect;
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
