/*
 * Builds the 64-byte request that sets the registration host, port, control, interval and
 * interface. One constructor takes a host string and sets the type flag to true; the other takes
 * raw address bytes and sets it to false. Data packs either form into the same fixed layout.
 */
using System;

namespace BelmeLor.Coms.Command
{
	public class SetNetRegParamCmd : ComCommand
	{
		private readonly static byte cmdID = 0x67;

        private bool htype;
		private byte[] hostname;
		private UInt16 hostport;
		private byte hostcontrol;
		private byte hostinterval;
        private byte iface;

		public SetNetRegParamCmd(string host, int port, int control, int interval, int interFace)
		{
			m_response = new GenericRsp(500, cmdID);

            htype = true;

			hostname = DataConv.StringToArray(host, 0, host.Length);
			// The casts keep only the low 16 or 8 bits, so a port of 70000 goes out as 4464.
			hostport = (UInt16)port;
			hostcontrol = (byte)control;
			hostinterval = (byte)interval;
            iface = (byte)interFace;
		}

        public SetNetRegParamCmd(byte[] ip, int port, int control, int interval, int interFace)
        {
            m_response = new GenericRsp(500, cmdID);

            htype = false;

            hostname = ip;
            hostport = (UInt16)port;
            hostcontrol = (byte)control;
            hostinterval = (byte)interval;
            iface = (byte)interFace;
        }

		public override byte[] Data()
		{
			byte[] req = new byte[64];

			Array.Clear(req, 0, req.Length);

			req[0] = 23;
			req[1] = cmdID;
			req[2] = 0;
            req[3] = htype ? (byte)1 : (byte)0;

			// The host bytes start at offset 4 and fit in 48 bytes before the port at 52. Byte 3
			// carries the type flag: 1 for the string form, 0 for address bytes.
			Array.Copy(hostname, 0, req, 4, hostname.Length);

			DataConv.Short2Byte(hostport, ref req, 52);

			req[54] = hostcontrol;
			req[55] = hostinterval;
            req[56] = iface;

			ushort crc = DataConv.calcCRC(ref req, 0, req.Length - 2, 0xFFFF);
			DataConv.Short2Byte(crc, ref req, req.Length - 2);
			return req;
		}
		public static byte Command { get { return cmdID; } }
		public override string Name { get { return "Set Network Registration Parameters [0x" + cmdID.ToString("X2") + "]"; } }
	}
}
