/*
 * Checks that a downloaded data log survives a save and reload, and that joining two downloads
 * merges their records. Both tests connect to a unit started with --log-interval 1, load its
 * settings, wait so that records build up, and then download with the shared Download helper. The
 * first test reads a saved file back in two steps: the header at construction, then the records
 * through LoadCache. The second test downloads twice over the same connection and joins the later
 * log into the earlier one.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using BelmeLor;
using BelmeLor.Coms;
using Tests.Unit;
using Xunit;

namespace Tests.Library
{
    public class DataLogFileTests
    {
        /// <summary>Downloads and parses the unit's whole log, as a first sync does.</summary>
        static DataLog Download(Connection c, UnitProperties props)
        {
            var log = new DataLog();
            // The range gives the start and end positions and maxLogs, which size the download,
            // and the start, end and generation dates, which later fill LogInfo.
            DataLog.LogRange r = log.dev_logRange(c, props);
            uint n = log.dev_download(c, props, r.rangeStart, r.rangeEnd, null, "", 1);
            // The count that dev_download reports must equal what LogRange.range works out from
            // the same positions and maxLogs, so a short transfer fails here.
            Assert.Equal(DataLog.LogRange.range(r.rangeStart, r.rangeEnd, r.maxLogs), n);
            log.log_parse(null, "");
            // LogInfo is set only after parsing, from the unit's properties, the range's dates and
            // the count that was downloaded.
            log.LogInfo = new DataLogFile.DataLogInfo(props, r.startDate, r.endDate, r.genDate, n);
            return log;
        }

        static Connection Connect(StandIn unit, out UnitProperties props)
        {
            var c = new Connection(new NulLLogTrace());
            c.connectTCP(IPAddress.Loopback, unit.Port, false);
            // Polls up to 100 times at 50 ms, about five seconds, for OPEN. If the connection
            // never opens, the loop simply ends and LoadProps below fails the test with its
            // message.
            for (int i = 0; i < 100 && c.State != Connection.ComState.OPEN; i++)
                Thread.Sleep(50);
            props = new UnitProperties();
            string msg;
            Assert.True(props.LoadProps(c, UnitProperties.PropertyMask.ALL_SETTINGS, 0, out msg), msg);
            return c;
        }

        [Fact]
        public void ASavedLogReadsBackItsHeaderAndRecords()
        {
            using (var unit = new StandIn("TM2A", "00:11:22:33:47:01", "--log-interval", "1"))
            {
                UnitProperties props;
                Connection c = Connect(unit, out props);
                // Two seconds at --log-interval 1 leaves a few records to download.
                Thread.Sleep(2000);
                DataLog log = Download(c, props);
                c.close();

                // A fresh Guid in the name keeps runs from clashing, and FILE_EXT gives the file
                // the extension that saved logs use.
                string path = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N") + DataLogFile.FILE_EXT);
                Assert.True(new DataLogFile(log).Save(path));
                var back = new DataLogFile(path);
                DataLogFile.DataLogInfo info = back.iDataLog.LogInfo;
                Assert.Equal("TM2A", info.name);
                Assert.Equal(props.UnitID.Value, info.unitID);
                Assert.Equal(log.LogInfo.logCount, info.logCount);
                Assert.Equal(props.TemplateSize[0].Value, info.tPosSize);
                Assert.Equal(log.LogInfo.genStamp, info.genStamp);
                // Read to its header only, it has no records to save, and the file keeps its own.
                Assert.False(back.Save(path));
                // The header keeps its times to the minute.
                Assert.Equal(new DateTime(log.LogInfo.endTime.Ticks - log.LogInfo.endTime.Ticks % TimeSpan.TicksPerMinute), info.endTime);
                // The records are read only here, and they must equal the cache of the log that
                // was saved.
                back.LoadCache();
                Assert.Equal(log.Cache, back.iDataLog.Cache);
                File.Delete(path);
            }
        }

        [Fact]
        public void JoiningALaterOverlappingDownloadAddsOnlyTheNewRecords()
        {
            using (var unit = new StandIn("TM2B", "00:11:22:33:47:02", "--log-interval", "1"))
            {
                UnitProperties props;
                Connection c = Connect(unit, out props);
                Thread.Sleep(1500);
                DataLog first = Download(c, props);
                Thread.Sleep(2000);
                DataLog second = Download(c, props);
                c.close();

                // The second download comes 2 s after the first, so it must hold more records and
                // must overlap all of the first.
                Assert.True(second.LogInfo.logCount > first.LogInfo.logCount);
                // If the first log holds 3 records and the second holds 5, including those 3, the
                // joined log must hold 5 and not 8, with the second log's end time.
                Assert.True(first.log_join(second, true));
                Assert.Equal(second.LogInfo.logCount, first.LogInfo.logCount);
                Assert.Equal(second.Cache, first.Cache);
                Assert.Equal(second.LogInfo.endTime, first.LogInfo.endTime);
            }
        }
    }
}
