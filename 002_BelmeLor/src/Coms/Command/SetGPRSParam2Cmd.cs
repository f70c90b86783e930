/*
 * Builds the 85-byte frame for command 0x69. It carries the APN name, user and password in slots
 * starting 24 bytes apart, then flag and value bytes for roaming, billing day, data limit and
 * clearing usage, and ends with a CRC. The constructor checks the string lengths and converts them
 * up front; Data lays them into place. The reply is a GenericRsp with a 200 timeout and a CRC
 * check.
 */
using System;

namespace BelmeLor.Coms.Command
{
    public class SetGPRSParam2Cmd : ComCommand
    {
        private static readonly byte cmdID = 0x69;

        private byte[] apnName;
        private byte[] apnUser;
        private byte[] apnPass;
        private bool allowRoam;
        private byte billday;
        private byte datalimit;
        private bool clearusage;

        public SetGPRSParam2Cmd(string apn, string user, string password, bool roam, byte bday, byte dlimit, bool clear)
        {
            // The slots start at 2, 26 and 50, so a 23-character limit leaves at least one zero
            // byte after each string when each character becomes one byte. A null string throws
            // here when its Length is read.
            if (apn.Length > 23 || user.Length > 23 || password.Length > 23)
                throw new Exception("APN parameters out of range");

            m_response = new GenericRsp(200, cmdID);
            apnName = DataConv.StringToArray(apn,0, apn.Length);
            apnUser = DataConv.StringToArray(user,0, user.Length);
            apnPass = DataConv.StringToArray(password,0, password.Length);
            allowRoam = roam;
            billday = bday;
            datalimit = dlimit;
            clearusage = clear;
        }

        public override byte[] Data()
        {
            byte[] data = new byte[85];

            Array.Clear(data, 0, data.Length);
            data[0] = 0x17;
            data[1] = cmdID;
            
            Array.Copy(apnName, 0, data, 2, apnName.Length);
            Array.Copy(apnUser, 0, data, 26, apnUser.Length);
            Array.Copy(apnPass, 0, data, 50, apnPass.Length);
            // Booleans go out as 0x01 or 0x00. Bytes 78–82 stay zero before the CRC.
            data[74] = (allowRoam == true) ? (byte)0x01 : (byte)0x00;
            data[75] = billday;
            data[76] = datalimit;
            data[77] = (clearusage == true) ? (byte)0x01 : (byte)0x00;

            // The CRC covers bytes 0–82 and is written to bytes 83–84.
            ushort crc = DataConv.calcCRC(ref data, 0, data.Length -2, DataConv.rInitialCRC);
            DataConv.Short2Byte(crc, ref data, data.Length - 2);

            return data;
        }

        public static byte Command
        {
            get { return cmdID; }
        }

        public override string Name
        {
            get { return "Set GPRS/Cellular Parameters 2 [0x" + cmdID.ToString("X2") + "]"; }
        }

    }
}
