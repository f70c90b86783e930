/*
 * Turns per-wheel sensor samples, motion samples and power/ignition intervals held by a
 * DataLogCore into series for graphing and reporting. Sensor samples are smoothed either by a
 * sliding window per sample or by time-weighted averages per calendar-aligned bucket; motion
 * samples are bucketed the same way, and alert flags and power/ignition intervals are summed into
 * per-period seconds. Stored times are Y2KO values turned into DateTime by DataConv and then
 * shifted from UTC into the caller's time zone before any comparison, so the start and end
 * arguments are treated as UTC too. Bucket boundaries come from AdvancePeriod and output lengths
 * from doCalcSize, so each array is sized before any sample is read.
 */
using System;
using System.Collections.Generic;

namespace BelmeLor.DataGraph
{
    /// <summary>
    /// Only static methods; nothing is kept between calls, and every input comes from the
    /// DataLogCore passed in.
    /// </summary>
    public class DatalogLogic
    {
        /// <summary>
        /// Generate Running Average Data
        /// </summary>
        public static DataLogCore.SensorDataSource[] generateAverage_running(DataLogCore iDLC, int wIdx, GraphingPeriod period)
        {
            // An empty sample array gives null rather than an empty array, so callers must handle
            // null.
            if (iDLC.iDataSource.WheelData[wIdx].SensorData.Length == 0)
                return null;

            DataLogCore.SensorDataSource[] iSource = iDLC.iDataSource.WheelData[wIdx].SensorData;
            // One output point per input sample, at the same index and time.
            DataLogCore.SensorDataSource[] sds_new = new DataLogCore.SensorDataSource[iSource.Length];

            // The window width is the enum member's numeric value, used directly in the same units
            // as Time.
            long period_sec = (int)period;

            // count_start is the oldest sample still inside the window; the three sums always
            // cover samples count_start..i inclusive, and internalCount counts the Internal ones
            // among them.
            int count_start = 0;
            int internalCount = 0;
            long sum_pressureavg = 0;
            long sum_temperature = 0;
            long sum_coldpressure = 0;
            int i = 0;
            // Two-pointer sliding window: each sample is added once and evicted at most once, so
            // the work grows linearly with the sample count.
            while (i < iSource.Length)
            {
                // Evicts samples older than the current sample's time minus the width. When
                // count_start reaches i the test is false as long as the width is not negative, so
                // the current sample always stays in the window.
                while (iSource[count_start].Time + period_sec < iSource[i].Time)
                {
                    // The subtraction must use the same integer midpoint as the addition below, or
                    // the sum drifts once a sample leaves the window.
                    sum_pressureavg -= (iSource[count_start].MaxPressure + iSource[count_start].MinPressure) / 2;
                    sum_coldpressure -= iSource[count_start].ColdPressure;
                    if (iSource[count_start].Internal)
                    {
                        sum_temperature -= iSource[count_start].MaxTemperature;
                        internalCount--;
                    }

                    count_start++;
                }

                // Integer midpoint of the sample's max and min pressure, e.g. max 101 and min 100
                // give 100.
                sum_pressureavg += (iSource[i].MaxPressure + iSource[i].MinPressure) / 2;
                sum_coldpressure += iSource[i].ColdPressure;
                if (iSource[i].Internal)
                {
                    sum_temperature += iSource[i].MaxTemperature;
                    internalCount++;
                }

                sds_new[i] = new DataLogCore.SensorDataSource();
                // Divides by the window's sample count, e.g. i = 5 with count_start = 3 averages
                // three samples. The result is stored in MaxPressure only; MinPressure keeps its
                // default.
                sds_new[i].MaxPressure = (byte)(sum_pressureavg / (1 + i - count_start));
                sds_new[i].ColdPressure = (byte)(sum_coldpressure / (1 + i - count_start));
                // Only written for an Internal sample, which has just raised internalCount to at
                // least 1, so the division never sees zero.
                if (iSource[i].Internal)
                {
                    sds_new[i].MaxTemperature = (int)(sum_temperature / internalCount);
                }
                // Flags and time are copied so each output point lines up with its source sample.
                sds_new[i].Internal = iSource[i].Internal;
                sds_new[i].Resume = iSource[i].Resume;
                sds_new[i].Time = iSource[i].Time;

                i++;
            }

            return sds_new;
        }

        public static DataLogCore.AlertMetrics generateAlertTimes(DataLogCore iDLC, int wIdx, DateTime start, DateTime end, TimeZoneInfo tzi)
        {
            // An empty sample array gives four zero spans.
            DataLogCore.SensorDataSource[] iSource = iDLC.iDataSource.WheelData[wIdx].SensorData;
            // Both bounds are treated as UTC and moved into tzi so they compare with sample times
            // converted the same way.
            start = TimeZoneInfo.ConvertTimeFromUtc(start, tzi);
            end = TimeZoneInfo.ConvertTimeFromUtc(end, tzi);
            DataLogCore.AlertMetrics metrics = new DataLogCore.AlertMetrics();

            long sealalert_time = 0;
            long maxpresalert_time = 0;
            long minpresalert_time = 0;
            long maxtemalert_time = 0;

            for (int i = 0; i < iSource.Length; i++)
            {
                DateTime iTime = TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iSource[i].Time), tzi);
                if (iTime < start || iTime > end)
                    continue;

                // Samples with Resume false are skipped whole, so the span leading up to them
                // counts toward no alert.
                if (iSource[i].Resume == false)
                    continue;

                // Each sample's span since PrevTime goes entirely to the alerts set on that
                // sample, e.g. Time 1000 and PrevTime 940 add 60 seconds.
                long time_diff = iSource[i].Time - iSource[i].PrevTime;
                maxpresalert_time += iSource[i].MaxPressureAlert == false ? 0 : time_diff;
                maxtemalert_time += iSource[i].MaxTemperatureAlert == false ? 0 : time_diff;
                // A min-pressure alert goes to the cold-pressure total when the sample uses
                // cold-pressure alerts and is Internal, and to the min-pressure total otherwise,
                // never both.
                if (iSource[i].UseColdPressureAlerts == true && iSource[i].Internal)
                    sealalert_time += iSource[i].MinPressureAlert == false ? 0 : time_diff;
                else
                    minpresalert_time += iSource[i].MinPressureAlert == false ? 0 : time_diff;

            }

            // The sums are passed to FromSeconds, so sample times are taken to count seconds.
            metrics.MaxPressureAlertTime = TimeSpan.FromSeconds(maxpresalert_time);
            metrics.MinPressureAlertTime = TimeSpan.FromSeconds(minpresalert_time);
            metrics.ColdPressureAlertTime = TimeSpan.FromSeconds(sealalert_time);
            metrics.MaxTemperatureAlertTime = TimeSpan.FromSeconds(maxtemalert_time);

            return metrics;
        }

        public static bool generateRunTimes(DataLogCore iDLC, GraphingPeriod avePeriod, DateTime start, DateTime end, out long[] ontime, out long[] igntime, out long[] offtime, out DateTime[] dates, TimeZoneInfo tzi)
        {
            // The outs start as null so a false return leaves them null.
            ontime = null;
            offtime = null;
            igntime = null;
            dates = null;

            start = TimeZoneInfo.ConvertTimeFromUtc(start, tzi);
            end = TimeZoneInfo.ConvertTimeFromUtc(end, tzi);

            // The first period begins at the caller's start itself; only its end is snapped to a
            // boundary. With oneHour and a start of 10:20, the first period runs 10:20–11:00.
            DateTime dtStartPeriod = start;
            DateTime dtEnd;

            // Multi-hour periods add their length to the truncated hour, e.g. twoHours from 09:20
            // gives 11:00.
            if (avePeriod == GraphingPeriod.oneHour)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, dtStartPeriod.Hour, 0, 0) + new TimeSpan(1, 0, 0);
            else if (avePeriod == GraphingPeriod.twoHours)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, dtStartPeriod.Hour, 0, 0) + new TimeSpan(2, 0, 0);
            else if (avePeriod == GraphingPeriod.threeHours)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, dtStartPeriod.Hour, 0, 0) + new TimeSpan(3, 0, 0);
            else if (avePeriod == GraphingPeriod.fourHours)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, dtStartPeriod.Hour, 0, 0) + new TimeSpan(4, 0, 0);
            else if (avePeriod == GraphingPeriod.twelveHours && dtStartPeriod.Hour < 12)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, 12, 0, 0);
            else if (avePeriod == GraphingPeriod.twelveHours && dtStartPeriod.Hour >= 12)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day, 0, 0, 0) + new TimeSpan(1, 0, 0, 0);
            else if (avePeriod == GraphingPeriod.oneDay)
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day) + new TimeSpan(1, 0, 0, 0);
            else if (avePeriod == GraphingPeriod.oneWeek)
            {
                // The week boundary is the next date whose DayOfYear minus one is a multiple of
                // seven, counting from 1 January. 10 January (day 10) gives 9 % 7 = 2, so 5 days
                // are added to reach 15 January; 8 January (day 8) gives 0, so a full 7 days are
                // added.
                dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month, dtStartPeriod.Day);
                dtEnd += TimeSpan.FromDays(7 - (dtEnd.DayOfYear - 1) % 7);
            }
            else if (avePeriod == GraphingPeriod.oneMonth)
            {
                // December rolls over into January of the next year.
                if (dtStartPeriod.Month == 12)
                    dtEnd = new DateTime(dtStartPeriod.Year + 1, 1, 1);
                else
                    dtEnd = new DateTime(dtStartPeriod.Year, dtStartPeriod.Month + 1, 1);
            }
            else
                dtEnd = end;

            // Returns false when the first boundary already lies past end, e.g. a oneDay request
            // whose range ends before the next midnight.
            if (dtEnd > end)
                return false;

            // Sized from the unaligned start; the loop below trusts this count and clips the last
            // period to end.
            int nSize = doCalcSize(start, end, avePeriod);
            ontime = new long[nSize];
            offtime = new long[nSize];
            igntime = new long[nSize];
            dates = new DateTime[nSize];
        
            for (int i = 0; i < nSize; i++)
            {
                ontime[i] = 0;
                offtime[i] = 0;
                igntime[i] = 0;
                // dates holds each period's start time.
                dates[i] = dtStartPeriod;

                // Off time is the sum of each PowerState interval's overlap with the period; the
                // uint cast drops fractional seconds.
                for (int x = 0; x < iDLC.iDataSource.PowerState.Length; x++)
                {
                    offtime[i] += (uint)CalTimeOverlap(dtStartPeriod, dtEnd,
                        TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iDLC.iDataSource.PowerState[x].Start), tzi),
                        TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iDLC.iDataSource.PowerState[x].End), tzi)).TotalSeconds;
                }
                
                // The period is clipped to the log's recorded start and end only to decide whether
                // the log covers it at all.
                DateTime dateStart = dtStartPeriod;
                DateTime dateEnd = dtEnd;

                if (dateStart < TimeZoneInfo.ConvertTimeFromUtc(iDLC.iDataLog.LogInfo.startTime, tzi))
                    dateStart = TimeZoneInfo.ConvertTimeFromUtc(iDLC.iDataLog.LogInfo.startTime, tzi);
                if (dateEnd > TimeZoneInfo.ConvertTimeFromUtc(iDLC.iDataLog.LogInfo.endTime, tzi))
                    dateEnd = TimeZoneInfo.ConvertTimeFromUtc(iDLC.iDataLog.LogInfo.endTime, tzi);

                // When the period overlaps the log, on time is the whole period length minus off
                // time; otherwise it stays 0.
                if (dateStart < dateEnd)
                    ontime[i] = (uint)(dtEnd - dtStartPeriod).TotalSeconds - offtime[i];

                // Ignition seconds are the summed overlaps of IgnitionState intervals, figured
                // separately from on and off time.
                for (int x = 0; x < iDLC.iDataSource.IgnitionState.Length; x++)
                {
                    igntime[i] += (uint)CalTimeOverlap(dtStartPeriod, dtEnd,
                        TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iDLC.iDataSource.IgnitionState[x].Start), tzi),
                        TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iDLC.iDataSource.IgnitionState[x].End), tzi)).TotalSeconds;
                }

                // The next period starts where this one ended, and its end is clipped so the last
                // period stops at end.
                dtStartPeriod = dtEnd;
                dtEnd = AdvancePeriod(dtEnd, avePeriod);
                if (dtEnd > end)
                    dtEnd = end;
            }

            return true;
        }

        /// <summary>
        /// Calculate Two Time Overlap duration 
        /// </summary>
        /// <param name="tas">Start Time A </param>
        /// <param name="tae">End Time A</param>
        /// <param name="tbs">Start Time B</param>
        /// <param name="tbe">End Time B</param>
        static TimeSpan CalTimeOverlap(DateTime tas, DateTime tae, DateTime tbs, DateTime tbe)
        {
             
            // Returns the length of the intersection of A and B, or zero when they do not meet. A
            // 10:00–11:00 and B 10:30–12:00 give 11:00 − 10:30 = 30 minutes; B 10:30–11:00 inside
            // A 10:00–12:00 gives tbe − tbs = 30 minutes. Each interval is expected to have start
            // ≤ end.
            if (tas < tbs)
            {
                if (tae > tbs)
                {
                    if (tae < tbe)
                        return tae - tbs;
                    else
                        return tbe - tbs;
                }
            }
            else if (tas < tbe)
            {
                // A starts inside B, so the overlap runs from A's start to whichever end comes
                // first.
                if (tae < tbe)
                    return tae - tas;
                else
                    return tbe - tas;
            }

            // Reached when B lies wholly after A, or A starts at or after B's end; touching
            // endpoints count as no overlap.
            return TimeSpan.Zero;

        }

        public static DataLogCore.SensorDataSource[] generateAverage_singleweight(DataLogCore iDLC, int wIdx, GraphingPeriod dataPeriod, DateTime start, DateTime end, TimeZoneInfo tzi)
        {
            // Buckets the wheel's samples into calendar-aligned periods and writes one
            // time-weighted average point per bucket; buckets with no usable samples keep Resume
            // false.
            DataLogCore.SensorDataSource[] iSource = iDLC.iDataSource.WheelData[wIdx].SensorData;

            start = TimeZoneInfo.ConvertTimeFromUtc(start, tzi);
            end = TimeZoneInfo.ConvertTimeFromUtc(end, tzi);

            DateTime dtEnd;
            // dtStartPeriod stays at the caller's start here, so the first bucket's lower bound is
            // that start while its upper bound comes from the aligned grid.
            DateTime dtStartPeriod = start;
            DateTime dtStartLog = dtStartPeriod;
            DateTime dtEndLog = end;

            #region Align the calculation time based on data period
            // Snaps the start down to a period boundary, e.g. twoHours at 13:40 gives 12:00 and
            // fourHours at 13:40 gives 12:00. For twelveHours only hours after 12 are snapped, to
            // 12:00.
            if (dataPeriod == GraphingPeriod.oneHour)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour, 0, 0);
            else if (dataPeriod == GraphingPeriod.twoHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 2), 0, 0);
            else if (dataPeriod == GraphingPeriod.threeHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 3), 0, 0);
            else if (dataPeriod == GraphingPeriod.fourHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 4), 0, 0);
            else if (dataPeriod == GraphingPeriod.twelveHours && dtStartLog.Hour > 12)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 12, 0, 0);
            else if (dataPeriod == GraphingPeriod.oneDay)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 0, 0, 0);
            else if (dataPeriod == GraphingPeriod.oneWeek)
            {
                // Steps back to the nearest date whose DayOfYear minus one is a multiple of seven,
                // e.g. 10 January goes back 2 days to 8 January.
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 0, 0, 0);
                dtStartLog -= TimeSpan.FromDays((dtStartLog.DayOfYear - 1) % 7);
            }
            else if (dataPeriod == GraphingPeriod.oneMonth)
            {
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, 1, 0, 0, 0);
            }
            #endregion

            // The cast applies before the division, so oneHour from 10:00 to 13:30 gives (int)4.5
            // = 4 buckets and twoHours gives 4 / 2 = 2.
            int nSize = doCalcSize(dtStartLog, dtEndLog, dataPeriod);
            int nIndex = 0;

            // fullInterval has a single bucket that ends at end.
            if (dataPeriod == GraphingPeriod.fullInterval)
                dtEnd = end;
            else
                dtEnd = AdvancePeriod(dtStartLog, dataPeriod);
            
            // Every slot is filled below, so empty buckets still carry a time and Resume false.
            DataLogCore.SensorDataSource[] iOutDS = new DataLogCore.SensorDataSource[nSize];

            long sum_coldpressure = 0;
            long sum_avgpressure = 0;
            long sum_minpressure = 0;
            long sum_temerature = 0;
            long sum_time = 0;
            long sum_int_time = 0;
			// Set whenever a bucket is closed, so the next sample starts fresh sums and maxima.
			bool firstoftimefrm = true;
        
            byte max_highpressure = 0;
            // The low-pressure tracker starts at the byte maximum so the first sample always
            // replaces it.
            byte max_lowpressure = 255;
            int  max_temperature = 0;

            bool max_lowpressure_alert = false;
            bool max_highpressure_alert = false;
            bool max_temperature_alert = false;

            if (iOutDS.Length > 0)
            {
                #region Generate Array and set initial values

                int i = 0;
                DateTime cur_dt = dtStartPeriod;
                DateTime next_dt = dtEnd;

                // Gives each slot the successive boundary times up front; slot 0 gets the caller's
                // start.
                for (i = 0; i < iOutDS.Length; i++)
                {
                    iOutDS[i] = new DataLogCore.SensorDataSource();
                    iOutDS[i].Time = DataConv.DateToY2KO(cur_dt);
                    iOutDS[i].Resume = false;

                    cur_dt = next_dt;
                    next_dt = AdvancePeriod(next_dt, dataPeriod);
                }
                #endregion

                #region Start to calculate window average accumlation and store to array 
                i = 0;
                // The index i is not advanced when a sample lies past the current bucket, so the
                // same sample is tried again against the next bucket.
                while (i < iSource.Length && nIndex < iOutDS.Length)
                {
					if (firstoftimefrm)
					{
						sum_coldpressure = 0;
						sum_avgpressure = 0;
						sum_minpressure = 0;
						sum_temerature = 0;
						sum_time = 0;
						sum_int_time = 0;
						max_highpressure = 0;
						max_lowpressure = 255;
						max_temperature = 0;

						max_lowpressure_alert = false;
						max_highpressure_alert = false;
						max_temperature_alert = false;
						
						firstoftimefrm = false;
					}

                    DateTime cur_datetime = DataConv.Y2KOToDate(iSource[i].Time);
                    cur_datetime = TimeZoneInfo.ConvertTimeFromUtc(cur_datetime, tzi);

                    // Moves to the next bucket without consuming the sample; slots skipped this
                    // way keep their pre-filled values.
                    if (cur_datetime > dtEnd)
                    {
                        dtStartPeriod = dtEnd;
                        dtEnd = AdvancePeriod(dtEnd, dataPeriod);
                        nIndex++;
                        continue;
                    }
                    else if (cur_datetime < dtStartPeriod)
                    {
                        // Samples before the current bucket start are dropped; this only happens
                        // at the front, since the start only moves forward.
                        i++;
                        continue;
                    }

                    // Only samples with Resume true feed the maxima and sums.
                    if (cur_datetime < dtEnd && iSource[i].Resume == true)
                    {
                        // Each alert flag kept is the one from the sample that set the extreme,
                        // not an OR across the bucket.
                        if (max_highpressure < iSource[i].MaxPressure)
                        {
                            max_highpressure = iSource[i].MaxPressure;
                            max_highpressure_alert = iSource[i].MaxPressureAlert;
                        }
                        if (max_lowpressure > iSource[i].MinPressure)
                        {
                            max_lowpressure = iSource[i].MinPressure;
                            max_lowpressure_alert = iSource[i].MinPressureAlert;
                        }
                    
                        if (max_temperature < (iSource[i].MaxTemperature))
                        {
                            max_temperature = iSource[i].MaxTemperature;
                            max_temperature_alert = iSource[i].MaxTemperatureAlert;
                        }

                        // Each sample is weighted by its span since PrevTime. Cold pressure 30 for
                        // 60 s and 40 for 120 s give (1800 + 4800) / 180 = 36.67, stored as 36.
                        long time_diff = iSource[i].Time - iSource[i].PrevTime;

                        // Samples with a zero or negative span still count toward the maxima but
                        // not toward any average.
                        if (time_diff > 0)
                        {
                            // Cold pressure and temperature are averaged over Internal samples
                            // only, with their own denominator.
                            if (iSource[i].Internal)
                            {
                                sum_coldpressure += iSource[i].ColdPressure * time_diff;
                                sum_temerature += (iSource[i].MaxTemperature) * time_diff;
                                sum_int_time += time_diff ;
                            }

                            // MaxPressure becomes the time-weighted mean of the samples' maxima,
                            // while MaxPressureLimit keeps the single highest value.
                            sum_avgpressure += (iSource[i].MaxPressure) * time_diff;
                            sum_minpressure += (iSource[i].MinPressure) * time_diff;
                            
                            sum_time += time_diff;
                        }
                    }

                    // A bucket closes at the last sample or when the next sample reaches dtEnd;
                    // the first test short-circuits so i + 1 is never read past the array.
                    if ((i == iSource.Length - 1) ||
                        (TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iSource[i+1].Time),tzi) >= dtEnd))
                    {
                        iOutDS[nIndex].Time = DataConv.DateToY2KO(dtStartPeriod);
                        // With no weighted time the slot keeps Resume false and default values,
                        // even if maxima were tracked.
                        if (sum_time > 0)
                        {
                            iOutDS[nIndex].MaxPressure = (byte)(sum_avgpressure / sum_time);
                            iOutDS[nIndex].MaxPressureAlert = max_highpressure_alert;
                       
                            iOutDS[nIndex].MinPressure = (byte)(sum_minpressure / sum_time);
                            iOutDS[nIndex].MinPressureAlert = max_lowpressure_alert;
                            iOutDS[nIndex].MaxTemperatureAlert = max_temperature_alert;

                            iOutDS[nIndex].MaxPressureLimit = max_highpressure;
                            iOutDS[nIndex].MinPressureLimit = max_lowpressure;
                            iOutDS[nIndex].MaxTemperatureLimit = max_temperature;

                            iOutDS[nIndex].Resume = true;
                        }
                    
                        if (sum_int_time > 0)
                        {
                            iOutDS[nIndex].ColdPressure = (byte)(sum_coldpressure / sum_int_time);
                            iOutDS[nIndex].MaxTemperature = (int)(sum_temerature / sum_int_time);
                            iOutDS[nIndex].Internal = true;
                        }
					
						// Makes the next iteration reset all accumulators for the following
						// bucket.
						firstoftimefrm = true;
                    }
                    i++;
                }
                #endregion
            }

            return iOutDS;
        }

        /// <summary>
        /// Do single weight average calculation
        /// </summary>
        /// <param name="dataPeriod">time period to be average</param>
        /// <param name="start">start</param>
        /// <param name="end">end</param>
        public static DataLogCore.MotionDataSource[] generateAverage_singleweight(DataLogCore iDLC, GraphingPeriod dataPeriod, DateTime start, DateTime end, out long[] inmotion, out long[] incoverage, TimeZoneInfo tzi)
        {
            // Same bucketing as the sensor overload, applied to motion samples, with motion and
            // fix seconds per bucket returned through the two outs.
            inmotion = null;
            incoverage = null;

            DataLogCore.MotionDataSource[] iSource = iDLC.iDataSource.MotionData;

            start = TimeZoneInfo.ConvertTimeFromUtc(start, tzi);
            end = TimeZoneInfo.ConvertTimeFromUtc(end, tzi);

            DateTime dtEnd;
            DateTime dtStartPeriod = start;

            // Here the first bucket starts at the aligned time, since dtStartPeriod is reset to
            // dtStartLog after alignment.
            DateTime dtStartLog = dtStartPeriod;
            DateTime dtEndLog = end;

            #region Align start time based on data period
            if(dataPeriod == GraphingPeriod.oneHour)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour, 0, 0);
            if (dataPeriod == GraphingPeriod.twoHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 2), 0, 0);
            if (dataPeriod == GraphingPeriod.threeHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 3), 0, 0);
            if (dataPeriod == GraphingPeriod.fourHours)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, dtStartLog.Hour - (dtStartLog.Hour % 4), 0, 0);
            else if (dataPeriod == GraphingPeriod.twelveHours && dtStartLog.Hour > 12)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 12, 0, 0);
            else if (dataPeriod == GraphingPeriod.oneDay)
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 0, 0, 0);
            else if (dataPeriod == GraphingPeriod.oneWeek)
            {
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, dtStartLog.Day, 0, 0, 0);
                dtStartLog -= TimeSpan.FromDays((dtStartLog.DayOfYear - 1) % 7);
            }
            else if (dataPeriod == GraphingPeriod.oneMonth)
            {
                dtStartLog = new DateTime(dtStartLog.Year, dtStartLog.Month, 1, 0, 0, 0);
            }
            
            //aligned to start
            dtStartPeriod = dtStartLog;
            
            #endregion


            // Same bucket count rule as the sensor overload; the two outs share this length.
            int nSize = doCalcSize(dtStartLog, dtEndLog, dataPeriod);
            int nIndex = 0;

            if (dataPeriod == GraphingPeriod.fullInterval)
                dtEnd = end;
            else
                dtEnd = AdvancePeriod(dtStartLog, dataPeriod);

            DataLogCore.MotionDataSource[] iOutDS = new DataLogCore.MotionDataSource[nSize];

            // Buckets that receive no sample keep zero in both arrays.
            inmotion = new long[nSize];
            incoverage = new long[nSize];
            
            // sum_speed and sum_avgspeed collect the same speed × motion-seconds product: one is
            // divided by motion seconds for mean speed, the other by 3600 for distance. 60 KPH
            // over 1800 s gives 108000, so 60 KPH and 30 km.
            long sum_speed = 0;
            long sum_avgspeed = 0;
            long sum_motion = 0;

            bool firstoftimefrm = true;
        
            byte max_speed = 0;
            byte max_avgspeed = 0;
            long sum_totalfixedseconds = 0;

            SortedList<byte, int> speed_distr = new SortedList<byte, int>();

            int totalspeeddatapoints = 0;
            
            if (iOutDS.Length > 0)
            {
                #region Generate Array and set initial values

                int i = 0;
                DateTime cur_dt = dtStartPeriod;
                DateTime next_dt = dtEnd;

                for (i = 0; i < iOutDS.Length; i++)
                {
                    iOutDS[i] = new DataLogCore.MotionDataSource();
                    iOutDS[i].Time = DataConv.DateToY2KO(cur_dt);
                    iOutDS[i].Resume = false;

                    cur_dt = next_dt;
                    next_dt = AdvancePeriod(next_dt, dataPeriod);
                }
                #endregion

                #region Start calculate window average and store in array

                // Unlike the sensor overload, every sample is consumed once, and the while loop
                // below skips any number of empty buckets at once.
                for (i = 0; i < iSource.Length && nIndex < iOutDS.Length; i++)
                {
                    if (firstoftimefrm)
                    {
                        sum_speed = 0;
                        sum_avgspeed = 0;
                        max_speed = 0;
                        max_avgspeed = 0;
                        sum_motion = 0;
                        sum_totalfixedseconds = 0;

                        firstoftimefrm = false;
                    }

                    DateTime cur_datetime = DataConv.Y2KOToDate(iSource[i].Time);
                    cur_datetime = TimeZoneInfo.ConvertTimeFromUtc(cur_datetime, tzi);

                    // Stops at the array length, so a sample past the last bucket pushes nIndex to
                    // the end and ends the outer loop.
                    while (cur_datetime > dtEnd && nIndex < iOutDS.Length)
                    {
                        dtStartPeriod = dtEnd;
                        dtEnd = AdvancePeriod(dtEnd, dataPeriod);
                        nIndex++;
                    }

                    // Samples before the current bucket start are ignored.
                    if (cur_datetime >= dtStartPeriod)
                    {
                        if (cur_datetime < dtEnd)
                        {
                            // Weighted by motion seconds; Resume is not checked here.
                            sum_speed += iSource[i].AverageSpeedKPH * iSource[i].TotalMotionSeconds;
                            sum_avgspeed += iSource[i].AverageSpeedKPH * iSource[i].TotalMotionSeconds;

                            sum_motion += iSource[i].TotalMotionSeconds;
                            sum_totalfixedseconds += iSource[i].TotalFixSeconds;

                            if (max_speed < iSource[i].MaxSpeedKPH)
                                max_speed = iSource[i].MaxSpeedKPH;

                            if (max_avgspeed < iSource[i].AverageSpeedKPH)
                                max_avgspeed = iSource[i].AverageSpeedKPH;

                            if (iSource[i].MaxSpeedKPH > 10)
                            {
                                if (speed_distr.ContainsKey(iSource[i].MaxSpeedKPH))
                                    speed_distr[iSource[i].MaxSpeedKPH] = speed_distr[iSource[i].MaxSpeedKPH] + 1;
                                else
                                    speed_distr[iSource[i].MaxSpeedKPH] = 1;

                                totalspeeddatapoints++;
                            }

                        }

                        // Guards the write, since the while loop may have moved nIndex past the
                        // last slot.
                        if (nIndex < iOutDS.Length)
                        {
                            if ((i == iSource.Length - 1) ||
                                (TimeZoneInfo.ConvertTimeFromUtc(DataConv.Y2KOToDate(iSource[i + 1].Time), tzi) >= dtEnd))
                            {
                                iOutDS[nIndex].Time = DataConv.DateToY2KO(dtStartPeriod);
                                // With zero motion seconds the average and distance keep their
                                // defaults, but the slot is still marked Resume true and gets the
                                // max speed and the two totals.
                                if (sum_motion > 0)
                                {
                                    iOutDS[nIndex].AverageSpeedKPH = (byte)(sum_speed / sum_motion);
                                    // The long sum is divided as a float, so fractional kilometres
                                    // are kept.
                                    iOutDS[nIndex].TotalTraveledKM = (float)(sum_avgspeed / (float)3600.0);
                                }
                                iOutDS[nIndex].MaxSpeedKPH = max_speed;
                                
                                inmotion[nIndex] = sum_motion;
                                incoverage[nIndex] = sum_totalfixedseconds;
                                iOutDS[nIndex].Resume = true;

                                firstoftimefrm = true;
                            }
                        }
                    }
                }
                #endregion
            }

            return iOutDS;
        }

        public static bool generateMotionIntervals(DataLogCore iDLC, DateTime start, DateTime end, out List<uint> moStarts, out List<uint> moEnds)
        {
            // Finds driving intervals by smoothing each sample's TotalTraveledKM and opening and
            // closing an interval as the smoothed value crosses two thresholds.
            DataLogCore.MotionDataSource[] iSource = iDLC.iDataSource.MotionData;

            bool newEvent = true;
            moStarts = new List<uint>();
            moEnds = new List<uint>();

            // Both bounds start from the caller's start in Y2KO form until a sample replaces them.
            uint startTime = DataConv.DateToY2KO(start);
            uint endTime = DataConv.DateToY2KO(start);

            // Each sample adds 0.2 × its distance while the old value decays by 1 − max(0.2,
            // 1/events). Since events is raised before use, the first sample uses 1/2: distance 10
            // gives 0 + 2.0; a second sample of 10 uses 1/3, giving 2.0 × 0.667 + 2.0 ≈ 3.33.
            float aggressive_average = 0;
            int events = 1;
            float dkm_average = 0;

            for (int i = 0; i < iSource.Length; i++)
            {
                events++;
                dkm_average = (float)Math.Max(0.2f, 1.0f/events);
                aggressive_average = aggressive_average*(1.0f-dkm_average) + iSource[i].TotalTraveledKM*0.2f;

                if (newEvent == true)
                {
                    if (aggressive_average > 2.8f)
                    {
                        startTime = iSource[i].Time;
                        newEvent = false;
                    }
                }
                else
                {
                    // && binds before ||, so this closes on a gap of more than 7200 after a
                    // non-Resume sample, or on a low average. i − 1 is valid because an interval
                    // can only open on an earlier sample.
                    if (iSource[i].Resume == false && iSource[i].Time - iSource[i - 1].Time > 7200 || aggressive_average < 1.8f) //indicates gap in data
                    {
                        // On a gap the interval ends at the last sample before it; otherwise at
                        // the current one.
                        if (iSource[i].Resume == false)
                            endTime = iSource[i - 1].Time;
                        else
                            endTime = iSource[i].Time;

                        // Intervals longer than 600 are recorded. A shorter one extends the
                        // previous interval if it started within 3600 of that interval's end and
                        // is otherwise dropped; with no previous interval, detection stays open.
                        if (endTime - startTime > 600)
                        {
                            moStarts.Add(startTime);
                            moEnds.Add(endTime);
                            events = 0;
                            newEvent = true;
                        }
                        else if (moEnds.Count > 0)
                        {
                            if (startTime - moEnds[moEnds.Count - 1] < 3600)
                                moEnds[moEnds.Count - 1] = endTime;
                            
                            events = 0;
                            newEvent = true;
                        }
                    }
                }
            }
            // Always returns true; results are only in the two lists.
            return true;
        }

        public static bool[] generateSensorErrors(DataLogCore iDLC, GraphingPeriod timePeriod, DateTime periodEnd)
        {
            bool[] weightErrors = new bool[iDLC.iDataLog.LogInfo.tPosSize];
            DateTime periodStart = periodEnd.Subtract(getGraphingPeriodTimeDiff(iDLC, timePeriod));

            return weightErrors;
        }

        public static TimeSpan getGraphingPeriodTimeDiff(DataLogCore iDLC, GraphingPeriod tPeriod)
        {
            // Fixed spans for each hour and day period; oneMonth and fullInterval depend on other
            // state, and anything else throws.
            switch (tPeriod)
            {
                case GraphingPeriod.oneHour:
                    return new TimeSpan(0, 1, 0, 0);
                case GraphingPeriod.twoHours:
                    return new TimeSpan(0, 2, 0, 0, 0);
                case GraphingPeriod.threeHours:
                    return new TimeSpan(0, 3, 0, 0, 0);
                case GraphingPeriod.fourHours:
                    return new TimeSpan(0, 4, 0, 0, 0);
                case GraphingPeriod.twelveHours:
                    return new TimeSpan(0, 12, 0, 0, 0);
                case GraphingPeriod.oneDay:
                    return new TimeSpan(1, 0, 0, 0, 0);
                case GraphingPeriod.threeDays:
                    return new TimeSpan(3, 0, 0, 0, 0);
                case GraphingPeriod.oneWeek:
                    return new TimeSpan(7, 0, 0, 0, 0);
                case GraphingPeriod.oneMonth:
                    // The month span is measured back from the current clock, e.g. called on 15
                    // March it covers 15 February to 15 March, so results vary between calls.
                    DateTime now = DateTime.Now;
                    return (now - now.AddMonths(-1));
                case GraphingPeriod.fullInterval:
                    // fullInterval is the whole log span taken from LogInfo.
                    return (iDLC.iDataLog.LogInfo.endTime - iDLC.iDataLog.LogInfo.startTime);
                default:
                    throw new Exception("Unknown Graphing Period");
            }
        }


        #region Help function about Time
        /// <summary>
        /// Returns the next bucket boundary after start; the loops above use it to step both bucket
        /// ends and pre-filled slot times.
        /// </summary>
        static private DateTime AdvancePeriod(DateTime start, GraphingPeriod period)
        {
            switch (period)
            {
                case GraphingPeriod.oneHour:
                    return start + TimeSpan.FromHours(1);
                case GraphingPeriod.twoHours:
                    return start + TimeSpan.FromHours(2);
                case GraphingPeriod.threeHours:
                    return start + TimeSpan.FromHours(3);
                case GraphingPeriod.fourHours:
                    return start + TimeSpan.FromHours(4);
                case GraphingPeriod.twelveHours:
                    // From midnight the next boundary is noon; from any other hour it is the next
                    // midnight, so 06:00 goes to the following 00:00.
                    if (start.Hour == 0)
                        return new DateTime(start.Year, start.Month, start.Day, 12, 0, 0);
                    else
                        return (new DateTime(start.Year, start.Month, start.Day, 0, 0, 0) + TimeSpan.FromDays(1));
                case GraphingPeriod.oneDay:
                    return start.AddDays(1);
                case GraphingPeriod.threeDays:
                    return start.AddDays(3);
                case GraphingPeriod.oneWeek:
                    return start.AddDays(7);
                case GraphingPeriod.oneMonth:
                    // Any day of the month moves to the first of the next month, rolling December
                    // into January.
                    if (start.Month == 12)
                        return new DateTime(start.Year + 1, 1, 1);
                    else
                        return new DateTime(start.Year, start.Month + 1, 1);
                // Periods without a case, such as fullInterval, return start unchanged.
                default:
                    return start;
            }

        }

        /// <summary>
        /// Calculate Period 
        /// </summary>
        static private int doCalcSize(DateTime dtStartPeriod, DateTime dtEnd, GraphingPeriod avePeriod)
        {
            // Gives how many buckets of the period fit from start to end, counting a partial
            // bucket as one where the + 1 covers it.
            int nRet = 0;

            switch (avePeriod)
            {
                case GraphingPeriod.oneHour:
                    // 10:00 to 13:30 is 3.5 hours, so (int)4.5 = 4 buckets.
                    nRet = (int)((dtEnd - dtStartPeriod).TotalHours + 1);
                    break;
                case GraphingPeriod.twoHours:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalHours + 1) / (2);
                    break;
                case GraphingPeriod.threeHours:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalHours + 1) / (3);
                    break;
                case GraphingPeriod.fourHours:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalHours + 1) / (4);
                    break;
                case GraphingPeriod.twelveHours:
                    // Two buckets per day, e.g. 1.5 days gives (int)(3 + 1) = 4.
                    nRet = (int)((dtEnd - dtStartPeriod).TotalDays * 2 + 1);
                    break;
                case GraphingPeriod.oneDay:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalDays + 1);
                    break;
                case GraphingPeriod.threeDays:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalDays / 3 + 1);
                    break;
                case GraphingPeriod.oneWeek:
                    nRet = (int)((dtEnd - dtStartPeriod).TotalDays / 7 + 1);
                    break;
                case GraphingPeriod.oneMonth:
                    // Months are taken as 30 days, e.g. 89 days gives (int)(2.97 + 1) = 3.
                    nRet = (int)((dtEnd - dtStartPeriod).TotalDays / 30 + 1);
                    break;
                case GraphingPeriod.fullInterval: //aggregates entire file into 1 average.
                    // A single bucket, whatever the range.
                    nRet = 1;
                    break;
                default:
                    throw new Exception("Invalid period");
            }

            return nRet;

        }

        /// <summary>
        /// Calculate seconds for one period 
        /// </summary>
        static private long timePeriodToSeconds(DateTime time, GraphingPeriod period)
        {

            // Each case adds the span to time and subtracts, giving a whole number of seconds,
            // e.g. twelveHours gives 43200; oneMonth and fullInterval fall to the default and
            // throw.
            switch (period)
            {
                case GraphingPeriod.oneHour:
                    return (long)(time.AddHours(1) - time).TotalSeconds;
                case GraphingPeriod.twoHours:
                    return (long)(time.AddHours(2) - time).TotalSeconds;
                case GraphingPeriod.threeHours:
                    return (long)(time.AddHours(3) - time).TotalSeconds;
                case GraphingPeriod.fourHours:
                    return (long)(time.AddHours(4) - time).TotalSeconds;
                case GraphingPeriod.twelveHours:
                    return (long)(time.AddDays(0.5) - time).TotalSeconds;
                case GraphingPeriod.oneDay:
                    return (long)(time.AddDays(1) - time).TotalSeconds;
                case GraphingPeriod.threeDays:
                    return (long)(time.AddDays(3) - time).TotalSeconds;
                case GraphingPeriod.oneWeek:
                    return (long)(time.AddDays(7) - time).TotalSeconds;
                default:
                    throw new Exception("Invalid period");
            }
        }
        #endregion
    }
}
