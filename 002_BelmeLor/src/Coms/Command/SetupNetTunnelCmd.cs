/*
 * Builds the tunnel setup request frame from the constructor arguments and pairs it with a
 * GenericProxyRsp, constructed with this command's id, that reads the reply.
 */
using System;

namespace BelmeLor.Coms.Command
{
	/// <summary>
	/// Setup a passthrough connection with the vehicle unit
	/// </summary>
	public class SetupNetTunnelCmd : ComCommand
	{
		private static readonly byte cmdID = 0x01;
		private uint iTargetID;
		private int iBufferSize;
		private string iOwner;
		private string iClient;
		private int iTimeoutComp;

		public SetupNetTunnelCmd(uint targetID, int bufferSize, int timeoutComp, string owner, string client)
		{
			iTargetID = targetID;
			iBufferSize = bufferSize;
			iTimeoutComp = timeoutComp;
			iOwner = owner;
			iClient = client;
			m_response = new GenericProxyRsp(0x05, cmdID, 2000);
		}

		public override byte[] Data()
		{
			// Frame layout: byte 0 holds 0x8C, byte 1 the id, 2-5 the target id, 6-7 the buffer
			// size, 8-9 the timeout, 10-41 the owner, 42-73 the client, and 74-75 the CRC over
			// bytes 0 to 73. Bytes that are not written stay zero.
			byte[] buf = new byte[76];
			Array.Clear(buf, 0, buf.Length);
			buf[0] = 0x8C;
			buf[1] = cmdID;
			DataConv.Long2Byte(iTargetID, ref buf, 2);
			// The ushort casts keep only the low 16 bits in the default unchecked context, so a
			// value of 70000 is sent as 4464.
			DataConv.Short2Byte((ushort)iBufferSize, ref buf, (2+sizeof(uint)));
			DataConv.Short2Byte((ushort)iTimeoutComp, ref buf, 2+sizeof(uint)+sizeof(ushort));
			DataConv.StringToArray(iOwner, 0, 32, ref buf, 10);
			DataConv.StringToArray(iClient, 0, 32, ref buf, 42);
			ushort checksum = DataConv.calcCRC(ref buf, 0, buf.Length-2, 0xFFFF);
			DataConv.Short2Byte(checksum, ref buf, buf.Length-2);
			return buf;
		}
		public static byte Command
		{
			get
			{
				return cmdID;
			}
		}

		public override string Name
		{
			get
			{
				return "Setup Net Tunnel [0x" + cmdID.ToString("X2") + "]";
			}
		}
	}
}
