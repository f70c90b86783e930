/*
 * Builds outgoing request frames for several device commands. Each frame starts with the byte 23
 * and the command ID, then carries any parameters. It ends with a two-byte CRC, computed with seed
 * 0xffff over all the preceding bytes and written into the last two positions. Each constructor
 * stores in m_response the response object that will parse the reply, or null when none is
 * expected. The static Command property exposes the ID so the matching response class can check
 * the echoed byte. Name builds a label that ends in that ID in hex.
 */
using System;
using BelmeLor.Coms;

namespace BelmeLor
{
    namespace Coms
    {
        namespace Command
        {
            #region WriteBinImage
            /// <summary>
            /// Sends one BIN_CHUNKSIZE slice of an image, starting at dataOffset and tagged with an
            /// image selector and a 16-bit address.
            /// </summary>
            public class WriteBinImageCmd : ComCommand
            {
                /// <summary>
                /// Payload bytes per frame. The frame adds 7 more (two header bytes, the selector,
                /// two address bytes and two CRC bytes), giving 139 in total.
                /// </summary>
                public const int BIN_CHUNKSIZE = 132;
                private int imageSelect;
                private ushort dataAddress;
                /// <summary>
                /// Holds the caller's array itself, not a copy, so any changes made to it before
                /// Data runs end up in the frame.
                /// </summary>
                private byte[] dataBytes;
                private int dataOffset;
                private static readonly byte cmdID = 0xA0;

                /// <summary>
                /// When ack is false no response object is created and no reply is expected.
                /// Otherwise a GenericRsp with timeout 200 is matched against this command ID.
                /// </summary>
                public WriteBinImageCmd(int imgsel, ushort address, ref byte[] data, int offset, bool ack)
                    : base()
                {
                    imageSelect = imgsel;
                    dataAddress = address;
                    dataBytes = data;
                    dataOffset = offset;
                    if (ack)
                        m_response = new GenericRsp(200, cmdID);
                    else
                        m_response = null;
                }

                public override byte[] Data()
                {
                    // Layout: 0 is 23, 1 is the ID, 2 is the selector (only the low byte of
                    // imgsel), 3–4 the address, 5–136 the data, 137–138 the CRC.
                    byte[] d = new byte[BIN_CHUNKSIZE + 7];
                    d[0] = 23;
                    d[1] = cmdID;
                    d[2] = (byte)imageSelect;
                    DataConv.Short2Byte(dataAddress, ref d, 3);
                    // A short final chunk copies only the remaining bytes and leaves the rest
                    // zero; e.g. a 300-byte image at offset 264 copies 36 bytes and pads 96. A
                    // part that starts past the end of the data is all zeros.
                    if (dataOffset < dataBytes.Length)
                        Array.Copy(dataBytes, dataOffset, d, 5,
                            Math.Min(BIN_CHUNKSIZE, dataBytes.Length - dataOffset));

                    // The CRC covers bytes 0–136, including any zero padding.
                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    // Gives, for example, "Write Bin Image [0xA0]".
                    get { return "Write Bin Image" + " [0x" + cmdID.ToString("X2") + "]"; }
                }



            }

            #endregion WriteBinImage



            #region GetWPGlobalDefaults
            /// <summary>
            /// Parameterless request whose reply is parsed by GetWPGlobalDefaultsRsp.
            /// </summary>
            public class GetWPGlobalDefaultsCmd : ComCommand
            {
                private static readonly byte cmdID = 0x56;

                public GetWPGlobalDefaultsCmd()
                    : base()
                {
                    m_response = new GetWPGlobalDefaultsRsp();
                }

                public override byte[] Data()
                {
                    // Four-byte frame: lead byte, ID, and two CRC placeholders that are
                    // overwritten below.
                    byte[] d = {
                            23,
                            cmdID,
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get Wheel Position Global Defaults" + " [0x" + cmdID.ToString("X2") + "]"; }
                }
            }


            #endregion GetWPGlobalDefaults


            #region GetDisplayParam
            /// <summary>
            /// Same parameterless four-byte frame. GetDisplayParamRsp checks for this ID at byte 1.
            /// </summary>
            public class GetDisplayParamCmd : ComCommand
            {
                private static readonly byte cmdID = 0x63;

                public GetDisplayParamCmd()
                    : base()
                {
                    m_response = new GetDisplayParamRsp();
                }

                public override byte[] Data()
                {
                    byte[] d = {
                            23,
                            cmdID,
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get Display Param" + " [0x" + cmdID.ToString("X2") + "]"; }
                }
            }


            #endregion GetDisplayParam

            #region GetVehicleParam
            /// <summary>
            /// Unlike the other parameterless requests, this frame carries two zero filler bytes,
            /// making it six bytes long with the CRC at 4–5.
            /// </summary>
            public class GetVehicleParamCmd : ComCommand
            {
                private static readonly byte cmdID = 0x49;

                public GetVehicleParamCmd()
                    : base()
                {
                    m_response = new GetVehicleParamRsp();
                }

                public override byte[] Data()
                {
                    byte[] d = {
                            23,
                            cmdID,
                            0, 0,       // filler
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get Vehicle Param" + " [0x" + cmdID.ToString("X2") + "]"; }
                }
            }


            #endregion GetVehicleParam


            #region SetClock
            /// <summary>
            /// Sets the device clock. The reply is a GenericRsp with timeout 500.
            /// </summary>
            public class SetClockCmd : ComCommand
            {
                private static readonly byte cmdID = 0xa9;
                private const int rtout = 500;
                DateTime iTime;
                /// <summary>
                /// Only the low byte of this value is sent; for example, -5 goes out as 0xFB.
                /// </summary>
                int iTZ;

                public SetClockCmd(DateTime time, int timeZone)
                    : base()
                {
                    m_response = new GenericRsp(rtout, cmdID);
                    iTime = time;
                    iTZ = timeZone;
                }

                public override byte[] Data()
                {
                    // Nine bytes: lead byte, ID, 4-byte time at 2–5, time zone at 6, CRC at 7–8.
                    byte[] d = {
                            23,
                            cmdID,
                      0,0,0,0,
                      (byte)iTZ,
                            // CRC
                            0, 0 
                    };

                    // DateToBinary gives a 32-bit value, which is written at offset 2 before the
                    // CRC is computed so that the CRC covers it.
                    uint secs = DataConv.DateToBinary(iTime);
                    DataConv.Long2Byte(secs, ref d, 2);

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);
                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Set Clock" + " [0x" + cmdID.ToString("X2") + "]"; }
                }


            }


            #endregion SetClock

            #region GetUserMode
            /// <summary>
            /// Parameterless request whose reply is parsed by GetUserModeRsp.
            /// </summary>
            public class GetUserModeCmd : ComCommand
            {
                private static readonly byte cmdID = 0x20;

                public GetUserModeCmd()
                    : base()
                {
                    m_response = new GetUserModeRsp();
                }

                public override byte[] Data()
                {
                    byte[] d = {
                            23,
                            cmdID,
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get User Mode" + " [0x" + cmdID.ToString("X2") + "]"; }
                }
            }


            #endregion GetUserMode
            #region GetRelay
            /// <summary>
            /// Parameterless request whose reply is parsed by GetRelayRsp.
            /// </summary>
            public class GetRelayCmd : ComCommand
            {
                private static readonly byte cmdID = 0xAA;

                public GetRelayCmd()
                    : base()
                {
                    m_response = new GetRelayRsp();
                }

                public override byte[] Data()
                {
                    byte[] d = {
                            23,
                            cmdID,
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get Relay Parameters" + " [0x" + cmdID.ToString("X2") + "]"; }
                }
            }


            #endregion GetRelay


            #region GetFMI
            /// <summary>
            /// Parameterless request whose reply is parsed by GetFMIRsp.
            /// </summary>
            public class GetFMICmd : ComCommand
            {
                private static readonly byte cmdID = 0xed;

                public GetFMICmd()
                    : base()
                {
                    m_response = new GetFMIRsp();
                }

                public override byte[] Data()
                {
                    byte[] d = {
                            23,
                            cmdID,
                            // Checksum
                            0, 0 
                    };

                    ushort crc = DataConv.calcCRC(ref d, 0, d.Length - 2, 0xffff);

                    DataConv.Short2Byte(crc, ref d, d.Length - 2);
                    return d;
                }

                public static byte Command
                {
                    get { return cmdID; }
                }

                public override string Name
                {
                    get { return "Get FMI Command" + " [0x" + cmdID.ToString("X2") + "]"; }
                }


            }


            #endregion GetFMI
        }
    }


}
