/*
 * Reads and writes log files made of a 5-byte "TMSL\0" marker, a version byte, a fixed 328-byte
 * header and then fixed-size records. The constructors parse the header into the LogInfo of a
 * DataLog. LoadCache loads the record bytes into DataLog.Cache and ReleaseCache drops them, so
 * Save, Convert and joining all need the cache loaded first. Loading can recompute the start and
 * end times from the records and rewrite the header when they disagree. Save always writes the
 * current version, and joinLogs merges several logs into one, newest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BelmeLor
{
    public class DataLogFile
    {
        public DataLogFile(string path) : this(path, false, false) { }

        public DataLogFile(string path, bool oldFormat) : this(path, oldFormat, false) { }

        /// <summary>
        /// Opens the file for shared reading and waits up to 1000 ms if it is locked. validate
        /// forces a record scan even when the header times look usable.
        /// </summary>
        public DataLogFile(string path, bool oldFormat, bool validate)
        {
            byte[] buf = new byte[5];
            iFilePath = path;
            using (FileStream fstream = OpenStreamWithTimeout(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 1000))
            {
                if (fstream == null) throw new System.Exception ("Error opening file");

                fstream.Read(buf, 0, 5);

                if (buf[0] == (byte)'T' &&
                    buf[1] == (byte)'M' &&
                    buf[2] == (byte)'S' &&
                    buf[3] == (byte)'L' &&
                    buf[4] == 0)
                {
                    byte logversion = (byte)fstream.ReadByte();

                    if (  logversion != 8 &&
                        logversion != 10 &&
                        logversion != 11 &&
                        logversion != (byte)CUR_LOG_VERSION)
                    {
                        fstream.Close();
                        throw new Exception("Unsupported log version");
                    }

                    // Version 8 passes only when oldFormat is true; without it, only 10, 11 and 12
                    // are accepted.
                    if (!oldFormat && logversion != 10 &&
                                      logversion != 11 &&
                                      logversion != (byte)CUR_LOG_VERSION)
                    {
                        fstream.Close();
                        throw new Exception("Unsupported log version");
                    }

                    if (logversion == 8 ||
                        logversion == 10 ||
                        logversion == 11 ||
                        logversion == (byte)CUR_LOG_VERSION)
                    {
                        // Header offsets: 0 interval, 1 joinedLog (not read back here), 2 GMT
                        // offset, 4 log count, 8 maximum logs, 12/14/16 firmware, bootloader and
                        // hardware versions, 20 unit ID, 24 a 32-byte name, 56 template type, 57
                        // the 256 position indices, 313 start time, 317 end time, 321 generation
                        // stamp; bytes 325 to 327 are unused.
                        byte[] buf2 = new byte[CUR_HEADER_LEN];
                        fstream.Read(buf2, 0, CUR_HEADER_LEN);

                        iDataLog = new DataLog();
                        iDataLog.LogInfo.version = logversion;

                        iDataLog.LogInfo.interval = buf2[0];
                        // Multi-byte fields go through SwapShort or SwapLong after extraction,
                        // mirroring the swap Save applies before writing.
                        iDataLog.LogInfo.gmtOffset = DataConv.SwapShort(DataConv.Byte2Short(ref buf2, 2));
                        iDataLog.LogInfo.logCount = DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 4));
                        iDataLog.LogInfo.maxLogs = DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 8));
                        iDataLog.LogInfo.firmware = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref buf2, 12)));
                        iDataLog.LogInfo.bootloader = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref buf2, 14)));
                        iDataLog.LogInfo.hardware = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref buf2, 16)));
                        iDataLog.LogInfo.unitID = DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 20));
                        iDataLog.LogInfo.name = DataConv.ArrayToString(ref buf2, 24, 32);
                        iDataLog.LogInfo.ttype = buf2[56];
                        Array.Copy(buf2, 57, iDataLog.LogInfo.tPosIndex, 0, MAX_WHEEL_POSITION);
                        // tPosSize counts the leading indices before the first 0xFF. Indices 4, 7,
                        // 0xFF give 2, a leading 0xFF leaves it unchanged, and no 0xFF at all
                        // gives 256.
                        for (int i = 0; i < MAX_WHEEL_POSITION && iDataLog.LogInfo.tPosIndex[i] != 0xFF; i++)
                            iDataLog.LogInfo.tPosSize = i + 1;

                        // If RTCD2H cannot convert either stored time, both times become
                        // NULL_TIME, which forces the record scan further down.
                        try
                        {
                            iDataLog.LogInfo.startTime = DataConv.RTCD2H(DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 313)));
                            iDataLog.LogInfo.endTime = DataConv.RTCD2H(DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 317)));
                        }
                        catch
                        {
                            iDataLog.LogInfo.startTime = DataConv.NULL_TIME;
                            iDataLog.LogInfo.endTime = DataConv.NULL_TIME;
                        }

                        iDataLog.LogInfo.genStamp = DataConv.BinaryToDate(DataConv.SwapLong(DataConv.Byte2Long(ref buf2, 321)));
                    }

                    // Versions 8 and 10 store the template type with the opposite meaning, so 0
                    // becomes 1 and any other value becomes 0.
                    if (logversion <= 10)
                    {
                        iDataLog.LogInfo.ttype = iDataLog.LogInfo.ttype == 0 ? (byte)1 : (byte)0; //reverse template types
                    }

                    // The header stream is finished here; LoadCache below reopens the file by
                    // iFilePath to read the records.
                    fstream.Close();
                    
                    // Version 8 records are converted in the cache and the version is raised to
                    // 12. On failure the finally block still sees version 8 and releases the
                    // cache; on success the converted cache stays loaded.
                    if (logversion == 8)
                    {
                        LoadCache();                        
                        try
                        {
                            iDataLog.log_convert8(null, string.Empty);
                            iDataLog.LogInfo.version = CUR_LOG_VERSION;
                        }
                        catch
                        {
                            throw new System.Exception("Error parsing log file");
                        }
                        finally
                        {
                            if (iDataLog.LogInfo.version != CUR_LOG_VERSION)
                                iDataLog.ReleaseCache();
                        }
                    }
                                        
                    // A record scan runs when validate is set or either header time is NULL_TIME;
                    // LoadCache calls Validate, which overwrites startTime and endTime from the
                    // records.
                    if (validate || iDataLog.LogInfo.startTime == DataConv.NULL_TIME || iDataLog.LogInfo.endTime == DataConv.NULL_TIME)
                    {
                        DateTime oldstart = iDataLog.LogInfo.startTime;
                        DateTime oldend = iDataLog.LogInfo.endTime;
                        LoadCache();
                        // The file is rewritten when a header time was missing or differs from the
                        // scanned one by more than one minute, for example a stored end of 10:00
                        // against a scanned 10:05. Save writes a version 12 header, and a failed
                        // save is ignored.
                        if (oldstart == DataConv.NULL_TIME || oldend == DataConv.NULL_TIME || Math.Abs(oldstart.Subtract(iDataLog.LogInfo.startTime).TotalMinutes) > 1 || Math.Abs(oldend.Subtract(iDataLog.LogInfo.endTime).TotalMinutes) > 1)
                        {
                            try
                            {
                                Save(path);
                            }
                            catch { }
                        }
                        // The records are dropped again, leaving only the header in memory.
                        iDataLog.ReleaseCache();

                        iDataLog.LogInfo.validated = true;
                    }

                    return;
                }
                else
                {
                    fstream.Close();
                    throw new Exception("Error parsing log file");
                }
            }
        }

        /// <summary>
        /// Fills the header from a raw 328-byte block instead of reading a file, using the same
        /// offsets. version is not set, and an unconvertible time throws here instead of becoming
        /// NULL_TIME. The path is kept so LoadCache can read the records later.
        /// </summary>
        public DataLogFile(string path, byte[] header)
        {
            if (header.Length != CUR_HEADER_LEN) { throw new System.Exception("Header length invalid"); }

            iFilePath = path;
            iDataLog = new DataLog();

            iDataLog.LogInfo.interval = header[0];
            iDataLog.LogInfo.gmtOffset = DataConv.SwapShort(DataConv.Byte2Short(ref header, 2));
            iDataLog.LogInfo.logCount = DataConv.SwapLong(DataConv.Byte2Long(ref header, 4));
            iDataLog.LogInfo.maxLogs = DataConv.SwapLong(DataConv.Byte2Long(ref header, 8));
            iDataLog.LogInfo.firmware = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref header, 12)));
            iDataLog.LogInfo.bootloader = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref header, 14)));
            iDataLog.LogInfo.hardware = new TMSVersion(DataConv.SwapShort(DataConv.Byte2Short(ref header, 16)));
            iDataLog.LogInfo.unitID = DataConv.SwapLong(DataConv.Byte2Long(ref header, 20));
            iDataLog.LogInfo.name = DataConv.ArrayToString(ref header, 24, 32);
            iDataLog.LogInfo.ttype = header[56];
            Array.Copy(header, 57, iDataLog.LogInfo.tPosIndex, 0, MAX_WHEEL_POSITION);
            for (int i = 0; i < MAX_WHEEL_POSITION && iDataLog.LogInfo.tPosIndex[i] != 0xFF; i++)
                iDataLog.LogInfo.tPosSize = i + 1;
            iDataLog.LogInfo.startTime = DataConv.RTCD2H(DataConv.SwapLong(DataConv.Byte2Long(ref header, 313)));
            iDataLog.LogInfo.endTime = DataConv.RTCD2H(DataConv.SwapLong(DataConv.Byte2Long(ref header, 317)));
            iDataLog.LogInfo.genStamp = DataConv.BinaryToDate(DataConv.SwapLong(DataConv.Byte2Long(ref header, 321)));
        }

        /// <summary>
        /// Wraps an in-memory log with no file path, as joinLogs does for merged results.
        /// </summary>
        public DataLogFile(DataLog dlog)
        {
            iDataLog = dlog;
        }

        public void Range (DateTime startdate, DateTime enddate)
        {
            iDataLog.LogInfo.startTime = startdate;
            iDataLog.LogInfo.endTime = enddate;
            iDataLog.Range(startdate, enddate);
        }

        /// <summary>
        /// Converts a version 8 log. Unlike the file constructor, it leaves the version number at 8
        /// and always releases the cache afterwards.
        /// </summary>
        public void Convert()
        {
            if (iDataLog.LogInfo.version == 8)
            {
                LoadCache();
                try
                {
                    iDataLog.log_convert8(null, string.Empty);
                }
                catch
                {
                    throw new System.Exception("Error parsing log file");
                }
                finally
                {
                    ReleaseCache();
                }
            }
        }

        public int HeaderLen
        {
            // Records start after the 6-byte marker and version prefix, at byte 328 + 6 = 334.
            get { return CUR_HEADER_LEN + 6; }
        }

        public int LoadCache ()
		{
            return LoadCache (false);
		}

		public void ReleaseCache ()
		{
			iDataLog.ReleaseCache();
		}

        /// <summary>
        /// Reads the records into DataLog.Cache unless a cache already exists. Returns the file
        /// length in bytes after a read, the cache length when a cache was already loaded, or 0
        /// when the file cannot be opened within 100 ms or reading throws.
        /// </summary>
        public int LoadCache(bool complete)
        {
            Int32 size = 0;
            try
            {
                if (iDataLog.Cache == null)
                {
                    Int32 len;

                    using (FileStream fstream = OpenStreamWithTimeout(iFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 100))
                    {
                        if (fstream != null)
                        {
                            fstream.Seek(HeaderLen, SeekOrigin.Begin);

                            if (complete)
                            {
                                // complete reads every whole record after the header and ignores
                                // logCount; a trailing partial record is dropped.
                                len = (int)(fstream.Length - HeaderLen);
                                len = (len / DataLog.DATALOG_ITEM_SIZE) * DataLog.DATALOG_ITEM_SIZE;
                            }
                            else
                            {
                                // Otherwise logCount records are read, capped to the whole records
                                // present; with logCount 100 but only 60 complete records after
                                // the header, 60 are read.
                                long available = fstream.Length - HeaderLen;
                                if (available < 0) available = 0;
                                long requested = (long)iDataLog.LogInfo.logCount * DataLog.DATALOG_ITEM_SIZE;
                                if (requested > available)
                                    requested = (available / DataLog.DATALOG_ITEM_SIZE) * DataLog.DATALOG_ITEM_SIZE;
                                len = (int)requested;
                            }

                            iDataLog.Cache = new byte[len];

                            fstream.Read(iDataLog.Cache, 0, len);
                            
                            size = (int)fstream.Length;
                            
                            fstream.Close();
                        }
                    }
                }
                else
                {
                    size = iDataLog.Cache.Length;
                }
            }
            catch
            {
                // A failure leaves no cache, so a later call tries the read again.
                iDataLog.Cache = null;
                return 0;
            }

            // Validate runs on every path that did not throw, including when the file could not be
            // opened.
            Validate();

            return size;
        }

        public void Validate()
        {
            // log_startend writes the start and end found in the cached records straight into
            // LogInfo through ref parameters.
            iDataLog.log_startend(ref iDataLog.LogInfo.startTime, ref iDataLog.LogInfo.endTime);
            iDataLog.LogInfo.validated = true;
        }

        public bool Validated
        {
            get { return iDataLog.LogInfo.validated; }
        }
        
        /// <summary>
        /// Writes the marker, version 12, a freshly built header and then the cached records,
        /// truncating any existing file. Returns false without writing when no cache is loaded or
        /// the file cannot be opened within 5000 ms.
        /// </summary>
        public bool Save (string path)
        {
            bool result = false;
            byte[] buf = new byte[5];
            if (iDataLog.Cache == null) return result;
            // iFilePath switches to the new path before the open, so it changes even when the open
            // fails.
            iFilePath = path;
            using (FileStream fstream = OpenStreamWithTimeout(path, FileMode.Create, FileAccess.Write, FileShare.Read, 5000))
            {
                if (fstream != null)
                {
                    buf[0] = (byte)'T';
                    buf[1] = (byte)'M';
                    buf[2] = (byte)'S';
                    buf[3] = (byte)'L';
                    buf[4] = 0;
                    fstream.Write(buf, 0, 5);
                    // The version byte is always the current one, whatever LogInfo.version holds.
                    fstream.WriteByte((byte)CUR_LOG_VERSION);

                    byte[] header = new byte[CUR_HEADER_LEN];
                    Array.Clear(header, 0, header.Length);
    
                    //byte taken from specific offsets
                    header[0] = iDataLog.LogInfo.interval;
                    header[1] = iDataLog.LogInfo.joinedLog;

                    //values copied in order of endianess
                    DataConv.Short2Byte(DataConv.SwapShort(iDataLog.LogInfo.gmtOffset), ref header, 2);
                    DataConv.Long2Byte(DataConv.SwapLong(iDataLog.LogInfo.logCount), ref header, 4);
                    DataConv.Long2Byte(DataConv.SwapLong(iDataLog.LogInfo.maxLogs), ref header, 8);
                    DataConv.Short2Byte(DataConv.SwapShort(iDataLog.LogInfo.firmware.Short), ref header, 12);
                    DataConv.Short2Byte(DataConv.SwapShort(iDataLog.LogInfo.bootloader.Short), ref header, 14);
                    DataConv.Short2Byte(DataConv.SwapShort(iDataLog.LogInfo.hardware.Short), ref header, 16);
                    DataConv.Long2Byte(DataConv.SwapLong(iDataLog.LogInfo.unitID), ref header, 20);
                    // The name fills the 32 bytes from offset 24, the same span ArrayToString
                    // reads on load.
                    DataConv.StringToArray(iDataLog.LogInfo.name, 0, 32, ref header, 24);

                    //byte arrays can be copies
                    header[56] = iDataLog.LogInfo.ttype;
                    Array.Copy(iDataLog.LogInfo.tPosIndex, 0, header, 57, MAX_WHEEL_POSITION);

                    DataConv.Long2Byte(DataConv.SwapLong(DataConv.RTCH2D(iDataLog.LogInfo.startTime)), ref header, 313);
                    DataConv.Long2Byte(DataConv.SwapLong(DataConv.RTCH2D(iDataLog.LogInfo.endTime)), ref header, 317);
                    DataConv.Long2Byte(DataConv.SwapLong(DataConv.DateToBinary(iDataLog.LogInfo.genStamp)), ref header, 321);

                    //Write to the file
                    fstream.Write(header, 0, header.Length);
                     fstream.Write(iDataLog.Cache, 0, iDataLog.Cache.Length);

                    fstream.Close();
                    result = true;     
                }
            }
            return result;
        }

        /// <summary>
        /// Opens a FileStream and retries every 10 ms while the open fails with exactly
        /// IOException, such as a sharing conflict. Returns null instead of throwing on any other
        /// failure or once the retries run out.
        /// </summary>
        public static FileStream OpenStreamWithTimeout(string path, FileMode mode, FileAccess access, FileShare share, int timeout)
        {
            FileStream file = null;
            int timecount = 0;

            while (file == null)
            {
                try
                {
                    file = new FileStream(path, mode, access, share);
                }
                catch (System.IO.DirectoryNotFoundException) { return null; }
                catch (System.IO.EndOfStreamException) { return null; }
                catch (System.IO.FileNotFoundException) { return null; }
                catch (System.IO.PathTooLongException) { return null; }
                catch (Exception ex)
                {
                    // The exact type test means IOException subclasses not caught above also end
                    // the loop at once.
                    if (ex.GetType() == typeof(System.IO.IOException))
                    {
                        System.Threading.Thread.Sleep(10);
                        // timeout / 10 is the retry budget. 1000 allows 100 retries after the
                        // first attempt, about 1 s of sleeping, while any timeout under 10 gives
                        // up after the first failure.
                        if (++timecount > timeout / 10) return null;
                    }
                    else return null;
                }
            }

            return file;
        }

        /// <summary>
        /// Merges the logs pairwise, newest first, and changes the list it is given. Each pass
        /// copies the log with the latest endTime, joins the next latest into the copy with
        /// log_join, and replaces both in the list with the result at index 0. For logs ending
        /// Monday, Tuesday and Wednesday, the first pass joins Tuesday into a copy of Wednesday and
        /// the second joins Monday into that. Returns null when the list is empty or any join
        /// fails.
        /// </summary>
        public static DataLogFile joinLogs(List<DataLogFile> datalogs)
        {
            DataLogFile dlatest = null, dlsecond = null, dlret = null;
            string origFile="";

            if (datalogs.Count == 1) //shortcut to done
                return datalogs[0];

            if (datalogs.Count < 1)
                return null;

            while (datalogs.Count > 1)
            {
                dlatest = null;
                dlsecond = null;
                foreach (DataLogFile dl in datalogs)
                {
                    // Strict < keeps the first log found when end times tie.
                    if (dlatest == null || (dlatest.iDataLog.LogInfo.endTime < dl.iDataLog.LogInfo.endTime))
                    {
                        dlatest = dl;
                    }
                }

                foreach (DataLogFile dl in datalogs)
                {
                    if (dlsecond == null || (dlsecond.iDataLog.LogInfo.endTime < dl.iDataLog.LogInfo.endTime))
                    {
                        // Picks the latest end time among the logs other than dlatest.
                        if (dl != dlatest)
                            dlsecond = dl;
                    }
                }

                // Logs with an empty path are not loaded here, and LoadCache does nothing when a
                // cache is already present.
                if (dlatest.iFilePath != "")
                    dlatest.LoadCache();

                // The join works on a copy of the newest log, and the copy inherits that log's
                // file path.
                dlret = new DataLogFile(dlatest.iDataLog.CreateCopy());

                if (dlatest.iFilePath != "")
                {
                    origFile = dlatest.iFilePath;
                    dlret.iFilePath = dlatest.iFilePath;
                }

                if (dlsecond.iFilePath != "")
                    dlsecond.LoadCache();

                bool joined = dlret.iDataLog != null && dlret.iDataLog.log_join(dlsecond.iDataLog,false);

                // Both inputs drop their caches whether or not the join succeeded.
                dlatest.ReleaseCache();
                dlsecond.ReleaseCache();

                if (joined)
                {
                    datalogs.Remove(dlatest);
                    datalogs.Remove(dlsecond);
                    datalogs.Insert(0, dlret);
                }
                else
                    return null;
            }

            // The result carries the path recorded in the last pass whose newest log had a
            // non-empty path.
            dlret.iFilePath = origFile;
            return dlret;
        }

        /// <summary>
        /// In-memory form of the file header. version comes from the byte before the header,
        /// tPosSize is derived from tPosIndex, and validated exists only in memory.
        /// </summary>
        public class DataLogInfo
        {
            public byte version;
            public byte interval;
            public byte joinedLog;
            public ushort gmtOffset;
            public uint logCount;
            public uint maxLogs;
            public TMSVersion firmware;
            public TMSVersion bootloader;
            public TMSVersion hardware;
            public uint unitID;
            public string name;
            public byte ttype;
            /// <summary>
            /// Unused slots hold 0xFF, the value at which tPosSize counting stops.
            /// </summary>
            public byte[] tPosIndex = new byte[MAX_WHEEL_POSITION];
            public int tPosSize;
            public DateTime genStamp;
            public DateTime startTime;
            public DateTime endTime;
            public bool validated;

            public DataLogInfo()
            {
            }

            /// <summary>
            /// Builds a header for a log read from a unit; version, joinedLog and validated keep
            /// their defaults.
            /// </summary>
            public DataLogInfo(UnitProperties uprops, DateTime logStart, DateTime logEnd, DateTime genDate, uint packetCount)
            {
                interval = (byte)DataConv.IntervalH2D(uprops.LogInterval.Value);
                // The local UTC offset in minutes is cast to ushort, so a negative offset wraps;
                // for example, -300 is stored as 65236.
                gmtOffset = (ushort)System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;
                logCount = packetCount;
                maxLogs = 0;
                // Firmware, bootloader and hardware versions that are not valid fall back to
                // TMSVersion(0).
                firmware = uprops.Firmware.Valid ? uprops.Firmware.Value: new TMSVersion(0);
                bootloader = uprops.Boot.Valid ? uprops.Boot.Value : new TMSVersion(0); ;
                hardware = uprops.Hardware.Valid ? uprops.Hardware.Value : new TMSVersion(0);
                unitID = uprops.UnitID.Value;
                name = uprops.Name.Value;
                ttype = (byte)uprops.TemplateType[0].Value;
                int[] _tPosIndex = new int[uprops.TemplateSize[0].Value];

                // Every slot is set to 0xFF first, then the first TemplateSize entries are copied,
                // so TemplateSize must not exceed 256.
                for (int i = 0; i < tPosIndex.Length; i++) this.tPosIndex[i] = 0xFF;
                for (int i = 0; i < uprops.TemplateSize[0].Value; i++)
                {
                    this.tPosIndex[i] = (byte)uprops.TemplateIndex[i].Value;
                    _tPosIndex[i] = uprops.TemplateIndex[i].Value;
                }
                tPosSize = uprops.TemplateSize[0].Value;
                startTime = logStart;
                endTime = logEnd;
                genStamp = genDate;
            }

            /// <summary>
            /// Copies every field except joinedLog and validated, which start at their defaults;
            /// tPosIndex is cloned so the copy's indices are independent.
            /// </summary>
            public DataLogInfo CreateCopy()
            {
                return new DataLogInfo
                {
                    version = this.version,
                    interval = this.interval,
                    gmtOffset = this.gmtOffset,
                    logCount = this.logCount,
                    maxLogs = this.maxLogs,
                    firmware = this.firmware,
                    bootloader = this.bootloader,
                    hardware = this.hardware,
                    unitID = this.unitID,
                    name = this.name,
                    ttype = this.ttype,
                    tPosSize = this.tPosSize,
                    genStamp = this.genStamp,
                    startTime = this.startTime,
                    endTime = this.endTime,
                    tPosIndex = this.tPosIndex.Clone() as byte[]
                };
            }
        }

        /// <summary>
        /// Number of wheel-position slots, both in tPosIndex and in header bytes 57 to 312.
        /// </summary>
        public const int MAX_WHEEL_POSITION = 256;
        /// <summary>
        /// Version byte Save writes, and the version an old log is raised to after conversion in
        /// the file constructor.
        /// </summary>
        public const int CUR_LOG_VERSION = 12;
        /// <summary>
        /// Header length, not counting the 6-byte marker and version prefix.
        /// </summary>
        public const int CUR_HEADER_LEN = 328;
        public const string FILE_EXT = ".tm2";

        /// <summary>
        /// Holds the header and, while loaded, the record cache; joinLogs reaches into other
        /// instances' fields directly.
        /// </summary>
        public DataLog iDataLog;
        /// <summary>
        /// LoadCache reopens this file to read records; Save replaces it with the path it writes
        /// to.
        /// </summary>
        public string iFilePath;
    }
}
