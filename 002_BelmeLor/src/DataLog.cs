/*
 * Downloads a unit's datalog into a flat byte buffer of 16-byte records, then validates,
 * normalises and queries that buffer. dev_logRange asks the unit which ring-buffer slots hold
 * data. dev_download streams those slots packet by packet into Cache, and on a bad packet it
 * aborts and restarts the transfer. log_parse, or log_convert8, which first fixes byte order,
 * replaces each record's checksum byte with a valid flag and rewrites its timestamp in place. The
 * date queries, Range, TrimCache and log_join then work on that parsed layout. Lock and Unlock
 * manage a lock object, and CreateCopy refuses to run while it is set.
 */
using System;
using System.Windows.Forms;
using BelmeLor.Coms;
using BelmeLor.Coms.Command;
using System.Threading;
using System.Xml.Serialization;

namespace BelmeLor
{
    /// <summary>
    /// Holds one datalog as raw records in Cache, with its metadata in LogInfo. Range and log_join
    /// keep LogInfo.logCount equal to Cache.Length / 16, but dev_download and TrimCache do not
    /// touch it.
    /// </summary>
    public class DataLog
    {
        public const int MAX_WHEEL_POSITION = 256;
        /// <summary>
        /// Every record is this many bytes. The top two bits of byte 9 select the timestamp format,
        /// and bytes 11–14 hold the timestamp. Byte 15 holds the checksum before log_parse and the
        /// valid flag (1 or 0) after it.
        /// </summary>
        public const int DATALOG_ITEM_SIZE = 16;
        /// <summary>
        /// Number of abort commands dev_download sends after a failed packet before it gives up and
        /// closes the connection.
        /// </summary>
        public const int MAX_ABORT_TRIES = 5;

        public DataLogFile.DataLogInfo LogInfo = new DataLogFile.DataLogInfo();
        /// <summary>
        /// Count of progress items already finished; dev_download advances it, and log_parse uses
        /// its value to name the item it finishes.
        /// </summary>
        private int ppcProgress = 0;
        /// <summary>
        /// Set by dev_download so that 100 / progressDivisor progress items are shown: 5 items for
        /// under 500 logs, up to 100 items for 10000 or more.
        /// </summary>
        private int progressDivisor = 1;

        public byte[] Cache = null;

        // LockParam
        // if Lock() is called, iLockParam = param
        // if Unlock() is called, iLockParam = null if it succeeds
        public object iLockParam = null;

        /// <summary>
        /// Copies the log into a new object with its own Cache array, and throws while the log is
        /// locked. Any other failure is caught and turns into a null result; for example, a null
        /// Cache makes Clone throw.
        /// </summary>
        public DataLog CreateCopy()
        {
            if (iLockParam != null)
                throw new Exception("Failed on Datalog.Copy().  Object is locked.  Object: " + iLockParam.ToString());

            try
            {
                DataLog pnewLog = new DataLog();
                pnewLog.LogInfo = this.LogInfo.CreateCopy();
                pnewLog.Cache = this.Cache.Clone() as byte[];
                pnewLog.iLockParam = null;
                return pnewLog;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// startLog and endLog are byte offsets into Cache, not record numbers: startLog 32 and
        /// endLog 96 copy 64 bytes and set logCount to 4. If endLog is less than startLog, the
        /// unsigned subtraction wraps, the array creation throws, and the method returns null.
        /// </summary>
        public DataLog CreateCopy(uint startLog, uint endLog)
        {
            if (iLockParam != null)
                throw new Exception("Failed on Datalog.Copy().  Object is locked.  Object: " + iLockParam.ToString());

            try
            {
                DataLog pnewLog = new DataLog();
                pnewLog.LogInfo = this.LogInfo.CreateCopy();
                pnewLog.Cache = new byte[endLog - startLog];
                Array.Copy(this.Cache, (int)startLog, pnewLog.Cache, 0, (int)(endLog - startLog));

                // LogInfo was copied whole, so only the count is adjusted; start and end times
                // still describe the full source log.
                pnewLog.LogInfo.logCount = (endLog - startLog) / DATALOG_ITEM_SIZE;
                pnewLog.iLockParam = null;
                return pnewLog;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the protocol, logs per packet, ring size and checksum setting from the unit
        /// properties, and never suppresses the event.
        /// </summary>
        public uint dev_download(Connection c, UnitProperties uprops, uint start, uint end, IProgressControl pc, String task, int ipd)
        {
            return dev_download(c, (uint)uprops.Protocol.Value, uprops.LogsPerPacket.Value, uprops.LogMax.Value, uprops.LogChecksum.Value, start, end, pc, task, ipd, false);
        }

        public uint dev_download(Connection c, uint protocol, int lpp, uint maxLogs, bool checksum, uint start, uint end, IProgressControl pc, String task, int ipd)
        {
            return dev_download(c, protocol, lpp, maxLogs, checksum, start, end, pc, task, ipd, false);
        }

        /// <summary>
        /// Fills Cache with the logs from slot start to slot end inclusive, wrapping at maxLogs,
        /// and returns how many records were kept. Each pass reads one packet of up to lpp records
        /// straight into Cache at the current record offset. A packet that fails or arrives out of
        /// sequence triggers an abort, then a fresh download command from the next unread slot. If
        /// the download command fails, the records so far go through TrimCache. If no abort is
        /// acknowledged, the connection is closed first.
        /// </summary>
        public uint dev_download(Connection c, uint protocol, int lpp, uint maxLogs, bool checksum, uint start, uint end, IProgressControl pc, String task, int ipd, bool supressevent)
        {
            uint currentnum = 0;
            // Number of slots in the inclusive range: start 250, end 5 and maxLogs 256 give 12.
            uint lognum = LogRange.range(start, end, maxLogs);
            bool newcmd = true;
            uint packet = 0;
            uint packetcount = 0;
            bool abort = false;

            // Sized for the whole range up front; a partial download is shrunk later by TrimCache.
            Cache = new byte[lognum * DATALOG_ITEM_SIZE];

            // For example, 300 logs use divisor 20, so 5 progress items are inserted; 12000 logs
            // use divisor 1 and 100 items.
            progressDivisor = lognum < 500 ? 20 : lognum < 2000 ? 10 : lognum < 5000 ? 5 : lognum < 10000 ? 2 : 1;
            if (pc != null)
                for (int i = 0; i < 100 / progressDivisor; i++)
                    pc.InsertItem(i.ToString());
            ppcProgress = 0;

            while ((!abort) && (currentnum < lognum))
            {
                // Cancellation is sampled once per pass. A cancel seen here still sends this
                // pass's packet request, and the packet is then discarded through the abort branch
                // below.
                abort = pc == null ? false : pc.Cancelled;
                if (newcmd)
                {
                    GenericRsp rsp;
                    ComCommand cmd = null;
                    // Protocols below 0x2000 take only a start slot; newer ones take the whole
                    // range, ipd and the event flag.
                    if (protocol < 0x2000)
                    {
                        cmd = new LogDownloadCmd((int)start);
                    }
                    else
                    {
                        cmd = new LogDownload2Cmd(start, end, ipd, supressevent);
                    }

                    cmd.DisconnectOnError = false;
                    rsp = c.sendBlocking(cmd) as GenericRsp;

                    if (rsp == null || rsp.Success == false)
                    {
                        // Nothing has been aborted yet for this command, so the partial buffer is
                        // trimmed and returned as is.
                        return TrimCache(currentnum);
                    }

                    // Packet numbering restarts with every download command, and each reply must
                    // carry the next expected number.
                    packet = 0;
                    newcmd = false;
                }

                // The last packet may be short: with lpp 20 and 45 logs, the counts are 20, 20 and
                // 5.
                uint count = (uint)Math.Min(lpp, lognum - currentnum);

                // The stub writes the received records directly into Cache, starting at byte
                // currentnum * 16.
                LogDownloadStub stub = new LogDownloadStub(lpp, ref Cache, (int)currentnum * DATALOG_ITEM_SIZE, checksum, (int)count);
                stub.DisconnectOnError = false;

                LogDownloadPacket packetLast = c.sendBlocking(stub) as LogDownloadPacket;

                // A packet counts only if the download is not cancelled, the reply succeeded and
                // the packet is in sequence. Anything else falls into the abort path even though
                // its bytes were already written. currentnum is not advanced, so the next packet
                // is written over them.
                if (!abort && (packetLast != null) && (packetLast.Success == true) && (packetLast.PacketCount == packet))
                {
                    // start tracks the next unread ring slot, wrapping at maxLogs, so a restarted
                    // download resumes there.
                    start = (start + count) % maxLogs;
                    currentnum += count;
                    packet++;
                    packetcount += count * DATALOG_ITEM_SIZE;

                    // Finishes progress items until their share matches the fraction downloaded:
                    // with 5 items and 100 logs, reaching 40 logs finishes items 1 and 2.
                    while (pc != null && ppcProgress < 100 / progressDivisor && ppcProgress < currentnum * (100 / progressDivisor) / lognum)
                    {
                        ppcProgress++;
                        pc.UpdateItem(ppcProgress.ToString(), 100);
                        pc.FinishItem(ppcProgress.ToString(), true, "");
                    }
                }
                else
                {
                    if (pc != null)
                        if (abort)
                            pc.FinishItem(task, false, "Cancelling");

                    // Sends up to MAX_ABORT_TRIES abort commands. Between failed tries it flushes
                    // both the connection and its link and waits 500 ms, and it stops early if the
                    // connection closes.
                    int abortTries = 0;
                    do
                    {
                        AbortLogDownloadCmd abt = new AbortLogDownloadCmd();
                        abt.DisconnectOnError = false;
                        GenericRsp abtrsp = c.sendBlocking(abt) as GenericRsp;

                        if (abtrsp != null && abtrsp.Success == true)
                        {
                            newcmd = true;
                            // Each restart after an abort goes out with ipd raised by 50; only
                            // LogDownload2Cmd receives this value.
                            ipd += 50;
                            break;
                        }

                        c.flush();
                        int n = c.Link.Flush();
                        c.Console.Message("Flushed " + n.ToString() + " bytes");

                        Thread.Sleep(500);

                        abortTries++;
                    }
                    while ((abortTries < MAX_ABORT_TRIES) && (c.State != Connection.ComState.CLOSED));

                    // No abort was acknowledged, so the connection is closed and the partial data
                    // is trimmed.
                    if (!newcmd)
                    {
                        c.close();
                        return TrimCache(currentnum);
                    }
                }
            }

            if (pc != null)
                pc.FinishItem(task, true, "Done");

            ppcProgress = 90;

            // A complete run returns the full count untouched; a cancelled run is trimmed.
            if (!abort)
                return currentnum;

            return TrimCache(currentnum);
        }

        /// <summary>
        /// Returns the date of the first record flagged valid, or DateTime.MinValue when Cache is
        /// null or holds no such record. It is meaningful only after log_parse has turned byte 15
        /// into the flag.
        /// </summary>
        public DateTime ActualStartDate()
        {
            DateTime dt = DateTime.MinValue;
            if (Cache != null)
            {
                for (int i = 0; i * DATALOG_ITEM_SIZE <= Cache.Length - DATALOG_ITEM_SIZE; i++)
                {
                    if (Cache[i * DATALOG_ITEM_SIZE + 15] == 1)
                    {
                        dt = GetDateFromCache((uint)i);
                        break;
                    }
                }
            }
            return dt;
        }

        public DateTime ActualEndDate()
        {
            int log = 0;
            return ActualEndDate(out log);
        }

        /// <summary>
        /// Scans backwards for the last valid record whose year lies between 2000 and next year,
        /// and sets log to its index plus one, which is the number of records up to and including
        /// it. With no such record, log is -1 and DateTime.MinValue is returned.
        /// </summary>
        public DateTime ActualEndDate(out int log)
        {
            if (Cache != null)
            {
                log = Cache.Length / DATALOG_ITEM_SIZE - 1;
                while (log >= 0)
                {
                    if (Cache[log * DATALOG_ITEM_SIZE + 15] == 1)
                    {
                        DateTime date = GetDateFromCache((uint)log);
                        if (date.Year >= 2000 && date.Year <= DateTime.Now.Year + 1)
                        {
                            log++;
                            return date;
                        }
                    }
                    log--;
                }
            }
            log = -1;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Cuts Cache down to the records from the first valid one stamped at or after start, up to
        /// but not including the next valid one stamped after end. Both scans accept only stamps
        /// that do not go back in time, so an out-of-order record cannot end a scan. Invalid and
        /// out-of-order records inside the range are kept. Cache must not be null.
        /// </summary>
        public void Range(DateTime start, DateTime end)
        {
            uint ytok1 = DataConv.DateToY2KO(start);
            uint ytok2 = DataConv.DateToY2KO(end);
            int pos = 0;
            int foundpos = 0;
            int founddiff = 0;

            uint y2ko = 0;

            while (pos <= Cache.Length - DATALOG_ITEM_SIZE)
            {
                uint currentY2K = DataConv.Byte2Long(ref Cache, pos + 11);
                if ((Cache[pos + 15] == 1) && currentY2K >= y2ko)
                {
                    y2ko = currentY2K;
                    if (currentY2K >= ytok1)
                        break;
                }

                founddiff++;
                foundpos++;
                pos += DATALOG_ITEM_SIZE;
            }

            // The second scan begins on the record where the first one stopped, so a start record
            // already past end leaves the range empty.
            while (pos <= Cache.Length - DATALOG_ITEM_SIZE)
            {
                uint currentY2K = DataConv.Byte2Long(ref Cache, pos + 11);
                if ((Cache[pos + 15] == 1) && currentY2K >= y2ko)
                {
                    y2ko = currentY2K;
                    if (currentY2K > ytok2)
                        break;
                }

                founddiff++;
                pos += DATALOG_ITEM_SIZE;
            }

            // With stamps 10, 20, 30, 40, start 15 and end 30, foundpos is 1 and founddiff is 3,
            // so records 20 and 30 remain. If nothing lies in the range, Cache becomes null and
            // logCount 0.
            if (founddiff > foundpos)
            {
                byte[] ret = new byte[(founddiff - foundpos) * DATALOG_ITEM_SIZE];
                Array.Copy(Cache, foundpos * DATALOG_ITEM_SIZE, ret, 0, ret.Length);
                Cache = ret;
                LogInfo.logCount = (uint)(Cache.Length / DATALOG_ITEM_SIZE);
            }
            else
            {
                Cache = null;
                LogInfo.logCount = 0;
            }
        }

        /// <summary>
        /// Drops the last stored record and every record just before it that carries the same raw
        /// timestamp bytes, then returns the kept count. With 5 records where the last two share a
        /// stamp, 3 are kept; with a unique last stamp, 4 are kept. A count of zero or a null Cache
        /// yields 0, and LogInfo.logCount is left unchanged.
        /// </summary>
        private uint TrimCache(uint logcount)
        {
            if (logcount == 0 || Cache == null) return 0;
            logcount--;
            uint y2ko = DataConv.Byte2Long(ref Cache, (int)logcount * DATALOG_ITEM_SIZE + 11);
            while (logcount > 0 && DataConv.Byte2Long(ref Cache, ((int)logcount - 1) * DATALOG_ITEM_SIZE + 11) == y2ko)
                logcount--;
            byte[] pnewCache = new byte[logcount * DataLog.DATALOG_ITEM_SIZE];
            Array.Copy(Cache, pnewCache, (int)logcount * DATALOG_ITEM_SIZE);
            Cache = pnewCache;
            return logcount;
        }

        public void ReleaseCache()
        {
            Cache = null;
        }

        public uint dev_datePtr(Connection c, UnitProperties uprops, DateTime stamp)
        {
            return dev_datePtr(c, (uint)uprops.Protocol.Value, stamp);
        }

        /// <summary>
        /// Asks the unit for the log slot matching the given time; 0xFFFFFFFF means the request
        /// failed. The constructor's second argument is set for protocol 0x202A and above.
        /// </summary>
        public uint dev_datePtr(Connection c, uint protocol, DateTime stamp)
        {
            GetDatalogTimeCmd cmd = new GetDatalogTimeCmd(stamp, protocol >= 0x202A);
            GetDatalogTimeRsp rsp = c.sendBlocking(cmd) as GetDatalogTimeRsp;

            if ((rsp != null) && (rsp.Success == true))
            {
                return rsp.Pointer;
            }

            return 0xFFFFFFFF;
        }

        private DateTime GetDateFromCache(UInt32 log)
        {
            return DataConv.Y2KOToDate(DataConv.Byte2Long(ref Cache, (int)log * DATALOG_ITEM_SIZE + 11));
        }

        /// <summary>
        /// Returns the byte offset, not the record index, of the first valid record stamped after
        /// stime, or -1 if there is none. Records older than the newest one seen so far are
        /// ignored.
        /// </summary>
        public int GetDateOffsetGreaterThan(DateTime stime)
        {
            uint tmptime = DataConv.DateToY2KO(stime);
            uint y2ko = 0;

            for (int pos = 0; pos <= Cache.Length - DATALOG_ITEM_SIZE; pos += DATALOG_ITEM_SIZE)
            {
                if (Cache[pos + 15] == 1)
                {
                    uint currentY2K = DataConv.Byte2Long(ref Cache, pos + 11);
                    if (currentY2K >= y2ko)
                    {
                        y2ko = currentY2K;
                        if (currentY2K > tmptime)
                            return pos;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Reverses the byte order of the 16-bit fields at offsets 0 and 9 and of the 32-bit
        /// timestamp at 11 in every record, then parses. It must run only once on freshly
        /// downloaded data, since a second call would swap the fields back.
        /// </summary>
        public bool log_convert8(IProgressControl pc, String task)
        {
            for (int i = 0; i <= Cache.Length - DATALOG_ITEM_SIZE; i += DATALOG_ITEM_SIZE)
            {
                DataConv.SwapShort(ref Cache, i);
                DataConv.SwapShort(ref Cache, i + 9);
                DataConv.SwapLong(ref Cache, i + 11);
            }
            return log_parse(pc, task);
        }

        /// <summary>
        /// Reports the earliest and latest valid stamps among records that do not go back in time
        /// and are no later than one hour past the current UTC time. Without any such record, the
        /// initial values uint.MaxValue and 0 are converted as they are.
        /// </summary>
        public void log_startend(ref DateTime start, ref DateTime end)
        {
            int pos = 0;
            uint startFinal = uint.MaxValue;
            uint endFinal = 0;
            uint y2ko_prev = 0;
            uint y2ko = 0;
            // Records stamped more than an hour into the future are skipped and do not raise the
            // running minimum for later records.
            uint Y2KNow = DataConv.DateToY2KO(DateTime.UtcNow + TimeSpan.FromHours(1.0));
            start = DateTime.MaxValue;
            end = DateTime.MinValue;

            for (; pos <= Cache.Length - DATALOG_ITEM_SIZE; pos += DATALOG_ITEM_SIZE)
            {
                if (Cache[pos + 15] == 1)
                {
                    y2ko = DataConv.Byte2Long(ref Cache, pos + 11);
                    if (y2ko >= y2ko_prev && y2ko <= Y2KNow)
                    {
                        y2ko_prev = y2ko;
                        startFinal = Math.Min(startFinal, y2ko);
                        endFinal = Math.Max(endFinal, y2ko);
                    }
                }
            }
            start = DataConv.Y2KOToDate(startFinal);
            end = DataConv.Y2KOToDate(endFinal);
        }

        /// <summary>
        /// Compares each record's byte 15 with calcCheckSum8 over its first 15 bytes, seeded with
        /// 0xA5, and overwrites byte 15 with 1 on a match and 0 otherwise. Valid records get their
        /// timestamp rewritten as a Y2KO value. Because byte 15 is overwritten, parsing the same
        /// buffer twice would test the checksum against the flag.
        /// </summary>
        public bool log_parse(IProgressControl pc, String task)
        {
            int pos = 0;
            uint lasty2ko = 0;
            uint newy2ko = 0;

            while (pos <= Cache.Length - DATALOG_ITEM_SIZE)
            {
                if (DataConv.calcCheckSum8(ref Cache, pos, 15, 0xA5) == Cache[pos + 15])
                {
                    Cache[pos + 15] = 1;
                    // The top two bits of byte 9 pick the source format: any nonzero value is read
                    // as binary, and zero as the layout that RTCD2H converts.
                    if ((Cache[pos + 9] & 0xc0) == 0x40)
                    {
                        uint y2ko = DataConv.Byte2Long(ref Cache, pos + 11);
                        // If conversion throws, that record keeps its raw stamp, and neither
                        // cached value changes.
                        try
                        {
                            // Conversion is cached on the raw value, so a run of records with the
                            // same raw stamp is converted only once.
                            if (y2ko != lasty2ko)
                                newy2ko = DataConv.DateToY2KO(DataConv.BinaryToDate(y2ko));
                            lasty2ko = y2ko;
                            DataConv.Long2Byte(newy2ko, ref Cache, pos + 11);
                        }
                        catch (Exception x)
                        {
                        }
                    }
                    else
                    {
                        uint rtcd = DataConv.Byte2Long(ref Cache, pos + 11);
                        try
                        {
                            bool isBinary = false;
                            if ((Cache[pos + 9] & 0xc0) != 0)
                                isBinary = true;
                            if (rtcd != lasty2ko)
                            {
                                if (isBinary)
                                    newy2ko = DataConv.DateToY2KO(DataConv.BinaryToDate(rtcd));
                                else
                                    newy2ko = DataConv.DateToY2KO(DataConv.RTCD2H(rtcd));
                            }
                            lasty2ko = rtcd;
                            DataConv.Long2Byte(newy2ko, ref Cache, pos + 11);
                        }
                        catch (Exception x)
                        {
                        }
                    }
                }
                else
                {
                    Cache[pos + 15] = 0;
                }
                pos += DATALOG_ITEM_SIZE;
            }
            // Finishes the progress item named by ppcProgress only if the control is still below
            // 100.
            if (pc != null)
                if (pc.Progress < 100)
                    pc.FinishItem(ppcProgress.ToString(), true, "Done");
            return true;
        }

        /// <summary>
        /// Merges newlog into this log, in front when append is false and behind when it is true,
        /// and returns whether it did. Stamps are compared through bytes 11–14, so both logs should
        /// already be parsed.
        /// </summary>
        public bool log_join(DataLog newlog, bool append)
        {
            if (!append)
            {
                // Prepending requires newlog to start and end strictly earlier than this log.
                if (newlog.LogInfo.endTime >= LogInfo.endTime) return false;
                if (newlog.LogInfo.startTime >= LogInfo.startTime) return false;

                // On overlap, newlog records are taken up to the first one stamped at or after
                // this log's start; if none qualifies, nothing is merged. Only startTime and
                // logCount change.
                if (newlog.LogInfo.endTime > LogInfo.startTime)// overlapping
                {
                    uint y2koStart = DataConv.DateToY2KO(LogInfo.startTime);
                    int pos = 0;
                    for (; pos < newlog.Cache.Length; pos += DataLog.DATALOG_ITEM_SIZE)
                    {
                        if (DataConv.Byte2Long(ref newlog.Cache, pos + 11) >= y2koStart)
                        {
                            try
                            {
                                byte[] tmpCache = new byte[Cache.Length + pos];

                                Array.Copy(newlog.Cache, 0, tmpCache, 0, pos);
                                Array.Copy(Cache, 0, tmpCache, pos, Cache.Length);

                                LogInfo.startTime = newlog.LogInfo.startTime;
                                LogInfo.logCount = (uint)tmpCache.Length / DataLog.DATALOG_ITEM_SIZE;
                                Cache = tmpCache;
                            }
                            catch
                            {
                                return false;
                            }
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    // Without overlap, the whole of newlog goes in front.
                    try
                    {
                        byte[] tmpCache = new byte[Cache.Length + newlog.Cache.Length];

                        Array.Copy(newlog.Cache, 0, tmpCache, 0, newlog.Cache.Length);
                        Array.Copy(Cache, 0, tmpCache, newlog.Cache.Length, Cache.Length);

                        LogInfo.startTime = newlog.LogInfo.startTime;
                        LogInfo.logCount = (uint)tmpCache.Length / DataLog.DATALOG_ITEM_SIZE;
                        Cache = tmpCache;
                    }
                    catch
                    {
                        return false;
                    }
                    return true;
                }
            }

            // append
            if (LogInfo.endTime > newlog.LogInfo.endTime) return false;

            // Appending needs newlog to end no earlier than this log. On overlap, the join point
            // is the first newlog record that is byte-for-byte equal to this log's last record,
            // and everything after it is appended. Without such a match, nothing is merged.
            if (newlog.LogInfo.startTime < LogInfo.endTime) // overlapping
            {
                for (int pos = 0; pos < newlog.Cache.Length; pos += DataLog.DATALOG_ITEM_SIZE)
                {
                    bool found = true;
                    for (int foo = 0; foo < DataLog.DATALOG_ITEM_SIZE; foo++)
                    {
                        if (newlog.Cache[pos + foo] != Cache[Cache.Length - DataLog.DATALOG_ITEM_SIZE + foo])
                        {
                            found = false;
                            break;
                        }
                    }

                    if (found == true)
                    {
                        pos += DataLog.DATALOG_ITEM_SIZE;

                        byte[] tmpCache = new byte[Cache.Length + (newlog.Cache.Length - pos)];

                        Array.Copy(Cache, tmpCache, Cache.Length);
                        Array.Copy(newlog.Cache, pos, tmpCache, Cache.Length, newlog.Cache.Length - pos);

                        LogInfo.endTime = newlog.LogInfo.endTime;
                        LogInfo.logCount = (uint)tmpCache.Length / DataLog.DATALOG_ITEM_SIZE;
                        Cache = tmpCache;

                        return true;
                    }
                }
                return false;
            }
            else // appending the two 
            {
                // Without overlap, the whole of newlog is appended, and only endTime and logCount
                // change.
                byte[] tmpCache = new byte[Cache.Length + newlog.Cache.Length];

                Array.Copy(Cache, tmpCache, Cache.Length);
                Array.Copy(newlog.Cache, 0, tmpCache, Cache.Length, newlog.Cache.Length);

                LogInfo.endTime = newlog.LogInfo.endTime;
                LogInfo.logCount = (uint)tmpCache.Length / DataLog.DATALOG_ITEM_SIZE;
                Cache = tmpCache;
                return true;
            }
        }

        /// <summary>
        /// Asks the unit where its logs sit in the ring and returns them as a LogRange, or null if
        /// the request fails.
        /// </summary>
        public DataLog.LogRange dev_logRange(Connection c, UnitProperties uprops)
        {
            DataLog.LogRange lr = null; 
            // Protocols below 0x2000 report only a count, so the range runs from 0 to count minus
            // 1, with no checksum and null dates.
            if (uprops.Protocol.Value < 0x2000)
            {
                GetDatalogParamCmd cmd = new GetDatalogParamCmd();
                GetDatalogParamRsp rsp = c.sendBlocking(cmd) as GetDatalogParamRsp;
                if (rsp != null && rsp.Success)
                {
                    lr = new LogRange(DataConv.NULL_TIME);
                    lr.maxLogs = rsp.MaxLogs;
                    lr.lpp = rsp.LogsPerPacket;
                    lr.checksum = false;
                    lr.rangeStart = 0;
                    lr.rangeEnd = (ushort)(rsp.LogCount - 1);
                    lr.startDate = DataConv.NULL_TIME;
                    lr.endDate = DataConv.NULL_TIME;                   
                }
            }
            else
            {
                GetDatalogParam2Cmd cmd = new GetDatalogParam2Cmd(uprops.Protocol.Value >= (UInt16)UnitProperties.ProtoDefs.DATALOGPARAM2);
                GetDatalogParam2Rsp rsp = c.sendBlocking(cmd) as GetDatalogParam2Rsp;
                if (rsp != null && rsp.Success)
                {
                    lr = new LogRange(rsp.LogGen);
                    lr.maxLogs = rsp.MaxLogs;
                    lr.lpp = rsp.LogsPerPacket;
                    // Packet checksums are used when the unit reports PacketCRC as zero.
                    lr.checksum = rsp.PacketCRC == 0;

                    // A full ring starts at the write pointer and ends one slot before it: maxLogs
                    // 256 with pointer 100 gives 100 to 99, and pointer 0 gives 0 to 255.
                    if (rsp.LogCount == rsp.MaxLogs)
                    {
                        lr.rangeStart = rsp.DataLogPtr;
                        lr.rangeEnd = (rsp.DataLogPtr + rsp.LogCount) % rsp.MaxLogs;
                        if (lr.rangeEnd == 0)
                            lr.rangeEnd = rsp.MaxLogs - 1;
                        else
                            lr.rangeEnd--;
                    }
                    else if (rsp.LogCount == 0)
                    {
                        // An empty log also yields 0 to 0, which LogRange.range counts as one
                        // slot, so this case looks the same as a single log at slot 0.
                        lr.rangeStart = 0;
                        lr.rangeEnd = 0;
                    }
                    else
                    {
                        // A partial ring has not wrapped yet, so it runs from slot 0 to the slot
                        // before the write pointer.
                        lr.rangeStart = 0;
                        lr.rangeEnd = rsp.DataLogPtr - 1;
                    }
                    lr.startDate = rsp.StartTime;
                    lr.endDate = rsp.EndTime;
                }
            }
            return lr;
        }
        
        public class LogRange
        {
            public UInt32 rangeStart;
            public UInt32 rangeEnd;
            public UInt32 maxLogs;
            public byte lpp;
            public bool checksum;
            public DateTime startDate;
            public DateTime endDate;
            public DateTime genDate;
            public LogRange(DateTime gen) { genDate = gen; }

            /// <summary>
            /// Inclusive slot count between start and end on a ring of size max: 3 to 7 gives 5,
            /// and 250 to 5 with max 256 gives 12.
            /// </summary>
            public static uint range(uint start, uint end, uint max)
            {
                return (start <= end ? end - start : max - start + end) + 1;                
            }
        }

        public object LockParam
        {
            get
            {
                return iLockParam;
            }
        }
        /// <summary>
        /// Takes the lock only if no one holds it; the object passed in becomes the key needed to
        /// Unlock.
        /// </summary>
        public bool Lock(object param)
        {
            if (iLockParam != null)
                return false;
            iLockParam = param;
            return true;
        }

        public bool Unlock(object param)
        {
            // Compared by reference, so only the very object given to Lock releases it.
            if (iLockParam != param)
                return false;
            iLockParam = null;
            return true;
        }
    }
}
