/*
 * Decodes fixed-length reply frames from the device into typed response objects, one class per
 * command. Each constructor sets the inherited timeout and expected length. FromBytes accepts a
 * frame only when its length, first byte, echoed command ID and trailing CRC all match, and then
 * copies values out of fixed offsets into properties. The echoed ID is compared with the static
 * Command of the matching command class. FromBytes returns true for any frame it recognises, while
 * the inherited success flag separately records whether the device reported success, so callers
 * need to check both.
 */
using System;
using BelmeLor.Coms.Internal;
using BelmeLor.Coms.Command;

namespace BelmeLor.Coms
{
    namespace Command
    {


        #region GetBTEndpointState
        /// <summary>
        /// Reply to an endpoint state query. It is marked by PROXY_RESPONSE rather than ACK/NAK,
        /// and its own result code is in byte 2.
        /// </summary>
        public class GetBTEndpointStateRsp : ComResponse
        {
            /// <summary>
            /// Result code from byte 2. The endpoint properties are filled only when it equals
            /// SUCCESS.
            /// </summary>
            public MessageDefs.TSProxy.RESULT ResponseStatus { private set; get; }
            /// <summary>
            /// Layout of the 58-byte frame: header at 0–2, fields at 3–55, CRC at 56–57.
            /// </summary>
            const byte rlen = 58;
            const int tout = 2000;

            public GetBTEndpointStateRsp()
                : base()
            {
                timeout = tout;
                rlength = rlen;
            }

            public override bool FromBytes(ref byte[] data, int len, ComLink link)
            {
                // The length test comes first, so a wrong-sized frame is rejected before its
                // content bytes are read. The CRC check passes len - 2 together with the short
                // stored at len - 2, so for 58 bytes the value at 56 is checked against bytes
                // 0–55.
                if ((len == rlen && data[0] == MessageDefs.TSProxy.PROXY_RESPONSE &&
                    // check address and CRC
                    data[1] == GetBTEndpointStateCmd.Command &&
                        DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff)))
                {
                    // Success is set for every valid proxy reply, even when ResponseStatus is a
                    // failure code. In that case the endpoint properties keep whatever values they
                    // already had.
                    success = true;
                    ResponseStatus = (MessageDefs.TSProxy.RESULT)data[2];
                    if (ResponseStatus == MessageDefs.TSProxy.RESULT.SUCCESS)
                    {
                        SessionState = data[3];
                        SessionReason = data[4];
                        SessionOwner = DataConv.Byte2Short(ref data, 5);
                        // The address is 17 characters starting at offset 8 and ending at byte 24.
                        // Bytes 7 and 25 are not read.
                        Address = DataConv.ArrayToString(ref data, 8, 17);
                        // Connection time is a 4-byte value at 26 converted by Y2KOToDate. The
                        // 8-byte counters follow at 30 and 38, then the 4-byte counters at 46 and
                        // 50, then the 2-byte handle at 54, just before the CRC.
                        ConnectionTime = DataConv.Y2KOToDate(DataConv.Byte2Long(ref data, 26));
                        BytesSent = DataConv.Byte2LongLong(ref data, 30);
                        BytesReceived = DataConv.Byte2LongLong(ref data, 38);
                        Timeouts = DataConv.Byte2Long(ref data, 46);
                        Flushes = DataConv.Byte2Long(ref data, 50);
                        Handle = DataConv.Byte2Short(ref data, 54);
                    }
                    return true;
                }
                return false;
            }

            public byte SessionState { private set; get; }
            public byte SessionReason { private set; get; }
            public UInt16 SessionOwner { private set; get; }
            public string Address { private set; get; }
            public DateTime ConnectionTime { private set; get; }
            public UInt64 BytesSent { private set; get; }
            public UInt64 BytesReceived { private set; get; }
            public UInt32 Timeouts { private set; get; }
            public UInt32 Flushes { private set; get; }
            public UInt16 Handle { private set; get; }

            public override string ToString()
            {
                if (success)
                    return "";
                return "";

            }
        }
        #endregion GetBTEndpointState


        #region GetEventLogParam
        /// <summary>
        /// Reply giving an event count, a maximum and a timestamp.
        /// </summary>
        public class GetEventLogParamRsp : ComResponse
        {
            private uint eventCount = 0;
            private uint maxEvents = 0;
            private DateTime eventTimestamp;
            /// <summary>
            /// Layout of the 20-byte frame: ACK/NAK, command, count at 2–5, maximum at 6–7,
            /// timestamp at 8–11, CRC at 18–19. Bytes 12–17 are not read.
            /// </summary>
            const byte rlen = 20;
            const int tout = 200;
            public GetEventLogParamRsp()
                : base()
            {
                timeout = tout;
                rlength = rlen;
            }

            public override bool FromBytes(ref byte[] data, int len, ComLink link)
            {
                if ((len == rlen && (data[0] == MessageDefs.id_TARGET_ACK || data[0] == MessageDefs.id_TARGET_NAK) &&
                    // check address and CRC
                    data[1] == GetEventLogParamCmd.Command &&
                        DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff)))
                {

                    if (data[0] == MessageDefs.id_TARGET_ACK)
                    {
                        // Raw timestamp value, read as four bytes at offset 8.
                        UInt32 val = DataConv.Byte2Long(ref data, 8);
                        try
                        {
                            eventTimestamp = DataConv.BinaryToDate(val);
                        }
                        catch (Exception)
                        {
                            // If BinaryToDate throws, the raw value is instead treated as
                            // milliseconds after noon on 1 January 2000. For example, a raw value
                            // of 1500 gives 12:00:01.500.
                            eventTimestamp = new DateTime(2000, 1, 1, 12, 0, 0) + new TimeSpan(0, 0, 0, 0, Math.Abs((int)val));
                        }
                        eventCount = DataConv.Byte2Long(ref data, 2);
                        // Only two bytes are read, so the maximum never exceeds 65535 even though
                        // it is stored as uint.
                        maxEvents = DataConv.Byte2Short(ref data, 6);

                        success = true;
                    }
                    else
                    {
                        // A NAK still returns true because the frame was recognised. The
                        // properties keep their previous values.
                        success = false;
                    }
                    return true;
                }
                return false;

            }
            public override string ToString()
            {
                if (success)
                    return "";
                return "";

            }
            public uint MaxEvents { get { return maxEvents; } }
            public uint EventCount { get { return eventCount; } }
            public DateTime EventTimestamp { get { return eventTimestamp; } }
        }

        #endregion GetEventLogParam

        #region GetDisplayParam

        /// <summary>
        /// Reply with a presence byte, three version words and a 32-bit serial number.
        /// </summary>
        public class GetDisplayParamRsp : ComResponse
        {
            private byte present = 0;
            private TMSVersion firmware = null;
            private TMSVersion boot = null;
            private TMSVersion hardware = null;
            private UInt32 serial = 0;
            /// <summary>
            /// Layout of the 15-byte frame: present at 2, firmware at 3–4, boot at 5–6, hardware at
            /// 7–8, serial at 9–12, CRC at 13–14.
            /// </summary>
            const byte rlen = 15;
            const int tout = 500;

            public GetDisplayParamRsp()
                : base()
            {
                timeout = tout;
                rlength = rlen;
            }

            public override bool FromBytes(ref byte[] data, int len, ComLink link)
            {
                if ((len == rlen && (data[0] == MessageDefs.id_TARGET_ACK || data[0] == MessageDefs.id_TARGET_NAK) &&
                    // check address and CRC
                    data[1] == GetDisplayParamCmd.Command &&
                        DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff)))
                {
                    if (data[0] == MessageDefs.id_TARGET_ACK)
                    {
                        this.present = data[2];
                        this.firmware = new TMSVersion(DataConv.Byte2Short(ref data, 3));
                        this.boot = new TMSVersion(DataConv.Byte2Short(ref data, 5));
                        this.hardware = new TMSVersion(DataConv.Byte2Short(ref data, 7));
                        this.serial = DataConv.Byte2Long(ref data, 9);
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    return true;
                }
                return false;

            }

            public byte Present { get { return present; } }
            public TMSVersion Firmware { get { return firmware; } }
            public TMSVersion Boot { get { return boot; } }
            public TMSVersion Hardware { get { return hardware; } }
            public UInt32 Serial { get { return serial; } }

            public override string ToString()
            {
                // The version fields stay null until an ACK is parsed, so they are formatted only
                // when success is set. The serial prints as eight hex digits; for example, 0x1A2B
                // gives 00001A2B.
                if (success)
                    return "Firmware : " + firmware.ToString() +
                           "\r\nHardware : " + hardware.ToString() +
                           "\r\nBoot : " + boot.ToString() +
                           "\r\nSerial : " + serial.ToString("X8");
                return "";
            }
        }

        #endregion

        #region GetVehicleParam

        /// <summary>
        /// Reply describing three vehicle entries plus a 48-byte template block.
        /// </summary>
        public class GetVehicleParamRsp : ComResponse
        {
            private byte maxWheelPos = 0;
            private byte vehicle1Size = 0, vehicle2Size = 0, vehicle3Size = 0;
            private byte vehicle1Format = 0, vehicle2Format = 0, vehicle3Format = 0;
            private string vehicle1Name;
            private string vehicle2Name;
            private string vehicle3Name;
            /// <summary>
            /// Fixed 0x30 (48) byte buffer that each ACK overwrites in place. VehicleTemplate
            /// returns this same array, so a caller holding it will see the contents of later
            /// parses.
            /// </summary>
            byte[] vehicleTemplate = new byte[0x30];
            /// <summary>
            /// Layout of the 100-byte frame: maximum wheel position at 2, sizes at 4–6, formats at
            /// 7–9, three 10-character names at 10, 20 and 30, template at 40–87, CRC at 98–99.
            /// Bytes 3 and 88–97 are not read.
            /// </summary>
            const byte rlen = 100;
            const int tout = 500;

            public GetVehicleParamRsp()
                : base()
            {
                timeout = tout;
                rlength = rlen;
            }

            public override bool FromBytes(ref byte[] data, int len, ComLink link)
            {
                // Compares against the inherited rlength, which the constructor set to rlen.
                if ((len == rlength && (data[0] == MessageDefs.id_TARGET_ACK || data[0] == MessageDefs.id_TARGET_NAK) &&
                    // check address and CRC
                    data[1] == GetVehicleParamCmd.Command &&
                        DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff)))

                {

                    if (data[0] == MessageDefs.id_TARGET_ACK)
                    {
                        this.maxWheelPos = data[2];
                        this.vehicle1Size = data[4];
                        this.vehicle2Size = data[5];
                        this.vehicle3Size = data[6];
                        this.vehicle1Format = data[7];
                        this.vehicle2Format = data[8];
                        this.vehicle3Format = data[9];
                        this.vehicle1Name = DataConv.ArrayToString(ref data, 10, 10);
                        this.vehicle2Name = DataConv.ArrayToString(ref data, 20, 10);
                        this.vehicle3Name = DataConv.ArrayToString(ref data, 30, 10);
                        Array.Copy(data, 40, vehicleTemplate, 0, 48);
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    return true;
                }
                return false;

            }

            public override string ToString()
            {
                return "";
            }

            public byte MaxWheelPos { get { return maxWheelPos; } }
            public byte Vehicle1Size { get { return vehicle1Size; } }
            public byte Vehicle2Size { get { return vehicle2Size; } }
            public byte Vehicle3Size { get { return vehicle3Size; } }
            public byte Vehicle1Format { get { return vehicle1Format; } }
            public byte Vehicle2Format { get { return vehicle2Format; } }
            public byte Vehicle3Format { get { return vehicle3Format; } }
            public string Vehicle1Name { get { return vehicle1Name; } }
            public string Vehicle2Name { get { return vehicle2Name; } }
            public string Vehicle3Name { get { return vehicle3Name; } }
            public byte[] VehicleTemplate { get { return vehicleTemplate; } }
        }

        #endregion

        #region GetProtocol

        /// <summary>
        /// Reply carrying a 16-bit protocol number.
        /// </summary>
        public class GetProtocolRsp : ComResponse
        {
            private UInt16 protocol = 0;
            /// <summary>
            /// Layout of the 6-byte frame: ACK/NAK, command, protocol at 2–3, CRC at 4–5.
            /// </summary>
            const byte rlen = 6;
            const int tout = 1000;


            public GetProtocolRsp()
                : base()
            {
                timeout = tout;
                rlength = rlen;
            }

            public override bool FromBytes(ref byte[] data, int len, ComLink link)
            {
                if ((len == rlen && (data[0] == MessageDefs.id_TARGET_ACK || data[0] == MessageDefs.id_TARGET_NAK) &&
                    // check address and CRC
                    data[1] == GetProtocolCmd.Command &&
                        DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xffff)))
                {
                    if (data[0] == MessageDefs.id_TARGET_ACK)
                    {
                        success = true;
                        protocol = DataConv.Byte2Short(ref data, 2);
                    }
                    else
                    {
                        success = false;
                    }
                    return true;

                }
                return false;
            }

            public UInt16 Protocol { get { return protocol; } }

            public override string ToString()
            {

                // Produces text such as "Protocol Version : 3" after an ACK, and an empty string
                // otherwise.
                if (success)
                    return "Protocol Version : " + protocol.ToString();


                return "";
            }

        }

        #endregion

    }                   // namespace commands
}
