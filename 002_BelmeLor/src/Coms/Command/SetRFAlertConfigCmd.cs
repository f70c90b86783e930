/*
 * Builds the five-byte frame for a command that carries one timeout byte, closed by a CRC over the
 * first three bytes.
 */
using System;
using BelmeLor.Coms;


namespace BelmeLor.Coms.Command
{
   public class SetRFAlertConfigCmd : ComCommand
   {
      private static readonly byte cmdID = MessageDefs.Gen3.cmd_SET_RFALERT_CONFIG;
      private byte RFTimeout;

      public SetRFAlertConfigCmd(byte rftimeout)
      {
         // Expects a generic reply tied to the same command ID.
         m_response = new GenericRsp(500, cmdID);
         RFTimeout = rftimeout;
      }

      public override byte[] Data()
      {
         byte[] b;

         /* Populate the array */
         b = new byte[5];
         Array.Clear(b, 0, b.Length);
         b[0] = 23;
         b[1] = cmdID;
         // The timeout is copied as-is, so any value from 0 to 255 is sent unchanged.
         b[2] = RFTimeout;

         /* Calculate and add CRC */
          ushort csum;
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
         // X2 formats the ID as two uppercase hex digits, so an ID of 10 shows as 0A.
         get { return "Set RF Alert Timeout [0x" + cmdID.ToString("X2") + "]"; }
      }
   }

}
