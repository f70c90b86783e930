/*
 * Decodes the cached byte log of a DataLog into per-wheel-position and vehicle-wide time ranges
 * and samples, all held in iDataSource. Records are fixed-size slots stepped through by
 * DATALOG_ITEM_SIZE. A slot counts only when its byte 15 is 1; its flags sit at offset 9 and its
 * Y2KO time at offset 11. LoadAllScopes runs the stages in a required order: PrepLogData rewrites
 * the cache in place, LoadWheelScopes builds sensor-ID ranges and samples per position,
 * LoadVehicleScope uses those ranges to place diagnostic samples and builds the ignition, power,
 * motion and GPS data, and LoadDiagnosticScope merges the diagnostics per position. Each loader
 * makes a counting pass that sizes its arrays, then a second identical pass that fills them, and
 * every pass widens the shared iStartTime/iEndTime bounds.
 */
using System;
using System.Collections.Generic;

using BelmeLor;
using BelmeLor.Coms.Command;

namespace BelmeLor
{
	/// <summary>
	/// Works on one DataLog whose Cache must already be loaded. PrepLogData writes into that Cache
	/// array in place, so any other holder of the same DataLog sees the rewritten records.
	/// </summary>
	public class DataLogCore
	{
		public DataLog iDataLog;
		/// <summary>
		/// This is a struct held in a field, so the loaders assign its array members in place
		/// through iDataSource. A copy taken into a local shares the arrays but does not see later
		/// replacement of them, such as the nulling done by ReleaseAllScopes.
		/// </summary>
		public VehicleDataSource iDataSource;
		/// <summary>
		/// These are flag bits in the 16-bit word at record offset 9. In sensor records
		/// VALIDATA_BIT decides whether a sample is stored, and the battery, ignition, power-cycle
		/// and alert-enable bits are read from the same word.
		/// </summary>
		public const ushort VALIDATA_BIT = 0x02;
		public const ushort LBATTERY_BIT = 0x08;
		public const ushort IGNITION_BIT = 0x10;
		public const ushort PWRCYCLE_BIT = 0x20;
		public const ushort TALERTEN_BIT = 0x40;
		public const ushort PALERTEN_BIT = 0x80;
		/// <summary>
		/// MAXPRESA_BIT, MINPRESA_BIT and MAXTEMPA_BIT share bits with ETYPE_FIELD. They are read
		/// as alerts only in records whose PTYPE_FIELD is not EXTEND_LTYPE; in extended records
		/// those same bits select the subtype.
		/// </summary>
		public const ushort MAXPRESA_BIT = 0x0100;
		public const ushort MINPRESA_BIT = 0x0200;
		public const ushort MAXTEMPA_BIT = 0x0400;
		public const ushort SENSOREN_BIT = 0x1000;
		public const ushort SENERROR_BIT = 0x2000;

		/// <summary>
		/// The top two flag bits give the record type. EXTEND_LTYPE marks an extended record that
		/// is handled by subtype; the other three values are sensor records. Of those, LEGACY_LTYPE
		/// keeps temperatures as stored while the other two get +40 added, and BCDMIN_LTYPE alone
		/// turns UseColdPressureAlerts off.
		/// </summary>
		public const ushort PTYPE_FIELD = 0xC000;
		public const ushort EXTEND_LTYPE = 0x4000;
		public const ushort LEGACY_LTYPE = 0x0000;
		public const ushort BCDCLD_LTYPE = 0x8000;
		public const ushort BCDMIN_LTYPE = 0xC000;

		/// <summary>
		/// This is the subtype of an extended record, compared after masking with ETYPE_FIELD.
		/// GPSPOS and GPSMOV feed the vehicle position and motion lists. STDSUP carries sensor
		/// diagnostics, STDSUP2 an extended sensor ID with a transmit count, and STDSUP3 a status
		/// word whose byte 2 also holds the cold-inflation settings.
		/// </summary>
		public const ushort ETYPE_FIELD = 0x0F00;
		public const ushort GPSPOS_ETYPE = 0x0100;
		public const ushort GPSMOV_ETYPE = 0x0200;
		public const ushort STDSUP_ETYPE = 0x0300;
		public const ushort STDSUP2_ETYPE = 0x0400;
		public const ushort STDSUP3_ETYPE = 0x0500;

		/// <summary>
		/// Holds the per-position results. LoadWheelScopes fills SensorStatus, BatteryLowStatus and
		/// SensorData and raises the two counters, once per flagged sample, in its filling pass.
		/// LoadDiagnosticScope fills ErrorStatus.
		/// </summary>
		public struct WheelDataSource
		{
			public ValueRangeSource<UInt32>[] SensorStatus;
			public BinaryRangeSource[] BatteryLowStatus;
			public BinaryRangeSource[] ErrorStatus;
			public SensorDataSource[] SensorData;
			public UInt32 ErrorCount;
			public UInt32 LowBatteryCount;
		}

		/// <summary>
		/// Holds the vehicle-wide results. WheelData and diagnosticWheelData are indexed by wheel
		/// position and sized by LogInfo.tPosSize in the constructor. SensorData holds the same
		/// SensorDataSource objects as the per-wheel lists, in log order across all positions.
		/// </summary>
		public struct VehicleDataSource
		{
			public WheelDataSource[] WheelData;
			public SensorDataSource[] SensorData;
			public BinaryRangeSource[] IgnitionState;
			public BinaryRangeSource[] PowerState;
			public MotionDataSource[] MotionData;
			public PositionDataSource[] PositionData;
			public DiagnosticWheelData[] diagnosticWheelData;
			public MotionMetrics Metrics;
		}

		/// <summary>
		/// These time fields are shared by every sample. Resume is false for the first sample of a
		/// chain and for the first sample after a power cycle. In the vehicle scope such a sample
		/// also gets PrevTime equal to its own Time; otherwise PrevTime is the Time of the previous
		/// sample in the same chain.
		/// </summary>
		public class DataSource
		{
			public UInt32 Time;
			public UInt32 PrevTime;
			public bool Resume;
		}

		/// <summary>
		/// Holds one stored sample of one wheel position. SensorRef is the index of the
		/// SensorStatus range of the same position that was open when the sample was read.
		/// MaxTemperature and MaxTemperatureLimit include a +40 offset for every record type except
		/// LEGACY_LTYPE.
		/// </summary>
		public class SensorDataSource : DataSource
		{
            public int SensorRef;
			public bool Internal;
			public byte Position;
			public byte ColdPressure;
			public byte MaxPressure;
			public byte MinPressure;
			public Int32 MaxTemperature;
			public byte MaxPressureLimit;
			public byte MinPressureLimit;
			public byte ColdPressureLimit;
			public Int32 MaxTemperatureLimit;
			public bool PressureAlertEnabled;
			public bool TemperatureAlertEnabled;
			public bool UseColdPressureAlerts;
			public bool MaxPressureAlert;
			public bool MinPressureAlert;
			public bool MaxTemperatureAlert;
			public bool SensorError;
			public bool BatteryLow;
		}

		/// <summary>
		/// Holds a GPS fix decoded from a GPSPOS_ETYPE record; these are stored only when
		/// LoadAllScopes is given includeGPS.
		/// </summary>
		public class PositionDataSource : DataSource
		{
			public BelmeLor.Coms.Command.GPSData Position;
		}

		/// <summary>
		/// Holds the motion summary of a GPSMOV_ETYPE record. TotalTraveledKM is derived from the
		/// motion seconds and the average speed rather than read from the log.
		/// </summary>
		public class MotionDataSource : DataSource
		{
			public UInt32 TotalFixSeconds;
			public UInt32 TotalMotionSeconds;
			public byte MaxSpeedKPH;
			public byte AverageSpeedKPH;
			public float TotalTraveledKM;
		}

        /// <summary>
        /// Groups diagnostic samples. In LoadVehicleScope there is one instance per SensorStatus
        /// range, carrying that range's Start and End. In LoadDiagnosticScope there is one per
        /// wheel position, collecting the samples of all its ranges and leaving Start and End at
        /// zero.
        /// </summary>
        public class DiagnosticWheelData
        {
            public UInt32 Start;
            public UInt32 End;
            public int wheelPos;
            public SensorDiagnosticSource[] sensorDiagnostic;
        }

		/// <summary>
		/// Holds a sample from an STDSUP_ETYPE record. RXCount is rescaled to receptions per hour
		/// after loading. lifeTxCount stays -1 unless an STDSUP2_ETYPE record with the same time
		/// and full sensor ID arrives while this is still the latest sample.
		/// </summary>
		public class SensorDiagnosticSource : DataSource
		{
			public UInt32 sensorID;
			public byte voltage;
			public byte RSSI;
			public UInt16 RXCount;
			public byte MaxPressureLimit;
			public byte MinPressureLimit;
			public byte MaxTemperatureLimit;
			public int lifeTxCount = -1;
		}

		/// <summary>
		/// Holds the largest values seen over all GPSMOV_ETYPE records. They are updated only in
		/// the filling pass, so each record counts once.
		/// </summary>
		public class MotionMetrics
		{
			public Int32 MaxMotionSeconds;
			public Int32 MaxMaxSpeed;
			public Int32 MaxAvgSpeed;
			public Single MaxTotKM;
		}

		public class AlertMetrics
		{
			public TimeSpan MaxPressureAlertTime;
			public TimeSpan ColdPressureAlertTime;
			public TimeSpan MinPressureAlertTime;
			public TimeSpan MaxTemperatureAlertTime;
		}

		/// <summary>
		/// Holds a time range with a value. For SensorStatus the value is the sensor ID, Start is
		/// the time the sensor-enabled flag first appeared with that ID, and End is the last record
		/// time that flag was seen.
		/// </summary>
		public class ValueRangeSource<T>
		{
			public UInt32 Start;
			public UInt32 End;
			public T Value;
		}

		/// <summary>
		/// Holds a plain time range with no value, used for ignition, power, low-battery and
		/// sensor-error spans.
		/// </summary>
		public struct BinaryRangeSource
		{
			public UInt32 Start;
			public UInt32 End;
		}

		/// <summary>
		/// Returns true for log versions above 11, where record byte 7 is the minimum pressure
		/// limit. At version 11 or below that byte is the cold pressure limit, and the other limit
		/// is derived from it.
		/// </summary>
		public bool isMinPressureLimitAvailable {
			get {
				return this.iDataLog.LogInfo.version <= 11 ? false : true;
			}
		}

		public struct SensorSummaryData
		{
			public byte WheelPos;
			public DateTime StartTime;
			public DateTime EndTime;
			public UInt16 SensorID;
			public UInt32 SampleCount;
			public byte AvgColdPressure;
			public byte MeanColdPressure;
			public byte MaxPressure;
			public int AvgTemperature;
			public int MeanTemperature;
			public int MaxTemperature;
		}

		/// <summary>
		/// Starts at UInt32.MaxValue so the first accepted record lowers it. The loaders only ever
		/// lower it and only ever raise iEndTime, so repeated passes over the same records leave
		/// the same bounds.
		/// </summary>
		private UInt32 iStartTime = UInt32.MaxValue;
		public DateTime StartTime
		{
			get { return DataConv.Y2KOToDate(iStartTime); }
		}

		private UInt32 iEndTime;
		public DateTime EndTime
		{
			get { return DataConv.Y2KOToDate(iEndTime); }
		}

		public TimeSpan Span
		{
			// Subtracts unsigned seconds. With no accepted record, iEndTime is 0 and iStartTime is
			// UInt32.MaxValue, so in an unchecked context the difference wraps to 1 second.
			get { return TimeSpan.FromSeconds(iEndTime - iStartTime); }
		}

		// Diagnostic Variables
		private uint[][] diagSensorIDs;
		/// <summary>
		/// Both arrays are indexed [wheel position][SensorStatus range index] and built by
		/// LoadVehicleScope. diagSensorIDs holds each range's sensor ID and diagSensorData its
		/// samples, which LoadDiagnosticScope later merges per position.
		/// </summary>
		private DiagnosticWheelData[][] diagSensorData;

		/// <summary>
		/// Throws when the cache is null, because every loader reads record bytes from it. Only
		/// WheelData, diagnosticWheelData and Metrics are allocated here, and the loaders rely on
		/// WheelData having LogInfo.tPosSize entries.
		/// </summary>
		public DataLogCore(DataLog datalog)
		{
			iDataLog = datalog;

			if (iDataLog.Cache == null) {
				throw new Exception("Cannot process uncached datalog");
			}

			iDataSource.WheelData = new WheelDataSource[iDataLog.LogInfo.tPosSize];
			iDataSource.diagnosticWheelData = new DiagnosticWheelData[iDataLog.LogInfo.tPosSize];
			iDataSource.Metrics = new MotionMetrics();
		}

		/// <summary>
		/// The call order is required. PrepLogData first blanks or re-flags records that the later
		/// passes rely on. LoadVehicleScope reads the SensorStatus ranges built by LoadWheelScopes,
		/// and LoadDiagnosticScope reads the diagSensorData built by LoadVehicleScope. includeGPS
		/// controls only whether GPSPOS_ETYPE records are kept.
		/// </summary>
		public void LoadAllScopes(bool includeGPS)
		{
			PrepLogData();
			LoadWheelScopes();
			LoadVehicleScope(includeGPS);
			LoadDiagnosticScope();
		}

		/// <summary>
		/// Drops the references to the loaded results. The constructor is the only place that
		/// allocates WheelData, so LoadAllScopes needs a new instance after this call.
		/// diagSensorIDs, diagSensorData and the time bounds are left as they are.
		/// </summary>
		public void ReleaseAllScopes()
		{
			iDataSource.WheelData = null;
			iDataSource.diagnosticWheelData = null;
			iDataSource.Metrics = null;
			iDataSource.IgnitionState = null;
			iDataSource.PowerState = null;
			iDataSource.MotionData = null;
			iDataSource.PositionData = null;
			iDataSource.SensorData = null;
		}

		/// <summary>
		/// Edits the cached records in place before any loader reads them. It first blanks records
		/// whose time is out of order, then sets the power-cycle bit on sensor records that share
		/// the time of a power-cycle record.
		/// </summary>
		private void PrepLogData()
		{
			int recordOffset = 0;
			UInt32 recordTime = 0;
			UInt32 prevRecordTime = 0;
			UInt32 nowY2KO = DataConv.DateToY2KO(DateTime.UtcNow);
			UInt32 recordTimeMin = DataConv.DateToY2KO(new DateTime(2012, 01, 01));

			// Filter out Bad Time Stamps
			while (recordOffset < iDataLog.Cache.Length) {
				// A byte 15 of 1 marks a used slot. A record whose time is before the last kept
				// time, or after the current UTC time, has all 16 bytes cleared; that also clears
				// byte 15, so every later loop skips it. prevRecordTime moves only on kept
				// records. Example: times 100, 90, 120 keep 100 and 120 and blank 90.
				if (iDataLog.Cache[recordOffset + 15] == 1) {
					bool override_flag = false;
					UInt32 tmpRecordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
					if (tmpRecordTime < prevRecordTime || tmpRecordTime > nowY2KO) {
						override_flag = true;
					} else {
						prevRecordTime = tmpRecordTime;
					}
					if (override_flag) {
						for(int i=0; i<16; i++)
							iDataLog.Cache[recordOffset + i] = 0;
					}
				}
				recordOffset += DataLog.DATALOG_ITEM_SIZE;
			}

			// Correct Pwr Cycles w/o Pwrcycle bits
			recordOffset = 0;
			// This second scan covers non-extended records only. A record with PWRCYCLE_BIT stores
			// its time, and any later record with that same time but without the bit gets the bit
			// set and written back at offset 9. Example: three records stamped 500, where only the
			// first carries the bit, all end up with it, so LoadVehicleScope treats them as one
			// power-cycle group.
			prevRecordTime = 0;
			while (recordOffset < iDataLog.Cache.Length) {
				if (iDataLog.Cache[recordOffset + 15] == 1) {
					UInt16 recordFlags = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 9);
					recordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
					if ((recordFlags & PTYPE_FIELD) != EXTEND_LTYPE) {
						if ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT) {
							prevRecordTime = recordTime;
						}
						if (recordTime == prevRecordTime && (recordFlags & PWRCYCLE_BIT) != PWRCYCLE_BIT) {
							recordFlags |= PWRCYCLE_BIT;
							DataConv.Short2Byte(recordFlags, ref iDataLog.Cache, recordOffset + 9);
						}
					}
				}
				recordOffset += DataLog.DATALOG_ITEM_SIZE;
			}
		}

		/// <summary>
		/// Builds the vehicle-wide scopes and places the diagnostic samples. It needs
		/// LoadWheelScopes to have filled every position's SensorStatus first. An empty cache
		/// leaves everything unset.
		/// </summary>
		private void LoadVehicleScope(bool includeGPS)
		{
			if (iDataLog.Cache.Length == 0) {
				return;
			}

            // Creates one diagnostic holder per SensorStatus range, copying the range's sensor ID
            // and time span. Each STDSUP_ETYPE record is later given to every range whose low 16
            // ID bits and time span match it. diagSamples counts samples per range and is reset at
            // the start of each pass.
            diagSensorIDs = new uint[this.iDataSource.WheelData.Length][];
            diagSensorData = new DiagnosticWheelData[this.iDataSource.WheelData.Length][];
            int[][] diagSamples = new int[this.iDataSource.WheelData.Length][];

            for (int i = 0; i < this.iDataSource.WheelData.Length; i++)
            {
                if (this.iDataSource.WheelData[i].SensorStatus != null)
                {
                    diagSensorIDs[i] = new uint[this.iDataSource.WheelData[i].SensorStatus.Length];
                    diagSensorData[i] = new DiagnosticWheelData[this.iDataSource.WheelData[i].SensorStatus.Length];
                    diagSamples[i] = new int[this.iDataSource.WheelData[i].SensorStatus.Length];

                    for (int j = 0; j < this.iDataSource.WheelData[i].SensorStatus.Length; j++)
                    {
                        diagSensorIDs[i][j] = this.iDataSource.WheelData[i].SensorStatus[j].Value;
                        diagSensorData[i][j] = new DiagnosticWheelData();
                        diagSensorData[i][j].wheelPos = i;
                        diagSensorData[i][j].Start = this.iDataSource.WheelData[i].SensorStatus[j].Start;
                        diagSensorData[i][j].End = this.iDataSource.WheelData[i].SensorStatus[j].End;
                    }
                }
                else
                {
                    diagSensorIDs[i] = new uint[0];
                    diagSensorData[i] = new DiagnosticWheelData[0];
                }
            }

			// Get Scope Counts on First Pass, Data on Second
			for (int iScopePass = 0; iScopePass < 2; iScopePass++) {
				// Pass 0 only counts ignition ranges, power ranges, motion and position records,
				// and diagnostic samples per range, then sizes the arrays. Pass 1 repeats the same
				// walk and writes into those arrays. Any branch must count the same way in both
				// passes, or the writes would run past the allocated length.
				int tmpIgnOn = 0;
				int tmpTSenseOn = 0;
				int tmpMotion = 0;
				int tmpPositionIdx = 0;
				bool tmpResume = false;
				UInt32 tmpPrevTime = 0;
				bool tmpResumeSensor = false;
				UInt32 tmpPrevSensorTime = 0;
				bool tmpResumeDiag = false;

				int recordOffset = 0;
				bool tmpIgnition = false;
				UInt32 tmpIgnStart = 0;
				UInt32 tmpIgnEnd = 0;
				bool tmpResumePowerCycle = false;
				// tmpTimer holds the time of the latest sensor record outside a power-cycle group.
				// It starts at the first slot's time, so a power cycle at the very start creates
				// no PowerState range. tmpTimerPwrCycle is the time of the current or latest
				// power-cycle group.
				UInt32 tmpTimer = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
				UInt32 tmpTimerPwrCycle = 0;
                uint diagBlockID = 0;

				UInt32 recordTime = 0;
				UInt32 prevRecordTime = 0;
                // latestSensorDiagnostic is the most recent diagnostic sample written in pass 1;
                // an STDSUP2_ETYPE record can attach lifeTxCount to it. at_temp_status holds the
                // last STDSUP3_ETYPE word.
                SensorDiagnosticSource latestSensorDiagnostic = null;
                UInt32 at_current_a20_sensor_id = 0;
                ushort at_temp_status = 0;
                for (int i = 0; i < diagSamples.Length; i++)
                {
                    for (int j = 0; j < diagSamples[i].Length; j++)
                    {
                        diagSamples[i][j] = 0;
                    }
                }

				UInt32 nowY2KO = DataConv.DateToY2KO(DateTime.UtcNow);

				// For Each Record, Update Valid Scopes
				while (recordOffset < iDataLog.Cache.Length) {
					if (iDataLog.Cache[recordOffset + 15] == 1) {
						ushort recordFlags = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 9);
						recordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);

						// Repeats the out-of-order and future-time filter, because this pass keeps
						// its own prevRecordTime. Every accepted record, extended ones included,
						// widens the start and end bounds.
						if (recordTime < prevRecordTime || recordTime > nowY2KO) {
							recordOffset += DataLog.DATALOG_ITEM_SIZE;
							continue;
						}
						if (recordTime < iStartTime) {
							iStartTime = recordTime;
						}
						if (recordTime > iEndTime) {
							iEndTime = recordTime;
						}
						prevRecordTime = recordTime;

						if ((recordFlags & PTYPE_FIELD) == EXTEND_LTYPE) {
							switch (recordFlags & ETYPE_FIELD) {
								case GPSPOS_ETYPE:
									// Positions are counted only when includeGPS is set, so with
									// it false PositionData is an empty array.
									if (includeGPS == false)
										break;
									// Additional Data Setup
									if (iScopePass == 1) {
										// Each position chains to the previous position's time
										// through tmpPrevTime until a power-cycle record clears
										// tmpResume.
										iDataSource.PositionData[tmpPositionIdx] = new PositionDataSource();
										iDataSource.PositionData[tmpPositionIdx].Time = recordTime;
										iDataSource.PositionData[tmpPositionIdx].Position = DataConv.ByteToGPSStruct(iDataLog.Cache, recordOffset);
										iDataSource.PositionData[tmpPositionIdx].Resume = tmpResume;
										if (tmpResume) {
											iDataSource.PositionData[tmpPositionIdx].PrevTime = tmpPrevTime;
										}
										else {
											iDataSource.PositionData[tmpPositionIdx].PrevTime = iDataSource.PositionData[tmpPositionIdx].Time;
										}
										tmpPrevTime = iDataSource.PositionData[tmpPositionIdx].Time;

										tmpResume = true;
									} // end Additional Data Setup

									tmpPositionIdx++;
									break;
								case GPSMOV_ETYPE:
									// Additional Data Setup
									if (iScopePass == 1) {
										iDataSource.MotionData[tmpMotion] = new MotionDataSource();
										iDataSource.MotionData[tmpMotion].Time = recordTime;
										// Bytes 0-1 and 2-3 hold the fix and motion seconds; bytes
										// 6 and 7 hold the maximum and average speed in km/h.
										iDataSource.MotionData[tmpMotion].TotalFixSeconds = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset);
										iDataSource.MotionData[tmpMotion].TotalMotionSeconds = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 2);
										iDataSource.MotionData[tmpMotion].MaxSpeedKPH = iDataLog.Cache[recordOffset + 6];
										iDataSource.MotionData[tmpMotion].AverageSpeedKPH = iDataLog.Cache[recordOffset + 7];
										// Distance is motion time multiplied by average speed,
										// divided by 3600 seconds per hour. For example, 1800 s at
										// 60 km/h gives 108000 / 3600 = 30 km. The product is
										// formed in unsigned integer arithmetic before the float
										// division.
										iDataSource.MotionData[tmpMotion].TotalTraveledKM = (Single)(iDataSource.MotionData[tmpMotion].TotalMotionSeconds * iDataSource.MotionData[tmpMotion].AverageSpeedKPH) / 3600.0f;
										
										// These are running maxima over the filling pass only.
										// MaxMotionSeconds is compared as long because its source
										// field is unsigned.
										iDataSource.Metrics.MaxMaxSpeed = Math.Max(iDataSource.Metrics.MaxMaxSpeed, iDataSource.MotionData[tmpMotion].MaxSpeedKPH);
										iDataSource.Metrics.MaxAvgSpeed = Math.Max(iDataSource.Metrics.MaxAvgSpeed, iDataSource.MotionData[tmpMotion].AverageSpeedKPH);
										iDataSource.Metrics.MaxTotKM = Math.Max(iDataSource.Metrics.MaxTotKM, iDataSource.MotionData[tmpMotion].TotalTraveledKM);
										iDataSource.Metrics.MaxMotionSeconds = (Int32)Math.Max((long)iDataSource.Metrics.MaxMotionSeconds, (long)iDataSource.MotionData[tmpMotion].TotalMotionSeconds);

										// Motion records keep a chain separate from positions,
										// through tmpResumeSensor and tmpPrevSensorTime.
										iDataSource.MotionData[tmpMotion].Resume = tmpResumeSensor;
										if (tmpResumeSensor) {
											iDataSource.MotionData[tmpMotion].PrevTime = tmpPrevSensorTime;
										}
										else {
											iDataSource.MotionData[tmpMotion].PrevTime = iDataSource.MotionData[tmpMotion].Time;
										}
                                        tmpPrevSensorTime = iDataSource.MotionData[tmpMotion].Time;

										tmpResumeSensor = true;
									} // end Additional Data Setup
									tmpMotion++;
									break;
                                case STDSUP_ETYPE:
                                    // The sensor ID in bytes 0-1 has only 16 bits, so it is
                                    // matched against the low 16 bits of each range's ID. Only
                                    // ranges whose Start-to-End span contains the record time take
                                    // the sample, and one record lands in every range that
                                    // matches.
                                    at_current_a20_sensor_id = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);

                                    // Diagnostic Data Interpretation
                                    if (iScopePass == 1)
                                    {
                                        for (int i = 0; i < this.iDataSource.WheelData.Length; i++)
                                        {
                                            for (int j = 0; j < this.diagSensorData[i].Length; j++)
                                            {
                                                if ((this.diagSensorIDs[i][j] & 0xFFFF) == at_current_a20_sensor_id &&
                                                    diagSensorData[i][j].Start <= recordTime && recordTime <= diagSensorData[i][j].End)
                                                {
                                                    // Pass 1 writes into the slot given by the per-range
                                                    // counter, which pass 0 sized exactly.
                                                    int pos = diagSamples[i][j];
                                                    this.diagSensorData[i][j].sensorDiagnostic[pos]
                                                        = new SensorDiagnosticSource();
                                                    diagSensorData[i][j].sensorDiagnostic[pos].Time = recordTime;
                                                    diagSensorData[i][j].sensorDiagnostic[pos].sensorID = diagSensorIDs[i][j];
                                                    // Bytes 2 and 3 hold voltage and RSSI, bytes 4-5 the
                                                    // reception count, and bytes 6 to 8 the limits.
                                                    diagSensorData[i][j].sensorDiagnostic[pos].voltage = iDataLog.Cache[recordOffset + 2];
                                                    diagSensorData[i][j].sensorDiagnostic[pos].RSSI = iDataLog.Cache[recordOffset + 3];
                                                    diagSensorData[i][j].sensorDiagnostic[pos].RXCount = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 4);
                                                    diagSensorData[i][j].sensorDiagnostic[pos].MaxPressureLimit = iDataLog.Cache[recordOffset + 6];
                                                    diagSensorData[i][j].sensorDiagnostic[pos].MinPressureLimit = iDataLog.Cache[recordOffset + 7];
                                                    diagSensorData[i][j].sensorDiagnostic[pos].MaxTemperatureLimit = iDataLog.Cache[recordOffset + 8];
                                                    // When the range already has a sample and no power
                                                    // cycle intervened, the raw count becomes receptions
                                                    // per hour over the gap since that sample, but only
                                                    // for gaps over 60 seconds. Example: 30 receptions
                                                    // 600 s after the previous sample give 30 * 3600 /
                                                    // 600 = 180. A gap of 60 s or less, or a count of 0,
                                                    // gives 0.
                                                    if (pos > 0 && tmpResumeDiag == true)
                                                    {
                                                        diagSensorData[i][j].sensorDiagnostic[pos].PrevTime = diagSensorData[i][j].sensorDiagnostic[pos - 1].Time;
                                                        long dur = (long)(diagSensorData[i][j].sensorDiagnostic[pos].Time - diagSensorData[i][j].sensorDiagnostic[pos].PrevTime);
                                                        if(dur > 60 && diagSensorData[i][j].sensorDiagnostic[pos].RXCount > 0)
                                                            diagSensorData[i][j].sensorDiagnostic[pos].RXCount = (ushort)((diagSensorData[i][j].sensorDiagnostic[pos].RXCount * 3600) / dur);
                                                        else
                                                            diagSensorData[i][j].sensorDiagnostic[pos].RXCount = 0;
                                                        diagSensorData[i][j].sensorDiagnostic[pos].Resume = tmpResumeDiag;
                                                    }
                                                    else
                                                    {
                                                        // A range's first sample, or any sample taken while
                                                        // the shared resume flag is off, has no gap to scale
                                                        // by, so RXCount is 0 and PrevTime is its own Time.
                                                        // tmpResumeDiag is one flag shared by all ranges, so
                                                        // once it is set, the first sample of another range
                                                        // also gets Resume true.
                                                        diagSensorData[i][j].sensorDiagnostic[pos].RXCount = 0;
                                                        diagSensorData[i][j].sensorDiagnostic[pos].PrevTime = diagSensorData[i][j].sensorDiagnostic[pos].Time;
                                                        diagSensorData[i][j].sensorDiagnostic[pos].Resume = tmpResumeDiag;
                                                        tmpResumeDiag = true;
                                                    }
                                                    diagSamples[i][j]++;
                                                    latestSensorDiagnostic = diagSensorData[i][j].sensorDiagnostic[pos];
                                                }
                                            }
                                        }
                                    }
                                    else if (iScopePass == 0)
                                    {
                                        // In the counting pass the match is the same as above, but
                                        // it only increments the range's sample count.
                                        for (int i = 0; i < this.iDataSource.WheelData.Length; i++)
                                        {
                                            for (int j = 0; j < this.diagSensorIDs[i].Length; j++)
                                            {
                                                if ((this.diagSensorIDs[i][j] & 0xFFFF) == at_current_a20_sensor_id &&
                                                    diagSensorData[i][j].Start <= recordTime && recordTime <= diagSensorData[i][j].End)
                                                {
                                                    diagSamples[i][j]++;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case STDSUP3_ETYPE:
                                    // Keeps the latest status word, which is read when the next
                                    // STDSUP2_ETYPE record sets lifeTxCount.
                                    at_temp_status = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);
                                    break;
                                case STDSUP2_ETYPE:
                                    // Forms the full sensor ID: the Byte2Short value of bytes 0-1
                                    // gives the low 16 bits, and byte 3, unless it is 0xFF,
                                    // supplies bits 16 to 23. Example: 0x1234 with byte 3 = 0x05
                                    // gives 0x051234.
                                    diagBlockID = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);
                                    if (iDataLog.Cache[recordOffset + 3] != 0xFF)
                                    {
                                        diagBlockID = diagBlockID | ((uint)(iDataLog.Cache[recordOffset + 3]) << 16);
                                    }
                                    if (latestSensorDiagnostic != null)
                                    {
                                        // lifeTxCount is taken from byte 2 only when the record
                                        // matches the latest diagnostic sample in both time and
                                        // full sensor ID, and it is doubled when at_temp_status
                                        // lies between 1 and 8325. In pass 0
                                        // latestSensorDiagnostic stays null, so nothing is set
                                        // there.
                                        if (latestSensorDiagnostic.Time == recordTime && latestSensorDiagnostic.sensorID == diagBlockID)
                                        {
                                            latestSensorDiagnostic.lifeTxCount = iDataLog.Cache[recordOffset + 2];
                                            if (at_temp_status > 0 && at_temp_status < 8326)
                                            {
                                                latestSensorDiagnostic.lifeTxCount *= 2;
                                            }
                                        }
                                    }
                                    break;
								default:
									break;
							}
						}
						else {
							// Ignition Scope
							if (tmpIgnition) {
								// An open ignition range ends either on a record without
								// IGNITION_BIT, which closes it at that record's time, or on a
								// power-cycle record.
								if (((recordFlags & IGNITION_BIT) == 0) || ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT)) {
									if ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT) {
										// At the first record of a power-cycle group, tmpTimer
										// still holds the last sensor record time before it, so
										// the range ends there. Later records of the same group
										// find tmpTimer equal to tmpTimerPwrCycle and close
										// nothing; the open range then restarts at the group time
										// if ignition is on, or is dropped uncounted. Example:
										// ignition records at 100 and 110, then a power cycle at
										// 900, give the range 100 to 110.
										if (tmpTimer != 0 && tmpTimer != tmpTimerPwrCycle) {
											if (iScopePass == 1) {
												iDataSource.IgnitionState[tmpIgnOn].Start = tmpIgnStart;
												iDataSource.IgnitionState[tmpIgnOn].End = tmpTimer;
											}
											tmpIgnOn++;
											tmpIgnition = false;
										}

										if ((recordFlags & IGNITION_BIT) == IGNITION_BIT) {
											tmpIgnition = true;
											tmpIgnStart = recordTime;
											tmpIgnEnd = recordTime;
										}
										else {
											tmpIgnition = false;
										}
									}
									else {
										if (iScopePass == 1) {
											iDataSource.IgnitionState[tmpIgnOn].Start = tmpIgnStart;
											iDataSource.IgnitionState[tmpIgnOn].End = recordTime;
										}
										tmpIgnOn++;
										tmpIgnition = false;
									}
								}
								else {
									// Ignition is still on, so the range extends to this record.
									tmpIgnEnd = recordTime;
								}
							}
							else if ((recordFlags & IGNITION_BIT) == IGNITION_BIT) {
								// Opens a range at this record when ignition comes on while no
								// range is open.
								tmpIgnition = true;
								tmpIgnStart = recordTime;
								tmpIgnEnd = recordTime;
							}
							
							// Records sharing one power-cycle time form a group, and the first
							// record with a different time ends it.
							if (tmpResumePowerCycle && tmpTimerPwrCycle != recordTime) {
								tmpResumePowerCycle = false;
								tmpTimer = tmpTimerPwrCycle;
							}

							if (tmpResumePowerCycle == false)
							{
								// A new power-cycle record starts a group. If an earlier sensor
								// record exists at a different time, it also stores a PowerState
								// range from that record's time to the power-cycle time. Example:
								// sensor records at 500 and 510 followed by a power cycle at 900
								// give the range 510 to 900.
								if ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT) {
									tmpTimerPwrCycle = recordTime;
									tmpResumePowerCycle = true;

									if (tmpTimer != 0 && tmpTimer != tmpTimerPwrCycle) {
										// Additional Data Setup
										if (iScopePass == 1) {
											iDataSource.PowerState[tmpTSenseOn].Start = tmpTimer;
											iDataSource.PowerState[tmpTSenseOn].End = tmpTimerPwrCycle;
										} // end Additional Data Setup
										tmpTSenseOn++;
									}
								}
								// Outside a group, every sensor record moves tmpTimer forward, so
								// it always holds the latest such time for the next range end.
								tmpTimer = recordTime;
							}

							// Invalidate Any State
							if ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT) {
								// A power cycle breaks the GPS, motion and diagnostic chains, so
								// the next sample of each starts with Resume false.
								tmpResume = false;
								tmpResumeSensor = false;
								tmpResumeDiag = false;
							}
						}
					}
					recordOffset += DataLog.DATALOG_ITEM_SIZE;
				}
				// An ignition range still open at the end of the log closes at the time of its
				// last ignition-on record.
				if (tmpIgnition) {
					if (iScopePass == 1) {
						iDataSource.IgnitionState[tmpIgnOn].Start = tmpIgnStart;
						iDataSource.IgnitionState[tmpIgnOn].End = tmpIgnEnd;
					}
					tmpIgnOn++;
				}

				// Attach Diagnostic Status
                if (iScopePass == 0)
                {
                    // After counting, the arrays are sized exactly, and pass 1 then fills them in
                    // the same order.
                    iDataSource.IgnitionState = new BinaryRangeSource[tmpIgnOn];
                    iDataSource.PowerState = new BinaryRangeSource[tmpTSenseOn];
                    iDataSource.MotionData = new MotionDataSource[tmpMotion];
                    iDataSource.PositionData = new PositionDataSource[tmpPositionIdx];
                    for (int main = 0; main < diagSensorData.Length; main++)
                    {
                        for (int sub = 0; sub < diagSensorData[main].Length; sub++)
                        {
                            diagSensorData[main][sub].sensorDiagnostic = new SensorDiagnosticSource[diagSamples[main][sub]];
                        }
                    }
                }
			} // End For Each Pass
		}

		/// <summary>
		/// Builds per-position sensor-ID ranges, samples and low-battery ranges from non-extended
		/// records whose byte 2, the wheel position, is below LogInfo.tPosSize; records with a
		/// larger position are skipped. Extended records only supply the full sensor ID and the
		/// cold-inflation settings used for the samples that follow.
		/// </summary>
		private void LoadWheelScopes()
		{
			if (iDataLog.Cache.Length == 0) {
				return;
			}

			// This is per-position state. multiStatusRef, batteryStatusRef and sensorsOn count
			// finished ranges and samples, and also index the pass 1 writes. The Start, End and
			// Time arrays hold the open ranges, and tmpResume records whether the position's
			// sensor was enabled on its previous record.
			int[] multiStatusRef = new int[iDataLog.LogInfo.tPosSize];
			int[] batteryStatusRef = new int[iDataLog.LogInfo.tPosSize];
			int[] sensorsOn = new int[iDataLog.LogInfo.tPosSize];
			bool[] curHasMultiStatus = new bool[iDataLog.LogInfo.tPosSize];
			UInt32[] multiStatusStart = new uint[iDataLog.LogInfo.tPosSize];
			UInt32[] multiStatusEnd = new uint[iDataLog.LogInfo.tPosSize];
			UInt32[] multiStatusTime = new uint[iDataLog.LogInfo.tPosSize];
			bool[] curLowBatt = new bool[iDataLog.LogInfo.tPosSize];
			UInt32[] batteryStatusStart = new uint[iDataLog.LogInfo.tPosSize];
			UInt32[] batteryStatusEnd = new uint[iDataLog.LogInfo.tPosSize];
			bool[] tmpResume = new bool[iDataLog.LogInfo.tPosSize];

			// Get Scope Counts on First Pass, Data on Second
			for (int iScopePass = 0; iScopePass < 2; iScopePass++) {
				// All state is cleared for each pass so that pass 1 reproduces pass 0's counts
				// exactly.
				Array.Clear(multiStatusRef, 0, multiStatusRef.Length);
				Array.Clear(batteryStatusRef, 0, batteryStatusRef.Length);
				Array.Clear(sensorsOn, 0, sensorsOn.Length);
				Array.Clear(curHasMultiStatus, 0, curHasMultiStatus.Length);
				Array.Clear(multiStatusStart, 0, multiStatusStart.Length);
				Array.Clear(multiStatusEnd, 0, multiStatusEnd.Length);
				Array.Clear(multiStatusTime, 0, multiStatusTime.Length);
				Array.Clear(curLowBatt, 0, curLowBatt.Length);
				Array.Clear(batteryStatusStart, 0, batteryStatusStart.Length);
				Array.Clear(batteryStatusEnd, 0, batteryStatusEnd.Length);
				Array.Clear(tmpResume, 0, tmpResume.Length);
				int sensorDataCnt = 0;
				UInt32 nowY2KO = DataConv.DateToY2KO(DateTime.UtcNow);
				UInt32 tmpPrevStatusTime = 0;
				UInt32 badTimeStampCnt = 0;

				UInt32 tmpSensorID = 0;
				UInt32 tmpAt20SensorID = 0;
				bool SensorHistoryPass = true;

				int recordOffset = 0;
				// prevRecordTime and tmpPrevTime start at the first slot's time and drive the
				// PrevTime of stored samples; prevRecordTime2 is the separate order filter. The
				// cold-inflation formula and base temperature default to Dry and 20 until an
				// STDSUP3_ETYPE record sets them.
				UInt32 recordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
				UInt32 prevRecordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
				UInt32 prevRecordTime2 = 0;
				UInt32 tmpPrevTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);
				DataConv.ColdInflFormula g_formula = DataConv.ColdInflFormula.Dry;
				int g_temp = 20;
				bool tmpResumePressure = false;

				// For Each Record, Update Valid Scopes
				while (recordOffset < iDataLog.Cache.Length) {
					if (iDataLog.Cache[recordOffset + 15] == 1) {
						ushort recordFlags = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 9);
						recordTime = DataConv.Byte2Long(ref iDataLog.Cache, recordOffset + 11);

						// Only records that are not earlier than the last accepted one and not in
						// the future are used.
						if (recordTime >= prevRecordTime2 && recordTime <= nowY2KO) {
							prevRecordTime2 = recordTime;

							if ((recordFlags & PTYPE_FIELD) == EXTEND_LTYPE) {
								switch (recordFlags & ETYPE_FIELD) {
									case STDSUP2_ETYPE:
										// Builds the full sensor ID as in the vehicle scope, with
										// byte 3, unless 0xFF, adding bits 16 to 23. Its time lets
										// a sensor record stamped with the same time adopt the
										// full ID.
										tmpAt20SensorID = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);
										if (iDataLog.Cache[recordOffset + 3] != 0xFF)
										{
											tmpAt20SensorID = tmpAt20SensorID | ((uint)(iDataLog.Cache[recordOffset + 3]) << 16);
										}
										tmpPrevStatusTime = recordTime;
										break;
									case STDSUP_ETYPE:
										break;
									case STDSUP3_ETYPE:
										DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);
										// Byte 2 encodes both the cold-inflation formula and its
										// base temperature, which apply to all samples that
										// follow.
										g_formula = DataConv.decodeColdFormula(iDataLog.Cache[recordOffset + 2]);
										g_temp = DataConv.decodeColdBaseTemp(iDataLog.Cache[recordOffset + 2]);
										break;
									default:
										break;
								}
							} else {
								UInt32 sensorRef = iDataLog.Cache[recordOffset + 2];

								SensorHistoryPass = sensorRef < iDataLog.LogInfo.tPosSize;
								if (SensorHistoryPass)
                                {
                                    if (recordTime < iStartTime)
                                    {
                                        iStartTime = recordTime;
                                    }
                                    if (recordTime > iEndTime)
                                    {
                                        iEndTime = recordTime;
                                    }

                                    // Transition Scope
                                    tmpSensorID = DataConv.Byte2Short(ref iDataLog.Cache, recordOffset + 0);
									// The record carries only 16 ID bits. A matching STDSUP2_ETYPE
									// record with the same time supplies the full ID; failing
									// that, a match with the low bits of the position's current
									// range ID keeps that full ID, so an extended ID persists
									// across records.
									if (tmpPrevStatusTime == recordTime) {
										if (tmpSensorID == (tmpAt20SensorID & 0xFFFF)) {
											tmpSensorID = tmpAt20SensorID;
										}
									}
									else {
										if (tmpSensorID == (multiStatusEnd[sensorRef] & 0xFFFF)) {
											tmpSensorID = multiStatusEnd[sensorRef];
										}
									}

									// Transition into RF Multi-Status
									if ((recordFlags & SENSOREN_BIT) == SENSOREN_BIT) {
										// With the sensor-enabled bit set, a range opens or
										// continues. A new ID whose low 16 bits equal the stored
										// ID widens the stored ID in place without starting a new
										// range. Any other ID closes the range at the last enabled
										// time and opens one for the new ID. Example: ID 0x1234 at
										// 100 and 110, then 0x5678 at 120, closes 0x1234 for 100
										// to 110.
										if (curHasMultiStatus[sensorRef]) {
											if (multiStatusEnd[sensorRef] != tmpSensorID) {
												if (multiStatusEnd[sensorRef] == (tmpSensorID & 0xFFFF)) {
													multiStatusEnd[sensorRef] = tmpSensorID;
												}
                                                else
                                                {
                                                    if (iScopePass == 1)
                                                    {
                                                        this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]] = new ValueRangeSource<uint>();
                                                        this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].Start = multiStatusStart[sensorRef];
                                                        this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].End = multiStatusTime[sensorRef];
                                                        this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].Value = multiStatusEnd[sensorRef];
                                                    }
                                                    multiStatusRef[sensorRef]++;
                                                    curHasMultiStatus[sensorRef] = true;
                                                    multiStatusStart[sensorRef] = recordTime;
                                                    multiStatusEnd[sensorRef] = tmpSensorID;
                                                }
											}
										}
										else {
											curHasMultiStatus[sensorRef] = true;
											multiStatusStart[sensorRef] = recordTime;
											multiStatusEnd[sensorRef] = tmpSensorID;
										}
										multiStatusTime[sensorRef] = recordTime;
									}
									else if (curHasMultiStatus[sensorRef]) {
										// The sensor-enabled bit was cleared while a range was
										// open, so the range closes at the last enabled time.
										if (iScopePass == 1) {
											this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]] = new ValueRangeSource<UInt32>();
											this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].Start = multiStatusStart[sensorRef];
											this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].End = multiStatusTime[sensorRef];
											this.iDataSource.WheelData[sensorRef].SensorStatus[multiStatusRef[sensorRef]].Value = multiStatusEnd[sensorRef];
										}
										multiStatusRef[sensorRef]++;
										curHasMultiStatus[sensorRef] = false;
									}

									// Transtion into Battery Low
									if ((recordFlags & PWRCYCLE_BIT) == PWRCYCLE_BIT) {
										// A power cycle restarts the PrevTime chain at this record
										// and stops the next sample from resuming.
										prevRecordTime = recordTime;
										tmpPrevTime = prevRecordTime;
										tmpResumePressure = false;
									}
                                    if (curHasMultiStatus[sensorRef])
                                    {
                                        // Samples are stored only while a range is open and the
                                        // record has VALIDATA_BIT. Each one goes into both the
                                        // position's list and the vehicle-wide list at
                                        // sensorDataCnt.
                                        if ((recordFlags & VALIDATA_BIT) == VALIDATA_BIT)
                                        {

                                            // Additional Data Setup
                                            if (iScopePass == 1)
                                            {
                                                int tmpData = sensorsOn[sensorRef];
                                                this.iDataSource.WheelData[sensorRef].SensorData[tmpData] = iDataSource.SensorData[sensorDataCnt] = new SensorDataSource();
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].Internal = (DataConv.ID2External(tmpSensorID) ? false : true);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].Position = (byte)sensorRef;

                                                // This is the index of the range still open; it
                                                // becomes that range's index in SensorStatus when
                                                // the range closes.
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].SensorRef = multiStatusRef[sensorRef];
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].Time = recordTime;

                                                // Bytes 3, 4 and 5 hold the maximum pressure,
                                                // minimum pressure and maximum temperature; bytes 6
                                                // to 8 hold the limits.
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxPressure = iDataLog.Cache[recordOffset + 3];
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressure = iDataLog.Cache[recordOffset + 4];
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperature = iDataLog.Cache[recordOffset + 5];
                                                // Cold pressure is computed from the minimum
                                                // pressure and the temperature byte as stored,
                                                // because the +40 offset for non-legacy records is
                                                // added further down.
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].ColdPressure = (byte)DataConv.calcColdInfl(g_formula, iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressure, iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperature, g_temp);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxPressureLimit = iDataLog.Cache[recordOffset + 6];
                                                // Byte 7 is read as the minimum limit on newer logs
                                                // and as the cold limit on older ones. The other
                                                // limit is derived with the same formula and base
                                                // temperature.
                                                if (isMinPressureLimitAvailable)
                                                {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressureLimit = iDataLog.Cache[recordOffset + 7];
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].ColdPressureLimit = (byte)DataConv.CorrelatePressure(g_formula,
                                                            iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressureLimit,
                                                            iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperature,
                                                            g_temp);
                                                }
                                                else
                                                {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].ColdPressureLimit = iDataLog.Cache[recordOffset + 7];
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressureLimit = (byte)DataConv.CorrelatePressure(g_formula,
                                                            iDataSource.WheelData[sensorRef].SensorData[tmpData].ColdPressureLimit,
                                                            iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperature,
                                                            g_temp);
                                                }
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperatureLimit = iDataLog.Cache[recordOffset + 8];
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxPressureAlert = ((recordFlags & MAXPRESA_BIT) == MAXPRESA_BIT);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MinPressureAlert = ((recordFlags & MINPRESA_BIT) == MINPRESA_BIT);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperatureAlert = ((recordFlags & MAXTEMPA_BIT) == MAXTEMPA_BIT);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].PressureAlertEnabled = ((recordFlags & PALERTEN_BIT) == PALERTEN_BIT);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].TemperatureAlertEnabled = ((recordFlags & TALERTEN_BIT) == TALERTEN_BIT);
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].UseColdPressureAlerts = ((recordFlags & PTYPE_FIELD) != BCDMIN_LTYPE);

                                                // Resume needs the position to have been enabled on
                                                // its previous record and no power cycle since the
                                                // last stored sample of any position. It is also
                                                // false when more than 10800 seconds (three hours)
                                                // lie between this sample and the position's
                                                // previous one. The subtraction is unsigned and
                                                // relies on the time filter to keep times
                                                // non-decreasing.
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].Resume = (tmpResume[sensorRef] && tmpResumePressure);
                                                if (tmpData > 0 && iDataSource.WheelData[sensorRef].SensorData[tmpData].Time - iDataSource.WheelData[sensorRef].SensorData[tmpData - 1].Time > 10800u) {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].Resume = false;
                                                }
                                                iDataSource.WheelData[sensorRef].SensorData[tmpData].PrevTime = tmpPrevTime;
                                                // For every record type except LEGACY_LTYPE, 40 is
                                                // added to both the temperature reading and its
                                                // limit.
                                                if ((recordFlags & PTYPE_FIELD) != LEGACY_LTYPE) {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperature += 40;
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].MaxTemperatureLimit += 40;
                                                }

                                                // The error and low-battery counts rise only in pass
                                                // 1, so each sample counts once.
                                                if ((recordFlags & SENERROR_BIT) == SENERROR_BIT)
                                                {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].SensorError = true;
                                                    iDataSource.WheelData[sensorRef].ErrorCount++;
                                                }
                                                if ((recordFlags & LBATTERY_BIT) == LBATTERY_BIT)
                                                {
                                                    iDataSource.WheelData[sensorRef].SensorData[tmpData].BatteryLow = true;
                                                    iDataSource.WheelData[sensorRef].LowBatteryCount++;
                                                }

                                                tmpResumePressure = true;
                                            } // end Additional Data Setup

                                            // These are counted in both passes; the counts size
                                            // the position and vehicle arrays after pass 0.
                                            sensorsOn[sensorRef]++;
                                            sensorDataCnt++;
                                            // tmpPrevTime moves to the prior sample time only when
                                            // a sample brings a new time, and only after this
                                            // sample's PrevTime has been set.
                                            if (prevRecordTime != recordTime)
                                            {
                                                tmpPrevTime = prevRecordTime;
                                                prevRecordTime = recordTime;
                                            }

											// Transition into Low Battery Status Scope
											if (curLowBatt[sensorRef]) {
												// Low-battery ranges are tracked only on stored
												// samples. A range opens on the first flagged
												// sample, extends with each flagged one, and closes
												// at the last flagged time when an unflagged sample
												// arrives.
												if ((recordFlags & LBATTERY_BIT) != LBATTERY_BIT) {
													// Additional Data Setup
													if (iScopePass == 1) {
														iDataSource.WheelData[sensorRef].BatteryLowStatus[batteryStatusRef[sensorRef]].Start = batteryStatusStart[sensorRef];
														iDataSource.WheelData[sensorRef].BatteryLowStatus[batteryStatusRef[sensorRef]].End = batteryStatusEnd[sensorRef];
													} // end Additional Data Setup
													batteryStatusRef[sensorRef]++;
													curLowBatt[sensorRef] = false;
												}
												else {
													batteryStatusEnd[sensorRef] = recordTime;
												}
											}
											else if ((recordFlags & LBATTERY_BIT) == (LBATTERY_BIT)) {
												curLowBatt[sensorRef] = true;
												batteryStatusStart[sensorRef] = recordTime;
												batteryStatusEnd[sensorRef] = recordTime;
											}
										}
                                        // Whether the position was enabled on this record decides
                                        // whether its next sample may resume.
                                        tmpResume[sensorRef] = true;
                                    }
                                    else
                                    {
                                        tmpResume[sensorRef] = false;
                                    }
								}
								else {
									badTimeStampCnt++;
								}
							}
						}
					}
					recordOffset += DataLog.DATALOG_ITEM_SIZE;
				} // end while

				// End All Scopes
				for (int i = 0; i < iDataLog.LogInfo.tPosSize; i++) {
					// Ranges still open at the end of the log are closed at their last times, so
					// the counts include them.
					if (curHasMultiStatus[i]) {
						if (iScopePass == 1) {
							this.iDataSource.WheelData[i].SensorStatus[multiStatusRef[i]] = new ValueRangeSource<UInt32>();
							this.iDataSource.WheelData[i].SensorStatus[multiStatusRef[i]].Start = multiStatusStart[i];
							this.iDataSource.WheelData[i].SensorStatus[multiStatusRef[i]].End = multiStatusTime[i];
							this.iDataSource.WheelData[i].SensorStatus[multiStatusRef[i]].Value = multiStatusEnd[i];
						}
						multiStatusRef[i]++;
					}
					if (curLowBatt[i]) {
						if (iScopePass == 1) {
							iDataSource.WheelData[i].BatteryLowStatus[batteryStatusRef[i]].Start = batteryStatusStart[i];
							iDataSource.WheelData[i].BatteryLowStatus[batteryStatusRef[i]].End = batteryStatusEnd[i];
						}
						batteryStatusRef[i]++;
					}

					// Additional Data Setup
					if (iScopePass == 0) {
						// Pass 0 sizes each position's arrays from the counts, so every position
						// gets arrays, empty when nothing was seen.
						iDataSource.WheelData[i].SensorStatus = new ValueRangeSource<UInt32>[multiStatusRef[i]];
						iDataSource.WheelData[i].BatteryLowStatus = new BinaryRangeSource[batteryStatusRef[i]];
						iDataSource.WheelData[i].SensorData = new SensorDataSource[sensorsOn[i]];
					} // end Additional Data Setup
				}
				if (iScopePass == 0) {
					// The vehicle-wide list is sized to all stored samples of all positions.
					iDataSource.SensorData = new SensorDataSource[sensorDataCnt];
				}
			} // End For Each Pass
		}

		/// <summary>
		/// For each wheel position, builds a fresh diagnostic entry holding the samples of all its
		/// SensorStatus ranges in range order, and derives ErrorStatus from runs of samples flagged
		/// SensorError. It needs both earlier loaders; with an empty cache, SensorStatus and
		/// SensorData stay null and the entries get empty arrays.
		/// </summary>
		private void LoadDiagnosticScope()
		{
            List<List<SensorDiagnosticSource>> tmpDiagnosticList = new List<List<SensorDiagnosticSource>>();
            for (int i = 0; i < this.iDataSource.diagnosticWheelData.Length; i++)
            {
                this.iDataSource.diagnosticWheelData[i] = new DiagnosticWheelData();
				this.iDataSource.diagnosticWheelData[i].wheelPos = i;
                tmpDiagnosticList.Add(new List<SensorDiagnosticSource>());
				
                // Within LoadAllScopes, SensorStatus is null only when LoadWheelScopes returned
                // early, and in that case diagSensorData was never built.
                if (this.iDataSource.WheelData[i].SensorStatus != null)
                {
                    for(int j = 0; j < this.diagSensorData[i].Length; j++)
                        tmpDiagnosticList[i].AddRange(this.diagSensorData[i][j].sensorDiagnostic);
                }
                this.iDataSource.diagnosticWheelData[i].sensorDiagnostic = tmpDiagnosticList[i].ToArray();

                bool inError = false;
                BinaryRangeSource tmpRange = new BinaryRangeSource();
                List<BinaryRangeSource> sensorErrRange = new List<BinaryRangeSource>();
                if (this.iDataSource.WheelData[i].SensorData != null)
                {
                    for (int j = 0; j < this.iDataSource.WheelData[i].SensorData.Length; j++)
                    {
                        // An error run starts at the first sample with SensorError and ends at the
                        // time of the next sample without it. Example: error flags on samples at
                        // 100 and 110 and none at 120 give the range 100 to 120.
                        if (!inError)
                        {
                            if (this.iDataSource.WheelData[i].SensorData[j].SensorError)
                            {
                                inError = true;
                                tmpRange = new BinaryRangeSource();
                                tmpRange.Start = this.iDataSource.WheelData[i].SensorData[j].Time;
                            }
                        }
                        else
                        {
                            if (!this.iDataSource.WheelData[i].SensorData[j].SensorError)
                            {
                                inError = false;
                                tmpRange.End = this.iDataSource.WheelData[i].SensorData[j].Time;
                                sensorErrRange.Add(tmpRange);
                            }
                        }
                    }
                }
                this.iDataSource.WheelData[i].ErrorStatus = sensorErrRange.ToArray();
            }
		}

		/// <summary>
		/// Orders diagnostic entries by wheel position, then by Start, returning the CompareTo
		/// result in the form a Comparison delegate expects.
		/// </summary>
		private int diagnosticListComparer(DiagnosticWheelData diag1, DiagnosticWheelData diag2)
		{
			if (diag1.wheelPos != diag2.wheelPos)
			{
				return diag1.wheelPos.CompareTo(diag2.wheelPos);
			}
			else
			{
				return diag1.Start.CompareTo(diag2.Start);
			}
		}
	}
}
