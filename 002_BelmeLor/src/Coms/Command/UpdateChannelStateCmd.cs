using BelmeLor.Coms;
using BelmeLor.Coms.Inet;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Command to instruct the BelmeLor CommServ to update a virtual
    /// channel state, updating the unit to CONN_CONNECTING, ORIGDIAG_CONNECTED_RSP,
	/// CONN_GOODBYE or CONN_CONNECTION_CHANGED_RSP message.
    /// </summary>
    public class UpdateChannelStateCmd : ComCommand
    {
        private static readonly byte cmdID = 0x07;

        private uint iHandle;
        private MessageDefs.TSProxy.SESSION_STATE iState;
        private MessageDefs.TSProxy.SESSION_REASON iReason;
        private bool iForceCmd;

        /// <summary>
        /// Command to update the state of a virtual channel.
        /// </summary>
        /// <param name="handle">Channel handle</param>
        /// <param name="state">Set the CONN state</param>
        /// <param name="reason">Reason for the state change</param>
        /// <param name="forceCmd">Force the state update</param>
        public UpdateChannelStateCmd(ushort handle, MessageDefs.TSProxy.SESSION_STATE state, MessageDefs.TSProxy.SESSION_REASON reason, bool forceCmd)
        {
            // The handle is a ushort widened to uint, so its upper 16 bits are always zero.
            iHandle = handle;
            iState = state;
            iReason = reason;
            iForceCmd = forceCmd;
            m_response = new GenericProxyRsp(5, cmdID, 2000);
        }

        public override byte[] Data()
        {
            // Layout: header, id, handle at 2 to 5, state at 6 and 7, reason at 8 and 9, force
            // flag at 10, byte 11 zero, CRC at 12 and 13.
            byte[] buff = new byte[14];

            // This header is 0x8C, unlike the 0x17 used by the wedge commands.
            buff[0] = 0x8C;
            buff[1] = cmdID;

            DataConv.Long2Byte(iHandle, ref buff, 2);
            DataConv.Short2Byte((ushort)iState, ref buff, 6);
            DataConv.Short2Byte((ushort)iReason, ref buff, 8);
            buff[10] = iForceCmd ? (byte)1 : (byte)0;

            ushort crc = DataConv.calcCRC(ref buff, 0, buff.Length - 2, 0xFFFF);
            DataConv.Short2Byte(crc, ref buff, buff.Length - 2);

            return buff;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Proxy Update Channel State [0x" + cmdID.ToString("X2") + "]"; }
        }
    }
}
