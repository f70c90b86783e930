/*
 * Holds the general-purpose configuration block of a target unit and moves it to and from the
 * device one byte per command. Byte 0 packs a version in its high nibble and the block length
 * minus two in its low nibble. The last two bytes are a CRC seeded with 0xFFFF. SendToTarget
 * recomputes the CRC and writes every byte inside a restricted session. GetFromTarget reads byte
 * 0, derives the length, fetches the rest and adopts the block only when its CRC matches.
 */
using System;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;

namespace BelmeLor
{
  /// <summary>
  /// General purpose configuration block held on the target unit.
  /// </summary>
  public class GPData
  {
    public enum HardwareRole
    {
      NORMAL = 0,
      SENSORBUDDY = 1
    }

    byte[] data = new byte[4];

    public GPData()
    {
      Init();
    }

    void Init()
    {
      data = new byte[4];
      // 0x32 encodes version 3 and length 2 + 2 = 4, which matches the four-byte array.
      data[0] = 0x32;
      HWRole = HardwareRole.NORMAL;
    }

    public bool SendToTarget(Connection c)
    {
      byte[] block = data;

      if (HWRole == HardwareRole.SENSORBUDDY)
      {
        // A SENSORBUDDY unit is sent a 32-byte block instead. It is all zeros except byte 0, whose
        // low and high nibbles are both set to 1.
        block = new byte[32];
        Array.Clear(block, 0, block.Length);
        block[0] = (byte)DataConv.FieldSet(block[0], 1u, 0, 4);
        block[0] = (byte)DataConv.FieldSet(block[0], 1u, 4, 4);
      }

      // For the normal role, block is the data array itself, so the CRC is written into data[2]
      // and data[3] in place.
      ushort crc = DataConv.calcCRC(ref block, 0, block.Length - 2, 0xFFFF);
      DataConv.Short2Byte(crc, ref block, block.Length - 2);

      // No byte is written unless the session first switches to restricted for a setting update.
      if (!UnitProperties.SetSession(c, Coms.MessageDefs.TSProxy.SESSION_STATE.RESTRICTED, Coms.MessageDefs.TSProxy.SESSION_REASON.SETTING_UPDATE))
        return false;

      for (int i = 0; i < block.Length; i++)
      {
        SetGPDataCmd cmd = new SetGPDataCmd(i, block[i]);
        GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;

        // A missing or failed reply returns false at once. The session goes back to NONE only
        // after every byte succeeds, and the result of that last call is not checked.
        if (rsp == null || !rsp.Success)
          return false;
      }

      UnitProperties.SetSession(c, Coms.MessageDefs.TSProxy.SESSION_STATE.NONE, Coms.MessageDefs.TSProxy.SESSION_REASON.NONE);
      return true;
    }

    public bool GetFromTarget(Connection c)
    {
      // Defaults are restored first, so every early return of true leaves a version-3, normal-role
      // block rather than stale data.
      Init();

      byte[] block;
      GetGPDataCmd cmd = new GetGPDataCmd(0);
      GetGPDataRsp rsp = c.sendBlocking(cmd) as GetGPDataRsp;

      if (rsp == null || !rsp.Success)
        return false;

      // Example: a first byte of 0x32 gives version 3 and size 2 + 2 = 4, so bytes 1–3 are fetched
      // next.
      uint version = DataConv.FieldGet((uint)rsp.Data, 4, 4);
      uint size = DataConv.FieldGet((uint)rsp.Data, 0, 4) + 2u;

      // A version-1 block is always read as 32 bytes, whatever its low nibble says.
      if (version == 1u)
      {
        size = 32u;
      }
      else if (version < 3u || size < 4u || size > 32u)
      {
        // Versions 0 and 2, and any size below 4, are not read further: true is returned and the
        // defaults stay.
        return true;
      }

      block = new byte[size];
      block[0] = rsp.Data;

      for (int i = 1; i < block.Length; i++)
      {
        cmd = new GetGPDataCmd(i);
        rsp = c.sendBlocking(cmd) as GetGPDataRsp;

        if (rsp == null || !rsp.Success)
          return false;

        block[i] = rsp.Data;
      }

      ushort crc = DataConv.calcCRC(ref block, 0, block.Length - 2, 0xFFFF);
      // A CRC mismatch also returns true with the defaults kept.
      if (DataConv.Byte2Short(ref block, block.Length - 2) != crc)
        return true;

      // From a version-1 block only the low nibble of byte 0 is kept, as the hardware role. Every
      // other version replaces data with the whole block, including its CRC bytes.
      if (version == 1u)
        HWRole = (HardwareRole)DataConv.FieldGet((uint)block[0], 0, 4);
      else
        data = block;

      return true;
    }

    public int Version
    {
      get
      {
        return (int)DataConv.FieldGet((uint)data[0], 4, 4);
      }
      set
      {
        data[0] = (byte)DataConv.FieldSet(data[0], (uint)value, 4, 4);
      }
    }

    /// <summary>
    /// The hardware role is the low nibble of byte 1; maintenance mode is bit 4 of the same byte.
    /// </summary>
    public HardwareRole HWRole
    {
      get
      {
        return (HardwareRole)DataConv.FieldGet((uint)data[1], 0, 4);
      }
      set
      {
        data[1] = (byte)DataConv.FieldSet(data[1], (uint)value, 0, 4);
      }
    }

    public bool MaintenanceMode
    {
      get
      {
        return (data[1] & 0x10) != 0;
      }
      set
      {
        data[1] = (byte)DataConv.FieldSet(data[1], value ? 1u : 0u, 4, 1);
      }
    }

    /// <summary>
    /// Mirrors the 32-byte version-1 layout (2 + 28 + 2 bytes). The fixed buffer requires unsafe
    /// compilation.
    /// </summary>
    unsafe struct GPStructV1
    {
      public ushort status;
      public fixed byte reserved[28];
      public ushort crc;
    }

    /// <summary>
    /// Mirrors the 4-byte version-3 layout.
    /// </summary>
    struct GPStructV3
    {
      public byte status;
      public byte config;
      public ushort crc;
    }
  }
}
