/*
 * Builds the framed byte packet for a command that sets four global alert flags, each sent as a 0
 * or 1 byte, and ends it with a CRC. The constructor stores the flags and sets up the reply object
 * under the same command ID. Data() then lays out the bytes and seals the frame.
 */
using System;
using BelmeLor.Coms;


namespace BelmeLor.Coms.Command
{
   public class SetGlobalAlertEnCmd : ComCommand
   {
      private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_GLOBAL_ALERT_EN;
      private bool GlobalPressure;
      private bool GlobalTemperature;
      private bool SensorAlert;
      private bool DisplayAlertNotify;

      public SetGlobalAlertEnCmd(bool globalPressure, bool globalTemperature, bool sensorAlert, bool displayAlertNotify)
      {
         m_response = new GenericRsp(500, cmdID);
         GlobalPressure = globalPressure;
         GlobalTemperature = globalTemperature;
         SensorAlert = sensorAlert;
         DisplayAlertNotify = displayAlertNotify;
      }

      public override byte[] Data()
      {
         byte[] b;

         /* Populate the array */
         b = new byte[9];
         Array.Clear(b, 0, b.Length);
         b[0] = 23;
         b[1] = cmdID;
         // The flags go on the wire as pressure, sensor alert, display notify, then temperature,
         // which is not the constructor's argument order. Byte 6 stays zero.
         b[2] = GlobalPressure ? (byte)1 : (byte)0;
         b[3] = SensorAlert ? (byte)1 : (byte)0;
         b[4] = DisplayAlertNotify ? (byte)1 : (byte)0;
         b[5] = GlobalTemperature ? (byte)1 : (byte)0;

         /* Calculate and add CRC */
          ushort csum;
         // The CRC is seeded with 0xFFFF and covers bytes 0 to 6. It is written into the last two
         // bytes, 7 and 8.
         csum = DataConv.calcCRC(ref b, 0, b.Length - 2, 0xFFFF);
         DataConv.Short2Byte(csum, ref b, b.Length - 2);

         return b;
      }

      /* Static properties */
      public static byte Command
      {
         get { return cmdID; }
      }

      /* Instance properties */
      public override string Name
      {
         get { return "Set Global Alert Enable [0x" + cmdID.ToString("X2") + "]"; }
      }
   }
}
