/*
 * Builds a ten-byte frame that sets a feature's lock state together with a 32-bit key, closed by a
 * CRC. The constructor stores the values. Data() writes the header, ID, feature and lock byte,
 * puts the key into bytes 4 to 7, then seals the frame.
 */
using BelmeLor.Coms;


namespace BelmeLor.Coms.Command
{
   public class SetUnlockStatusCmd : ComCommand
   {
      private static readonly byte cmdID = MessageDefs.cmd_SET_UNLOCKSTATUS;
      byte Feature;
      bool Lock;
      uint Key;

      public SetUnlockStatusCmd(byte feature, bool lck, uint key)
      {
         Feature = feature;
         Lock = lck;
         Key = key;
         m_response = new GenericRsp(500, cmdID);
      }

      public override byte[] Data()
      {
         byte[] b = new byte[]{
            /* Header */
            23,
            /* Command ID */
            cmdID,
            /* Feature Id */
            Feature,
            /* Lock */
            Lock?(byte)0:(byte)1,
            /* Key place holder */
            0,
            0,
            0,
            0,
            /* CRC place Holder */
            0,
            0
        };
        // The key goes in after the array is built. It must fill bytes 4 to 7 before the CRC is
        // computed, because the CRC covers bytes 0 to 7.
        DataConv.Long2Byte(Key, ref b, 4);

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
         get { return "Set Unlock Status [0x" + cmdID.ToString("X2") + "]"; }
      }
   }

}
