/*
 * Builds the byte frames sent to the device and parses its fixed-length replies. Each command's
 * Data returns a frame laid out as follows: byte 0 is 0x17, byte 1 is the command id, the payload
 * sits at fixed offsets, and the last two bytes hold a CRC over all earlier bytes, written by
 * DataConv. Each command constructor creates its reply object and stores it in m_response. Each
 * reply checks four things before reading any field: the exact length, a status byte of 0x81 or
 * 0x82, the echoed command id, and the CRC. The static Command property of a command class is the
 * value a reply compares its second byte with.
 */
using System;

namespace BelmeLor.Coms.Command
{
    //get device info
    public class GetNameRsp : ComResponse
    {
        /// <summary>
        /// A reply is exactly 36 bytes: the status byte, the command id, a 32-byte name field from
        /// offset 2, then the 2-byte CRC.
        /// </summary>
        const byte rlen = 36;
        const int tout = 500;

        /// <summary>
        /// Stays null until a reply with status 0x81 has been parsed.
        /// </summary>
        string name;

        public GetNameRsp()
        {
            // Fills the inherited timeout and rlength fields with this reply's wait time and exact
            // byte count.
            timeout = tout;
            rlength = rlen;
        }

        /// <summary>
        /// Returns true whenever the bytes form a valid frame for this command, whether the device
        /// reported success (0x81) or failure (0x82). False means the bytes are not this reply, and
        /// success and name then keep their earlier values.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlen && (data[0] == 0x81 || data[0] == 0x82))
            {
                // The CRC is read from the last two bytes and checked against the first len - 2
                // bytes. A corrupted frame therefore returns false rather than being marked as a
                // failure.
                if (data[1] == GetNameCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                {
                    if (data[0] == 0x81)
                    {
                        name = "";
                        // Copies at most 32 bytes and stops at the first zero byte. Each byte
                        // becomes the char with the same code, so a field starting "AB" then 0
                        // yields "AB", and a field with no zero yields 32 characters.
                        for (int idx = 0; idx < 32 && data[idx + 2] != 0; idx++)
                        {
                            name += (char)data[idx + 2];
                        }

                        success = true;
                    }
                    else
                    {
                        success = false;
                    }

                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            // An unparsed or failed reply gives an empty string.
            if (success)
            {
                return "Name : " + name;
            }
            return "";
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
    }

    //get device info
    public class GetTargetExtRsp : ComResponse
    {
        /// <summary>
        /// The 320-byte reply has fields at fixed offsets; only offsets 139 to 222 are read here,
        /// and the CRC is in the last two bytes.
        /// </summary>
        const int rlen = 320;
        const int tout = 500;

        public GetTargetExtRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        /// <summary>
        /// Uses the same frame checks as the name reply. With status 0x81 every property below is
        /// set; with 0x82 they keep their earlier values.
        /// </summary>
        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlen && (data[0] == 0x81 || data[0] == 0x82))
            {
                if (data[1] == GetTargetExtCmd.Command && DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2)))
                {
                    if (data[0] == 0x81)
                    {
                        success = true;
                        // Each of six bytes is written as two upper-case hex digits in braces, so
                        // bytes 00 1A 2B 3C 4D 5E give "{00}:{1A}:{2B}:{3C}:{4D}:{5E}". The next
                        // line formats the following six bytes the same way.
                        MACAddress = "{" + data[139].ToString("X2") + "}:{" + data[140].ToString("X2") + "}:{" + data[141].ToString("X2") + "}:{" + data[142].ToString("X2") + "}:{" + data[143].ToString("X2") + "}:{" + data[144].ToString("X2") + "}";
                        BTAddress = "{" + data[145].ToString("X2") + "}:{" + data[146].ToString("X2") + "}:{" + data[147].ToString("X2") + "}:{" + data[148].ToString("X2") + "}:{" + data[149].ToString("X2") + "}:{" + data[150].ToString("X2") + "}";
                        // Two 23-byte text fields follow back to back, at offsets 151 and 174.
                        CCID1 = DataConv.ArrayToString(ref data, 151, 23);
                        CCID2 = DataConv.ArrayToString(ref data, 174, 23);
                        // The 8-byte value at 197 is read twice: zero gives an empty string,
                        // anything else its decimal digits.
                        IMEI = (DataConv.Byte2LongLong(ref data, 197) == 0) ? string.Empty : DataConv.Byte2LongLong(ref data, 197).ToString();
                        CellFW = DataConv.ArrayToString(ref data, 205, 16);
                        // Two bytes at offset 221 are read into a 32-bit property.
                        FirmwareBuild = DataConv.Byte2Short(ref data, 221);
                    }
                    else
                    {
                        success = false;
                    }

                    return true;
                }
            }
            return false;
        }

        public UInt32 FirmwareBuild
        {
            get;
            private set;
        }

        public String MACAddress
        {
            get;
            private set;
        }

        public String BTAddress
        {
            get;
            private set;
        }

        public String CCID1
        {
            get;
            private set;
        }

        public String CCID2
        {
            get;
            private set;
        }

        public String IMEI
        {
            get;
            private set;
        }

        public String CellFW
        {
            get;
            private set;
        }
        
        public override string ToString()
        {
            if (success)
            {
                // Only the firmware build is included; the other fields are reached through their
                // properties.
                return "Firmware Build : " + FirmwareBuild;
            }
            return "";
        }
    }

    //Set Network Device Parameters
    public class SetNetDevParamCmd : ComCommand
    {
        /// <summary>
        /// Static so a reply can compare against it through Command without an instance.
        /// </summary>
        static readonly byte cmdID = 0x91;
        Boolean clearUsage;
        Boolean autoResetEnable;
        Int32 autoResetDay;
        Int32 dataLimit;
        /// <summary>
        /// Values are only stored here; truncation to bytes happens when Data builds the frame.
        /// </summary>
        public SetNetDevParamCmd(Boolean clrUsage, Boolean usageAutoResetEnable, Int32 usageAutoResetDay, Int32 usageLimit)
        {
            m_response = new GenericRsp(500, cmdID);
            clearUsage = clrUsage;
            autoResetEnable = usageAutoResetEnable;
            autoResetDay = usageAutoResetDay;
            dataLimit = usageLimit;
           
        }
        /// <summary>
        /// The frame is 10 bytes: flags at 2 and 3, reset day at 4, limit bytes at 5 to 7, CRC at 8
        /// and 9.
        /// </summary>
        public override byte[] Data()
        {
            byte[] buf = new byte[10];
            buf[0] = 0x17;
            buf[1] = cmdID;
            buf[2] = (clearUsage == true)?(Byte)0x01:(Byte)0x00;
            buf[3] = (autoResetEnable == true) ? (Byte)0x01 : (Byte)0x00;
            // The day is cast to a byte unchecked, so only its low 8 bits are sent.
            buf[4] = (Byte)autoResetDay;
            // Bytes 5 and 6 both start as the low byte of the limit; for example, a limit of 100
            // gives 100, 100 and 0 in bytes 5 to 7.
            buf[5] = (Byte)dataLimit;
            buf[6] = (Byte)dataLimit;
            // Above 255, byte 5 is pinned at 255 and byte 7 carries the rest in steps of 16,
            // capped at 255. For example, a limit of 1000 gives 255, then 232 (1000 mod 256) in
            // byte 6, then (1000 - 255) / 16 = 46 in byte 7.
            if (dataLimit > 255)
            {
                buf[5] = 255;
                buf[7] = (Byte)Math.Min(255, (dataLimit - 255) / 16);
            }
            // The CRC covers bytes 0 to 7, so it must be computed after every payload byte is set.
            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);
            return buf;
        }
        public static byte Command
        {
            get
            {
                return cmdID;
            }
        }
        /// <summary>
        /// Text used in log messages, with the id as two hex digits, for example "[0x91]".
        /// </summary>
        public override String Name
        {
            get
            {
                return "Set Network Device Parameters [0x" + cmdID.ToString("X2") + "]";
            }
        }
    }

    public class GetRTDataCmd : ComCommand
    {
        /// <summary>
        /// Sent as the single payload byte at offset 2.
        /// </summary>
        private byte position;
        public GetRTDataCmd(Byte pos)
        {
            this.position = pos;
            m_response = new GetRTDataRsp();
        }

        public override byte[] Data()
        {
            // Five bytes: header, id, position, then two CRC bytes.
            byte[] buf = new byte[5];

            buf[0] = 0x17;
            buf[1] = cmdID;

            buf[2] = position;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get Real-time data [0x" + cmdID.ToString("X2") + "]";
            }
        }

        /// <summary>
        /// Declared after its uses, but as a static field with an initializer it is set before any
        /// member of the class reads it.
        /// </summary>
        private static readonly byte cmdID = 0x36;
    }

    public class GetMotionCmd : ComCommand
    {
        byte vehicle;
        public GetMotionCmd(int vidx)
        {
            m_response = new GetMotionRsp();
            // The int is cast to a byte unchecked, so 256 is sent as 0.
            vehicle = (byte)vidx;
        }

        public override byte[] Data()
        {
            byte[] buf = new byte[5];

            buf[0] = 0x17;
            buf[1] = cmdID;

            buf[2] = vehicle;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get Motion Sensor [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0x30;
    }

    public class LogDownload2Cmd : ComCommand
    {
        private UInt32 first;
        private UInt32 last;
        private Byte delay;
        private Boolean supressEvent;

        /// <summary>
        /// The three-argument overload below is the same with suppressEvent set to false.
        /// </summary>
        public LogDownload2Cmd(UInt32 start, UInt32 end, int dly, Boolean se)
        {
            first = start;
            last = end;
            // Unchecked cast: a delay of 300 is sent as 44.
            delay = (byte)dly;
            supressEvent = se;
            m_response = new GenericRsp(500, cmdID);
        }

        public LogDownload2Cmd(UInt32 start, UInt32 end, int dly)
        {
            first = start;
            last = end;
            delay = (byte)dly;
            supressEvent = false;
            m_response = new GenericRsp(500, cmdID);
        }

        public override byte[] Data()
        {
            // The frame is 14 bytes: start at 2 to 5, end at 6 to 9, flag byte at 10, delay at 11,
            // CRC at 12 and 13.
            byte[] buf = new byte[14];

            buf[0] = 0x17;
            buf[1] = cmdID;

            DataConv.Long2Byte(first, ref buf, 2);
            DataConv.Long2Byte(last, ref buf, 6);
            // Only the top bit of byte 10 carries the suppress flag; its other bits stay zero.
            buf[10] = supressEvent ? (byte)0x80 : (byte)0x00;
            buf[11] = delay;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Log Download 2 [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0x40;
    }

    public class GetCalCmd : ComCommand
    {
        private byte iId;

        public GetCalCmd(byte id)
        {
            this.iId = id;
            m_response = new GetCalRsp();
        }

        public override byte[] Data()
        {
            byte[] buf = new byte[9];

            buf[0] = 0x17;
            buf[1] = cmdID;
            // The id goes at offset 6, and offsets 2 to 5 stay zero because a new byte array is
            // zero-filled; those zeros still count in the CRC.
            buf[6] = iId;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get GP Cal [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0x97;
    }



    public class SetDatalogParamCmd : ComCommand
    {
        private byte datalogival;
        private bool clrdatalog;

        public SetDatalogParamCmd(int interval)
        {
            m_response = new GenericRsp(200, cmdID);
            // The interval is converted by DataConv.IntervalH2D and then cast to one byte, so a
            // result above 255 keeps only its low 8 bits.
            datalogival = (byte)DataConv.IntervalH2D(interval);
            this.clrdatalog = false;
        }
        public SetDatalogParamCmd(int interval, bool cleardatalog)
        {
            m_response = new GenericRsp(200, cmdID);
            datalogival = (byte)DataConv.IntervalH2D(interval);
            this.clrdatalog = cleardatalog;
        }
        public override byte[] Data()
        {
            // Six bytes: interval at 2, clear flag at 3 (1 or 0), CRC at 4 and 5.
            byte[] buf = new byte[6];
            buf[0] = 0x17;
            buf[1] = cmdID;
            buf[2] = datalogival;
            buf[3] = clrdatalog ? (byte)0x01 : (byte)0x00;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Set Datalog Parameters [0x" + cmdID.ToString("X2") + "]";
            }
        }
        private static readonly byte cmdID = 0x29;


    }


    public class GetClockCmd : ComCommand
    {
        public GetClockCmd()
        {
            m_response = new GetClockRsp();
        }

        public override byte[] Data()
        {
            // No payload: the CRC covers just the header and id bytes.
            byte[] buf = new byte[4];

            buf[0] = 0x17;
            buf[1] = cmdID;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get Real Time Clock [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0xA8;
    }

    public class GetAtmoshpereCmd : ComCommand
    {
        public GetAtmoshpereCmd()
        {
            m_response = new GetAtmosphereRsp();
        }

        public override byte[] Data()
        {
            byte[] buf = new byte[4];

            buf[0] = 0x17;
            buf[1] = cmdID;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get Atmosphere [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0x22;
    }

    public class SetFMICmd : ComCommand
    {
        public enum FMICommand
        {
            /// <summary>
            /// Each value is sent as its number in byte 2, from DoNothing as 0 up to ClearMask as
            /// 4.
            /// </summary>
            DoNothing = 0,
            ClearAll,
            ClearSpecific,
            SetMask,
            ClearMask
        }

        private FMICommand Cmd;
        private Byte Args;

        public SetFMICmd(FMICommand cmd, Byte args)
        {
            m_response = new GenericRsp(500, cmdID);
            this.Cmd = cmd;
            Args = args;
        }
        public override byte[] Data()
        {
            // 13 bytes with only offsets 2 and 3 filled; bytes 4 to 10 stay zero and are still
            // part of the CRC.
            byte[] buf = new byte[13];
            Array.Clear(buf, 0, buf.Length);
            buf[0] = 0x17;
            buf[1] = cmdID;
            buf[2] = (byte)Cmd;
            buf[3] = Args;
            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Set FMI [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0xEE;
    }

    public class GetUPSCmd : ComCommand
    {
        public GetUPSCmd()
        {
            m_response = new GetUPSRsp();
        }

        public override byte[] Data()
        {
            byte[] buf = new byte[4];

            buf[0] = 0x17;
            buf[1] = cmdID;

            UInt16 crc = DataConv.calcCRC(ref buf, 0, buf.Length - 2);
            DataConv.Short2Byte(crc, ref buf, buf.Length - 2);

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
                return "Get UPS Command [0x" + cmdID.ToString("X2") + "]";
            }
        }

        private static readonly byte cmdID = 0xF3;
    }

}
