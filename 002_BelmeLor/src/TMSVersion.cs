using System;

namespace BelmeLor
{
  /// <summary>
  /// Encapsulates a TireMaster sensor firmware version identifer.
  /// The version identifier comprises the sensor hardware ID, the major version number and the minor version number.
  /// The three components form part of a single 16-bit number that is used for targeting new firmware images
  /// during the flashwrite process.
  /// The hardware ID is a single nibble and the upper 4-bits of the 16-bit number. The major version number
  /// is also a single nibble and con be 0..15. The minor version number is 8 bits wide and is the least significant
  /// octet of the 16-bit identifier.
  /// Version numbers are written to the sensor as part of a specially encoded firmware image and are not to be confused
  /// with the "software" version number that the sensor reports via one of its application layer commands.
  /// </summary>
  public class TMSVersion
  {
    public byte m_hardware;
    public byte m_major;
    public byte m_minor;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public TMSVersion()
    {
    }

    /// <summary>
    /// Initializes the object from a 16-bit encoded version.
    /// </summary>
    /// <param name="ver"></param>
    public TMSVersion(ushort ver)
    {
      // Example: 0x1203 gives hardware 1, major 2, minor 3.
      m_hardware = (byte)(ver >> 12);
      m_major = (byte)(ver >> 8 & 0x0F);
      m_minor = (byte)(ver & 0xFF);
    }

    public TMSVersion(byte hardware, byte major, byte minor)
    {
      m_hardware = hardware;
      m_major = major;
      m_minor = minor;
    }

    public void SetVersion(byte hw, byte major, byte minor)
    {
      m_hardware = hw;
      m_major = major;
      m_minor = minor;
    }

    public void SetVersion(ushort version)
    {
      m_hardware = (byte)(version >> 12);
      m_major = (byte)(version >> 8 & 0x0F);
      m_minor = (byte)(version &0xFF);
    }

    public ushort Short
    {
      get
      {
        // The fields are ORed without masking, so hardware and major must stay within 0..15 to
        // round-trip. A major of 16 would land in the hardware nibble, and a hardware value above
        // 15 is cut off by the ushort cast.
        return (ushort)(((ushort)(m_hardware << 12)) | ((ushort)(m_major << 8)) | (ushort)m_minor);
      }
    }

    public override string ToString()
    {
      return string.Format("{0}-{1:d}.{2:d}", m_hardware, m_major, m_minor);
    }

    public static TMSVersion FromString(string s)
    {
      TMSVersion ret = new TMSVersion();
      // Both separators are treated alike, so "1.2.3" parses the same as "1-2.3".
      string[] parts = s.Split(new char[] { '-', '.' });

      // A string that does not split into exactly three numeric parts yields version 0-0.0 instead
      // of an exception. Parts above 255 are truncated by the byte casts.
      if (parts.Length == 3)
      {
        try
        {
          int hardware = int.Parse(parts[0]);
          int major = int.Parse(parts[1]);
          int minor = int.Parse(parts[2]);

          ret.SetVersion((byte)hardware, (byte)major, (byte)minor);
        }
        catch (Exception)
        {
        }
      }

      return ret;
    }

    public int Major
    {
      get
      {
        return m_major;
      }
    }

    public int Minor
    {
      get
      {
        return m_minor;
      }
    }

    public int Hardware
    {
      get
      {
        return m_hardware;
      }
    }

    public override bool Equals(object obj)
    {
      TMSVersion t = obj as TMSVersion;

      if ((object)t != null)
        return t.Short == Short;

      return base.Equals(obj);
    }

    /// <summary>
    /// All comparisons use the packed 16-bit value, so hardware outranks major and major outranks
    /// minor.
    /// </summary>
    public static bool operator ==(TMSVersion a, TMSVersion b)
    {
      return a.Short == b.Short;
    }

    public static bool operator !=(TMSVersion a, TMSVersion b)
    {
      return a.Short != b.Short;
    }

    public static bool operator >(TMSVersion a, TMSVersion b)
    {
      return a.Short > b.Short;
    }

    public static bool operator <(TMSVersion a, TMSVersion b)
    {
      return a.Short < b.Short;
    }

    public static bool operator >=(TMSVersion a, TMSVersion b)
    {
      return a.Short >=b.Short;
    }

    public static bool operator <=(TMSVersion a, TMSVersion b)
    {
      return a.Short <= b.Short;
    }
  }
}
