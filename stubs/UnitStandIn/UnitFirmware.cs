// Part of the stand-in for the tyre-pressure monitoring unit: firmware programming (0xA0 write,
// 0xA3 section CRC, 0xA2 erase / verify / program) and the reset (0x05) that restarts the unit
// into the programmed image.
// Each image select has its own image area, blank (0xFF) until written. A write stores 132 bytes
// at its address and gets no reply (protocol 1060 and later); the client then compares the
// section CRC of what the unit holds with its own. On a reset the unit acknowledges, drops the
// link and is away for RestartSeconds; it comes back running the programmed image whose hardware
// range (image bytes 2..3 and 4..5) holds its own hardware, and reports that image's version
// (bytes 6..7). When the version it ran before is below the image's retain-settings version
// (bytes 29..30) its settings start again from their defaults.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using BelmeLor;

namespace UnitStandIn
{
    public partial class Unit
    {
        private const int PartSize = 132;
        private const int RestartSeconds = 5;

        // The 16-bit address space of a select plus the one part that may start at its end.
        private const int ImageArea = 0x10000 + PartSize;

        private readonly Dictionary<byte, byte[]> images = new Dictionary<byte, byte[]>();
        // Selects written since their last erase, and those programmed, for the next restart.
        private readonly List<byte> imagesWritten = new List<byte>();
        private readonly List<byte> imagesProgrammed = new List<byte>();
        private bool resetRequested;

        partial void RegisterFirmware()
        {
            // A write gets no reply, so a bad frame gets no NAK either.
            RequestLength[0xA0] = 139;
            Handlers[0xA0] = WriteBinImage;
            Register(0xA3, 16, 6, GetSectionCRC);
            Register(0xA2, 6, 4, CommandBinImage);
            Register(0x05, 4, 4, ResetTarget);
        }

        private byte[] Image(byte select)
        {
            byte[] image;
            if (!images.TryGetValue(select, out image))
            {
                image = new byte[ImageArea];
                for (int i = 0; i < image.Length; i++)
                    image[i] = 0xFF;
                images[select] = image;
            }
            return image;
        }

        // [2] select, [3..4] address, [5..136] data.
        private byte[] WriteBinImage(byte[] req)
        {
            lock (Sync)
            {
                Array.Copy(req, 5, Image(req[2]), GetU16(req, 3), PartSize);
                if (!imagesWritten.Contains(req[2]))
                    imagesWritten.Add(req[2]);
            }
            return null;
        }

        // [2] select, [6..7] address, [8..9] parts; the reply holds at [2..3] the CRC of that
        // section as the unit holds it. A section past the image area is refused.
        private byte[] GetSectionCRC(byte[] req)
        {
            int address = GetU16(req, 6);
            int length = GetU16(req, 8) * PartSize;
            if (address + length > ImageArea)
                return Reply(req[1], false, null, 6);
            byte[] f = new byte[6];
            lock (Sync)
            {
                byte[] image = Image(req[2]);
                PutU16(f, 2, DataConv.calcCRC(ref image, address, length, 0xFFFF));
            }
            return Seal(f, req[1], true);
        }

        // [2] select, [3] 0 erase, 1 verify, 2 program. Verify and program refuse a select that
        // holds nothing written since its erase or the last restart.
        private byte[] CommandBinImage(byte[] req)
        {
            byte select = req[2];
            lock (Sync)
            {
                switch (req[3])
                {
                    case 0:
                        images.Remove(select);
                        imagesWritten.Remove(select);
                        imagesProgrammed.Remove(select);
                        break;
                    case 1:
                        if (!imagesWritten.Contains(select))
                            return Reply(req[1], false, null, 4);
                        break;
                    case 2:
                        if (!imagesWritten.Contains(select))
                            return Reply(req[1], false, null, 4);
                        if (!imagesProgrammed.Contains(select))
                            imagesProgrammed.Add(select);
                        break;
                    default:
                        return Reply(req[1], false, null, 4);
                }
            }
            return Reply(req[1], true, null, 4);
        }

        // Acknowledges, then drops the link; Restart runs once the reader has seen it go.
        private byte[] ResetTarget(byte[] req)
        {
            lock (Sync)
            {
                resetRequested = true;
            }
            Send(Reply(req[1], true, null, 4));
            lock (writeLock)
            {
                if (Connected)
                    client.Shutdown(SocketShutdown.Both);
            }
            return null;
        }

        // Called by Serve after each client; does nothing unless that client asked for a reset.
        partial void Restart(TcpListener listener)
        {
            lock (Sync)
            {
                if (!resetRequested)
                    return;
            }
            Console.WriteLine("Restarting");
            listener.Stop();
            Thread.Sleep(RestartSeconds * 1000);
            lock (Sync)
            {
                bool keepSettings = true;
                foreach (byte select in imagesProgrammed)
                {
                    byte[] image = images[select];
                    if (HardwareVersion >= GetU16(image, 2) && HardwareVersion <= GetU16(image, 4))
                    {
                        keepSettings = firmwareVersion >= GetU16(image, 29);
                        firmwareVersion = GetU16(image, 6);
                    }
                }
                images.Clear();
                imagesWritten.Clear();
                imagesProgrammed.Clear();
                resetRequested = false;
                if (!keepSettings)
                    InitState(name, bluetoothName, bluetoothAddress, serial);
            }
            listener.Start();
            Console.WriteLine("Running firmware {0:X4}", firmwareVersion);
        }
    }
}
