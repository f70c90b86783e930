/*
 * Static helpers that drive firmware image operations on a unit over a Connection: erase, verify
 * and program an image, and write it chunk by chunk. WriteImageChunk maps a chunk index to a byte
 * range, computes that range's CRC, and, on protocol 1060 or later, asks the unit for its own
 * section CRC to skip chunks that already match and to confirm chunks after writing. The index it
 * returns is the next chunk to write, so it can be passed back in until it yields 0xFFFF or -1.
 */
using System;
using System.Collections.Generic;
using BelmeLor.Coms.Command;
using System.Threading;

namespace BelmeLor
{
    public class FirmwareComm
    {
        /// <summary>
        /// Bytes carried by one write frame; a chunk is chunkParts of these.
        /// </summary>
        public const int PART_SIZE = 132;

        public static bool EraseImage(Connection c, int imgSelect)
        {
            CommandBinImageCmd cmd = new CommandBinImageCmd(imgSelect, CommandBinImageCmd.BinImageCommand.BINIMAGE_ERASE);

            // Any reply that is not a GenericRsp, including none, counts as failure.
            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;

            return (rsp != null && rsp.Success);
        }

        public static bool VerifyImage(Connection c, int imgSelect, out bool ok)
        {
            ok = false;
            CommandBinImageCmd cmd = new CommandBinImageCmd(imgSelect, CommandBinImageCmd.BinImageCommand.BINIMAGE_VERIFY);

            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;
            // The return value only says a reply arrived; ok carries the unit's own verdict.
            if (rsp != null)
            {
                ok = rsp.Success;
                return true;
            }
            return false;
        }

        public static bool ProgramImage(Connection c, int imgSelect, out bool ok)
        {
            ok = false;
            CommandBinImageCmd cmd = new CommandBinImageCmd(imgSelect, CommandBinImageCmd.BinImageCommand.BINIMAGE_PROGRAM);

            GenericRsp rsp = c.sendBlocking(cmd) as GenericRsp;

            // As in VerifyImage, true means a reply came back and ok holds its Success flag.
            if (rsp != null)
            {
                ok = rsp.Success;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the next chunk index, 0xFFFF after the final chunk, or -1 on failure or when
        /// there is nothing left to write.
        /// </summary>
        public static int WriteImageChunk(Connection c, ushort protocol, int imgSelect, ref byte[] image, int offset, int chunk, int ippDelay, int chunkParts, bool forcerase, bool lps)
        {

            // Example: chunkParts 4 gives 528-byte chunks, so chunk 3 covers bytes 1584 up to
            // 2112.
            int byteStart = chunk * (PART_SIZE*chunkParts);
            int byteEnd = byteStart + PART_SIZE*chunkParts;

            if ((byteStart < 0) || (byteStart > 0xFFFF))
            {
                // End of image
                return -1;
            }

            // The range is clamped at 0xFFFF. Example: chunkParts 4, chunk 124 gives byteStart
            // 65472; (65535 - 65472) / 132 is 0, the sum is still below 0xFFFF so chunkParts
            // becomes 1, and chunk is set to 0xFFFF to mark the final chunk.
            if (byteEnd > 0xFFFF)
            {
                chunkParts = (0xFFFF - byteStart) / PART_SIZE;

                if ((byteStart + PART_SIZE * chunkParts) < 0xFFFF)
                {
                    chunkParts++;
                }


                byteEnd = byteStart + PART_SIZE * chunkParts;
                chunk = 0xFFFF;
            }
            else
            {
                chunk++;
            }

            // The CRC covers the whole chunk and is computed before any write, so it can be
            // compared with the unit's own section CRC. The last chunk of the last image can run
            // past the end of the file; those bytes count as 0, as WriteBinImageCmd sends them.
            ushort crc = DataConv.calcCRC(ref image, offset + byteStart, chunkParts*PART_SIZE, DataConv.rInitialCRC, true);

            // A chunk whose CRC already matches the unit's is not rewritten, but a failed CRC
            // query still ends with -1.
            if (!forcerase && (protocol >= 1060))
            {
                // GET SECTION CHECKSUM
                GetSectionCRCCmd sCmd = new GetSectionCRCCmd(imgSelect, (ushort)byteStart, (ushort)chunkParts);
                sCmd.DisconnectOnError = false;
                GetSectionCRCRsp sCmdResp = c.sendBlocking(sCmd) as GetSectionCRCRsp;

                if ((sCmdResp == null) || (!sCmdResp.Success))
                {
                    return -1;
                }
                else if (crc == sCmdResp.CRC)
                {
                    return chunk;
                }

            }

            // Bulk mode packs every frame of the chunk into one request that also asks for the
            // section CRC, so the CRC compare is the only check of the write.
            if (lps && (protocol >= 1060))
            {
                // LPS support, send them all at once then get the CRC for all of them

                List<byte> writeFrames = new List<byte>();
                for (int part = 0; part < chunkParts; part++)
                {
                    int subsetByteStart = byteStart + (part) * PART_SIZE;

                    WriteBinImageCmd wCmd = new WriteBinImageCmd(imgSelect, (ushort)subsetByteStart, ref image, offset+subsetByteStart, protocol < 1060);
   
                    writeFrames.AddRange(wCmd.Data());

                }
                GetSectionCRCBulkCmd sCmd = new GetSectionCRCBulkCmd(imgSelect, (ushort)byteStart, (ushort)chunkParts, writeFrames.ToArray());
                sCmd.DisconnectOnError = false;
                GetSectionCRCRsp sCmdResp = c.sendBlocking(sCmd) as GetSectionCRCRsp;
                if ((sCmdResp == null) || (!sCmdResp.Success))
                {
                    return -1;
                }
                else if (crc == sCmdResp.CRC)
                {
                    return chunk;
                }
                return -1;

            }
            else
            {
                // normal programming
                for (int part = 0; part < chunkParts; part++)
                {
                    int subsetByteStart = byteStart + (part) * PART_SIZE;

                    // Wait a certain amount of time
                    DateTime holdTime = DateTime.Now;
                    // ippDelay is in milliseconds; one millisecond is 10000 ticks of 100 ns.
                    long holdtimeTicks = holdTime.Ticks + ippDelay * 10000;

                    WriteBinImageCmd wCmd = new WriteBinImageCmd(imgSelect, (ushort)subsetByteStart, ref image, offset + subsetByteStart, protocol < 1060);

                    // Older protocols need an acknowledged reply per frame; newer ones send
                    // without waiting and rely on the section CRC check below.
                    if (protocol < 1060)
                    {
                        GenericRsp rsp = c.sendBlocking(wCmd) as GenericRsp;

                        if ((rsp == null) || (!rsp.Success))
                        {
                            return -1;
                        }

                    }
                    else
                    {
                        c.send(wCmd);
                    }
                    
                    // On USB and serial the wait is measured from before the frame was built and
                    // sent, so send time counts toward ippDelay; other link types sleep the full
                    // ippDelay after sending.
                    if ((c.Type == Connection.ComType.USB) || (c.Type == Connection.ComType.SERIAL))
                        while (DateTime.Now.Ticks < holdtimeTicks)
                        {
                            Thread.Sleep(1);
                        }
                    else
                        Thread.Sleep(ippDelay);
                } 
                
                if (protocol >= 1060)
                {
                    if ((c.Type != Connection.ComType.USB) && (c.Type != Connection.ComType.SERIAL))
                    {
                        // Links other than USB and serial get an extra 100 ms before the section
                        // CRC is queried.
                        Thread.Sleep(100);
                    }
                    // GET SECTION CHECKSUM
                    GetSectionCRCCmd sCmd = new GetSectionCRCCmd(imgSelect, (ushort)byteStart, (ushort)chunkParts);
                    sCmd.DisconnectOnError = false;
                    GetSectionCRCRsp sCmdResp = c.sendBlocking(sCmd) as GetSectionCRCRsp;
                    if ((sCmdResp == null) || (!sCmdResp.Success))
                    {
                        return -1;
                    }
                    else if (crc == sCmdResp.CRC)
                    {
                        return chunk;
                    }
                    // A CRC mismatch after writing is reported as failure rather than retried
                    // here.
                    return -1;
                }
                else
                {
                    // Without a section CRC query, success of each frame's reply is the only
                    // check.
                    return chunk;
                }
            }
        }
    }
}
