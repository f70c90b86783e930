/*
 * Keeps an in-memory list of the data log files found in one directory and answers lookups over
 * that list. Construction fixes the directory path and calls Init, which rescans the folder and
 * can first convert legacy .tmd files into .tm2 files. Two logs count as the same recording when
 * unit ID, generation stamp and start time all match, and only the copy with the latest end time
 * is kept; AddLog follows the same rule. GetMatch, FindLatest and FindJoined select logs by unit
 * and wheel template, and CheckSyncLog compares the local list with server log descriptors to
 * choose one to fetch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;


namespace BelmeLor
{
    public class DataLogManager
    {
        /// <summary>
        /// 1024 * 512 = 524,288 bytes.
        /// </summary>
        public const int LogSyncTransferChunk = (1024 * 512);

        // store the logfiles in the module list, these may be multiple logfiles in a single real log if logs are extraordinarily large
        private List<DataLogFile> iLogFiles = new List<DataLogFile>();
        /// <summary>
        /// Always a full path ending in a backslash, so callers of LogPath can append a file name
        /// directly.
        /// </summary>
        private string  iLogPath;

        public static bool SuppressErrors = false;
        
        // used when sorting by dates
        private int sortDescending = -1;  

        public delegate void UpdateSyncProgress(long recvd, long total);

        /// <summary>
        /// Creates the directory if it is missing, then loads the existing .tm2 logs without legacy
        /// conversion.
        /// </summary>
        public DataLogManager(string path)
        {
            // check dir exists, if not create
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // store full paths
            iLogPath = Path.GetFullPath(path);

            // For example, \Logs becomes \Logs\. A path that already ends in a backslash is left
            // unchanged.
            if (!iLogPath.EndsWith(@"\"))
            {
                iLogPath += @"\";
            }
            
            Init(false);
        }

        /// <summary>
        /// Unlike the other constructor, this one throws DirectoryNotFoundException for a missing
        /// directory unless create is true. legacysupport is passed on to Init.
        /// </summary>
        public DataLogManager(string path, bool create, bool legacysupport)
        { 
            // check dir exists
            if (!Directory.Exists(path))
            {
                // create directory if appropriate flag set
                if (!create)
                {
                    throw new DirectoryNotFoundException("Path not found: " + path);
                }

                Directory.CreateDirectory(path);
            }

            // store full paths
            iLogPath = Path.GetFullPath(path);

            if (!iLogPath.EndsWith(@"\"))
            {
                iLogPath += @"\";
            }

            Init(legacysupport);

        }

        /// <summary>
        /// The earlier list contents are discarded and rebuilt only from files in the directory.
        /// Files that fail to load are skipped without notice.
        /// </summary>
        public void Init(bool legacysupport)
        { 
            iLogFiles.Clear();

            string[] logFiles = null;

            if (legacysupport)
            {
                // load legacy format files
                logFiles = Directory.GetFiles(iLogPath, "*.tmd");

                // Collects unique legacy logs. A later duplicate replaces the kept one only when
                // its end time is later; otherwise it is dropped.
                List<DataLogFile> dlfl = new List<DataLogFile>();

                foreach (string file in logFiles)
                {
                    bool ok = true;
                    try
                    {
                        DataLogFile dlf = new DataLogFile(file, true);
                    
                        for (int x = 0; x < dlfl.Count; x++)
                        {
                             if (dlfl[x].iDataLog.LogInfo.unitID == dlf.iDataLog.LogInfo.unitID &&
                                dlfl[x].iDataLog.LogInfo.genStamp == dlf.iDataLog.LogInfo.genStamp &&
                                dlfl[x].iDataLog.LogInfo.startTime == dlf.iDataLog.LogInfo.startTime)
                             {
                                ok = false;
                                
                                if (dlfl[x].iDataLog.LogInfo.endTime < dlf.iDataLog.LogInfo.endTime)
                                {
                                    dlfl[x] = dlf;
                                    break;
                                }
                             }
                        }

                        if (ok)
                        {
                            dlfl.Add(dlf);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
               
                string npath;
                string fname;

                if (dlfl.Count > 0)
                {
                    foreach (DataLogFile dlf in dlfl)
                    {
                        // change the file extention and save it.
                        npath = Path.GetDirectoryName(dlf.iFilePath);
                        fname = Path.GetFileName(dlf.iFilePath);
                        // Strips the old extension before adding .tm2, so log5.tmd is saved beside
                        // it as log5.tm2. The cache is loaded for the save and released
                        // afterwards.
                        fname = fname.Substring(0, fname.Length - Path.GetExtension(fname).Length);
                        fname += ".tm2";

                        dlf.LoadCache();
                        dlf.iFilePath = npath + "\\" + fname;
                        dlf.Save(dlf.iFilePath);
                        dlf.ReleaseCache();
                    }
                }



                // Save all .tmd files to .old, then delete them!
                foreach (string file in logFiles)
                {
                    // change the file extention and save it.
                    npath = Path.GetDirectoryName(file);
                    fname = Path.GetFileName((file));
                    fname = fname.Substring(0,fname.Length - Path.GetExtension(fname).Length);
                    fname += ".old";
                    
                    // Every .tmd file found is copied to a .old file, overwriting any existing
                    // one, and then deleted. This includes files that failed to load or were
                    // dropped as duplicates, so a later legacy Init finds none. These calls are
                    // outside a try, so an IO error here ends Init with the exception.
                    System.IO.File.Copy(file, npath + "\\" + fname, true);

                    System.IO.File.Delete(file);

                }

            }
            
            // Runs in both modes. After a conversion it also picks up the .tm2 files just written.
            logFiles = Directory.GetFiles(iLogPath, "*.tm2");
            
            foreach (string file in logFiles)
            {
                bool ok = false;
                try
                {
                    DataLogFile dlf = new DataLogFile(file);
                    
                    // Uses the same identity rule as the legacy pass. An existing entry is
                    // replaced only by a copy with a later end time, and ok keeps the new file
                    // from also being appended.
                    for(int x=0; x<iLogFiles.Count;x++)
                    {
                        if (iLogFiles[x].iDataLog.LogInfo.unitID == dlf.iDataLog.LogInfo.unitID &&
                           iLogFiles[x].iDataLog.LogInfo.genStamp == dlf.iDataLog.LogInfo.genStamp &&
                           iLogFiles[x].iDataLog.LogInfo.startTime == dlf.iDataLog.LogInfo.startTime)
                        {
                            if ( iLogFiles[x].iDataLog.LogInfo.endTime < dlf.iDataLog.LogInfo.endTime )
                            {
                                iLogFiles[x] = dlf;
                            }
                            // make sure it doesn't get OVERWRITTEN
                            ok = true;
                        }
                    }

                    if (!ok)
                    {
                        iLogFiles.Add(dlf);
                    }
                }
                catch (Exception ex)
                {    
                }

            }

            // this is a precaution as for some reason filestreams need direct disposal as the CF can't seem to finalise it until later.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        
        /** This method add a DataLog file to the management list, if the log already exists it is updated **/
        public void AddLog(DataLogFile dlf)
        {

            // remove any logs which have the same filename
            for (int x = 0; x < iLogFiles.Count; x++)
            {
                // A matching file path is checked first, and it replaces the entry
                // unconditionally, even if the new log has an older end time.
                if (iLogFiles[x].iFilePath.Equals(dlf.iFilePath))
                {
                    iLogFiles[x] = dlf;
                    return;
                }
            }
            
            // remove any logs which are duplicates
            for (int x = 0; x < iLogFiles.Count; x++)
            {
                // Otherwise an entry with the same unit ID, generation stamp and start time is
                // replaced only by a later end time; an older or equal one is ignored. Only logs
                // with no match are appended.
                if ( iLogFiles[x].iDataLog.LogInfo.unitID == dlf.iDataLog.LogInfo.unitID &&
                    iLogFiles[x].iDataLog.LogInfo.genStamp == dlf.iDataLog.LogInfo.genStamp &&
                    iLogFiles[x].iDataLog.LogInfo.startTime == dlf.iDataLog.LogInfo.startTime)
                {
                    // if the new log is newer the old one
                    if (iLogFiles[x].iDataLog.LogInfo.endTime < dlf.iDataLog.LogInfo.endTime )
                    {
                        iLogFiles[x] = dlf;
                    }

                    // already added
                    return; 
                }
            }

            iLogFiles.Add(dlf);
        }
        
        /** This method removes a log from the directory, optionaly removes the logfiles **/
        public void RemoveLog(DataLogFile dlf, bool deleteFiles)
        {
            // List.Remove drops the first entry equal to dlf. If dlf is absent the list is
            // unchanged, but the files are still deleted when asked.
            iLogFiles.Remove(dlf);

            if (deleteFiles)
            {
                try
                {
                    System.IO.File.Delete(dlf.iFilePath);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    System.IO.File.Delete(Path.GetDirectoryName(dlf.iFilePath) + @"\" + Path.GetFileNameWithoutExtension(dlf.iFilePath) + @"_1" + ".tm2");
                }
                catch (Exception ex)
                {
                }
                try
                {
                    System.IO.File.Delete(Path.GetDirectoryName(dlf.iFilePath) + @"\" + Path.GetFileNameWithoutExtension(dlf.iFilePath) + @"_2" + ".tm2");
                }
                catch (Exception ex)
                {
                }
             }
        }

        /// <summary>
        /// Deletes only the _1 and _2 backups and leaves the main file and the list unchanged.
        /// </summary>
        public void DeleteBackups(DataLogFile dlf)
        {
            try
            {
                System.IO.File.Delete(Path.GetDirectoryName(dlf.iFilePath) + @"\" + Path.GetFileNameWithoutExtension(dlf.iFilePath) + @"_1" + ".tm2");
            }
            catch (Exception ex)
            {
            }
            try
            {
                System.IO.File.Delete(Path.GetDirectoryName(dlf.iFilePath) + @"\" + Path.GetFileNameWithoutExtension(dlf.iFilePath) + @"_2" + ".tm2");
            }
            catch (Exception ex)
            {
            }
        }

        /** Find a DataLog based on its filepath */
        public DataLogFile GetMatch(string path)
        {
            foreach (DataLogFile dlf in iLogFiles)
            {
                // Uses an exact, case-sensitive string comparison and returns the first match, or
                // null if there is none.
                if (dlf.iFilePath == path)
                {
                    return dlf;
                }
            }

            return null;
        }

        /** Find a Datalog Based on its unitID, scan Generation and Sensor Layout, it picks the newest one if duplicates exist */
        public DataLogFile GetMatch(ValteFen.DatalogInfo dli)
        {
            // Only the first element of the descriptor's template size and type arrays is used.
            return GetMatch(dli.UnitID, dli.genStamp, (int)dli.TemplatePosSize[0], dli.TemplatePosIndex, (int)dli.TemplateType[0]);
        }

        /** Find a Datalog Based on its unitID, scan Generation and Sensor Layout, it picks the newest one if duplicates exist */
        public DataLogFile GetMatch( UnitProperties uprops )
        {
            return GetMatch(uprops.UnitID.Value, uprops.LogGen.Value, uprops.TemplateSize[0].Value, uprops.TemplateIndex, uprops.TemplateType[0].Value);
        }

        /** Find a Datalog Based on its unitID, scan Generation and Sensor Layout, it picks the newest one if duplicates exist */
        public DataLogFile GetMatch(uint unitID, DateTime logGen, int posSize, INT[] posIndex, int ttype)
        {
            byte[] idx = new byte[posIndex.Length];
            // Each INT value is cast to byte so the byte-array overload can be called.
            for (int i = 0; i < idx.Length; i++) idx[i] = (byte)posIndex[i].Value;
            return GetMatch(unitID, logGen, posSize, idx, ttype);
        }

        /** Find a Datalog Based on its unitID, scan Generation and Sensor Layout, it picks the newest one if duplicates exist */
        public DataLogFile GetMatch(uint unitID, DateTime logGen, int posSize, byte[] posIndex, int ttype)
        {
            // Among all logs that pass LogMatches, keeps the one with the latest end time. On a
            // tie the earlier list entry stays, because the comparison is strict. Returns null
            // when nothing matches.
            DataLogFile bestMatch = null;

            foreach (DataLogFile dlf in iLogFiles)
            {
                if (LogMatches(dlf.iDataLog.LogInfo.unitID, unitID, dlf.iDataLog.LogInfo.genStamp, logGen, posSize, dlf.iDataLog.LogInfo.tPosSize, posIndex, dlf.iDataLog.LogInfo.tPosIndex, ttype, (int)dlf.iDataLog.LogInfo.ttype))
                {
                    if (bestMatch == null)
                    {
                        bestMatch = dlf;
                    }
                    else if (bestMatch.iDataLog.LogInfo.endTime < dlf.iDataLog.LogInfo.endTime)
                    {
                        bestMatch = dlf;
                    }
                }
            }

            return bestMatch;
        }

        /** Determines if a particular datalog object matches the log based criteria */
        public bool LogMatches(ValteFen.DatalogInfo dli, DataLogFile dlf)
        {
            return LogMatches(dli.UnitID, dlf.iDataLog.LogInfo.unitID, dli.genStamp, dlf.iDataLog.LogInfo.genStamp, (int)dli.TemplatePosSize[0], dlf.iDataLog.LogInfo.tPosSize, dli.TemplatePosIndex, dlf.iDataLog.LogInfo.tPosIndex, (int)dli.TemplateType[0], (int)dlf.iDataLog.LogInfo.ttype );
        }

        /** Determines if a particular datalog object matches the log based criteria */
        public bool LogMatches(uint id1, uint id2, DateTime s1, DateTime s2, int t1size, int t2size, byte[] t1def, byte[] t2def, int t1Type, int t2Type)
        {
            // A match needs equal unit IDs, equal generation stamps, and templates that
            // WheelTemplates.Matches accepts after each is built from its index array, size and
            // type. Start and end times are not compared.
            if (id1 != id2)
            {
                return false;
            }

            if (s1 != s2)
            {
                return false;
            }

            if (!WheelTemplates.Matches( WheelTemplates.MatchTemplateFromArray(t1def, t1size, t1Type) , 
                                         WheelTemplates.MatchTemplateFromArray(t2def, t2size, t2Type) ))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike GetMatch, this ignores the generation stamp, so logs of every generation for the
        /// unit and template are gathered and joined.
        /// </summary>
        public DataLogFile FindJoined(uint unitID, WHTemplate template)
        {
            List<DataLogFile> matchedLogs = new List<DataLogFile>();

            foreach( DataLogFile dlf in iLogFiles )
            {
                if( dlf.iDataLog.LogInfo.unitID == unitID &&
                    WheelTemplates.Matches(
                        WheelTemplates.MatchTemplateFromArray( 
                            dlf.iDataLog.LogInfo.tPosIndex, 
                            dlf.iDataLog.LogInfo.tPosSize, 
                            (int)dlf.iDataLog.LogInfo.ttype ),
                        template ) )
                {
                    matchedLogs.Add(dlf);
                }
            }

            if (matchedLogs.Count > 0)
            {
                matchedLogs.Sort(delegate(DataLogFile a, DataLogFile b)
                {
                    // Sorts by start time, oldest first. Equal start times return 1 rather than 0.
                    return (a.iDataLog.LogInfo.startTime < b.iDataLog.LogInfo.startTime) ? -1 : 1;
                });


                // joinLogs gets the list oldest first. With no matches, null is returned and
                // joinLogs is not called.
                return DataLogFile.joinLogs(matchedLogs);
            }

            return null;
        }

        public DataLogFile FindLatest(uint unitID)
        {
            // Passing a null template array makes the other overload accept any template for the
            // unit.
            return FindLatest(unitID, null, 0, 0);
        }

        /** Use this local version */
        public DataLogFile FindLatest(uint unitID, int[] templatePosArray, int templatePosCount, int templateType)
        {
            DataLogFile max = null;

            foreach (DataLogFile dlf in iLogFiles)
            {
                if (dlf.iDataLog.LogInfo.unitID == unitID)
                {
                    // The template test runs only when an array is supplied. Among the accepted
                    // logs the latest end time wins, and the earlier entry is kept on a tie.
                    if( templatePosArray == null ||
                        WheelTemplates.Matches(
                            WheelTemplates.MatchTemplateFromArray(
                                dlf.iDataLog.LogInfo.tPosIndex,
                                dlf.iDataLog.LogInfo.tPosSize,
                                (int)dlf.iDataLog.LogInfo.ttype ),
                            WheelTemplates.MatchTemplateFromArray(templatePosArray, templatePosCount, templateType) ) )
                    {
                        if (max == null)
                        {
                            max = dlf;
                        }
                        else if (max.iDataLog.LogInfo.endTime < dlf.iDataLog.LogInfo.endTime)
                        {
                            max = dlf;
                        }

                    }

                    
                }
            }
            return max;
        }

        public string LogPath
        {
            get
            {
                return iLogPath;
            }
        }

        public List<DataLogFile> LogList
        {
            get
            {
                // Returns the live list, not a copy. Callers who change it change the manager's
                // state, and sortByDate reorders the list they hold.
                return iLogFiles;
            }
        }

        public void sortByDate(bool descending)
        {
            // Stores the sign that DateComparer applies: -1 puts the latest end time first, 1 puts
            // the earliest first.
            sortDescending = descending ? -1 : 1;
            iLogFiles.Sort(DateComparer);
        }

        private int DateComparer (DataLogFile dlf1, DataLogFile dlf2)
        {
            // Multiplying by -1 reverses DateTime.Compare. An earlier and a later end time give
            // -1, which becomes 1, so the later log sorts first.
            return DateTime.Compare(dlf1.iDataLog.LogInfo.endTime, dlf2.iDataLog.LogInfo.endTime) * sortDescending;
        }

        /// <summary>
        /// Returns the server log descriptor that is newer than the local copy, or null when
        /// nothing needs fetching.
        /// </summary>
        public ValteFen.DatalogInfo CheckSyncLog(uint unitID, DataLogFile baselog, ValteFen.DatalogInfo[] serverLogs)
        {
            // Without a base log, picks the server log for unitID with the latest end time. It is
            // returned only if no local log matches it or the local match ends earlier.
            if (baselog == null)
            {
                // find latest server match
                ValteFen.DatalogInfo newest = null;

                foreach (ValteFen.DatalogInfo dli in serverLogs)
                {
                    if (dli.UnitID == unitID)
                    {
                        if (newest == null || newest.endTime < dli.endTime)
                        {
                            newest = dli;
                        }
                    }
                }


                if (newest != null)
                {
                    DataLogFile match = GetMatch(newest);

                    if (match == null || match.iDataLog.LogInfo.endTime < newest.endTime)
                    {
                        return newest;
                    }
                }
            }
            else
            {
                // With a base log, returns the first server entry in array order that matches the
                // base log's identity and template and ends later. This is not necessarily the
                // newest one.
                foreach (ValteFen.DatalogInfo dli in serverLogs)
                {
                    if (LogMatches(dli, baselog) && baselog.iDataLog.LogInfo.endTime < dli.endTime)
                    {
                        return dli;
                    }
                }
            }

            return null;
        }
    }

}
