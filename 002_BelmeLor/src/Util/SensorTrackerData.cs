/*
 * Runs a sensor listening session over a Connection. startST switches the unit into RF
 * pass-through according to its protocol value, then starts a worker thread whose getPacket loop
 * polls for packets, wraps each successful reply in an RFPacket and passes it to every registered
 * handler. stopST raises StopListening, waits for the worker to set StoppedListening, and then
 * takes the unit out of pass-through. setUProps must be called before startST, because the
 * protocol value and atmosphere are read from it. The flags are plain fields shared between the
 * caller and the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using BelmeLor.Coms.Command;

namespace BelmeLor.Util {
    /// <summary>
    /// Provides an interface that will receive and transmit information from equipped tires
    /// </summary>
    /// 
    public class SensorTrackerData {

        #region Events
        public delegate void AddRFPacketEvent(RFPacket rfPacket);
        public delegate void StartStop(startStopState ssState);

        /// <summary>
        /// Guarded by a lock for registration and during dispatch. Handlers run on the worker
        /// thread while the list is being enumerated, so a handler must not add or remove handlers
        /// itself.
        /// </summary>
        List<AddRFPacketEvent> PacketHandlers = new List<AddRFPacketEvent>();

        /// <summary>
        /// A handler that is already registered is not added twice. Removing one that is absent
        /// does nothing.
        /// </summary>
        public void AddPacketHandler(AddRFPacketEvent handler) {
            lock (this.PacketHandlers) {
                if (!this.PacketHandlers.Contains(handler)) {
                    this.PacketHandlers.Add(handler);
                }
            }
        }
        public void RemovePacketHandler(AddRFPacketEvent handler) {
            lock (this.PacketHandlers) {
                if (this.PacketHandlers.Contains(handler)) {
                    this.PacketHandlers.Remove(handler);
                }
            }
        }

        public event StartStop OnStartStop;
        #endregion

        #region User Properties
        /// <summary>
        /// Set true once pass-through is enabled. It is cleared by ExitRFPassThru, or by pStopST
        /// when the connection is no longer open.
        /// </summary>
        public bool IsListening { get; private set; }
        public bool IsSensorBuddy { get; set; }
        #endregion

        #region Delegated Properties
        private BelmeLor.Coms.Command.RFPassThruStub pktCmd;
        private BelmeLor.Coms.Command.RFPassThruPacket iRFPacket;
        /// <summary>
        /// StopListening asks the worker loop to end. StoppedListening is set by the worker's
        /// finally block. It starts as true, so stopST before any start returns at once.
        /// </summary>
        public bool StopListening = false;
        public bool StoppedListening = true;

        private RFPacket incomingPkt;

        /// <summary>
        /// Atmosphere byte passed to each RFPacket, where twice its value is subtracted from the
        /// absolute reading.
        /// </summary>
        private byte atmo = 0;
        
        private Connection iConn;
        private UnitProperties uProps;
        #endregion

        #region Constructor

        private bool isPPC = true;

        public SensorTrackerData() {
            this.IsSensorBuddy = false;
            this.IsListening = false;
        }
        #endregion

        #region Properties Interface

        /// <summary>
        /// Also copies the unit's atmosphere value into atmo, truncated to a byte.
        /// </summary>
        public void setUProps(UnitProperties uProps) {
            this.uProps = uProps;
            this.setAtmo((byte)uProps.Atmosphere.Value);
        }

        public void setAtmo(byte atmo) { this.atmo = atmo; }

        #endregion

        #region Public Interface

        /// <summary>
		/// Starts the flow of sensor data
		/// </summary>
		/// <returns>If Sensor Tracker started correctly</returns>
        public bool startST(Connection in_connection) {
            // If an earlier session is still shutting down (listening with a stop requested), this
            // waits in 100 ms steps before reusing the connection.
            while (this.IsListening && this.StopListening) {
                Thread.Sleep(100);
            }
            
            this.iConn = in_connection;

            if (OnStartStop != null) { OnStartStop(startStopState.STARTING); }

            // The flags are cleared before the worker starts, so the loop does not see a stale
            // stop request. STARTED is raised before the first poll.
            if (this.StartRFPassthru(in_connection, this.uProps) == true) {
                if (OnStartStop != null) { OnStartStop(startStopState.STARTED); }
                this.StopListening = false;
                this.StoppedListening = false;
                Thread startSTThread = new Thread(new ThreadStart(this.getPacket));
                startSTThread.Start();
                
                return true;
            } else {
                if (OnStartStop != null) { OnStartStop(startStopState.STOPPED); }
                return false;
            }
        }

        /// <summary>
        /// Stops the flow of sensor data
        /// </summary>
        public void stopST() {
            // Blocks the caller until the worker has ended and pass-through has been exited.
            if (this.StoppedListening) {
                return;
            } else {
                this.StopListening = true;
                this.pStopST();
            }
        }

        /// <summary>
        /// Waits only while the connection stays open. If it is no longer open, pass-through is not
        /// exited and only IsListening is cleared, so no STOPPED event is raised on that path.
        /// </summary>
        private void pStopST() {
            if (iConn != null) {
                if (this.iConn.State == Connection.ComState.OPEN) {
                    while (!this.StoppedListening && this.iConn.State == Connection.ComState.OPEN) {
                        Thread.Sleep(100);
                    }
                }

                if (this.iConn.State == Connection.ComState.OPEN) {
                    this.ExitRFPassThru(this.iConn, this.uProps);
                } else {
                    this.IsListening = false;
                }
            }
        }

        /// <summary>
        /// Internal function that retrieves sensor packets from the TS and decodes them for use.
        /// </summary>
        private void getPacket() {
            // Time of the last successful packet. It drives the one-minute keep-alive ping.
            DateTime keepAlive = DateTime.UtcNow;

            try {
                while (!StopListening) {
                    // Protocol values below 0x207E poll with stub version 0; later ones use 1. The
                    // reply's Version then selects the RFPacket layout.
                    this.pktCmd = new RFPassThruStub(this.uProps.Protocol.Value < 0x207E ? 0 : 1);
                    this.pktCmd.DisconnectOnError = false;
                    TSProxy proxy = this.iConn as TSProxy;
                    if (proxy == null) {
                        this.iRFPacket = this.iConn.sendBlocking(this.pktCmd) as RFPassThruPacket;
                    } else {
                        this.iRFPacket = proxy.sendDirect(this.pktCmd) as RFPassThruPacket;
                    }

                    // Checked after the blocking send returns, so a packet that arrives after a
                    // stop request is discarded.
                    if (StopListening) { break; }

                    if (this.iRFPacket != null && this.iRFPacket.Success) {
                        incomingPkt = new RFPacket(this.iRFPacket.iPayload, atmo, this.iRFPacket.Version);
                        lock (this.PacketHandlers) {
                            foreach (AddRFPacketEvent dlgt in this.PacketHandlers) {
                                dlgt(this.incomingPkt);
                            }
                        }
                        keepAlive = DateTime.UtcNow;
                    } else if ((DateTime.UtcNow - keepAlive).TotalMinutes > 1 && !StopListening) {
                        GetProtocolCmd ping = new GetProtocolCmd();
                        this.iConn.sendBlocking(ping);
                    }

                    // A connection that closes ends the loop. The finally block still marks the
                    // worker as stopped.
                    if (this.iConn.State != Connection.ComState.OPEN) { break; }
                }
            } catch (Exception e) {
                this.iConn.Console.Message("ST Exception:" + e.Message + "\r\n\r\n" + e.StackTrace);
                if (!StopListening) {
                    MessageBox.Show("An error has occured. No additional sensor data will be provided.", "Info");
                }
            } finally {
                // Runs on every exit path, so a waiting pStopST or startST is released even after
                // an exception.
                StoppedListening = true;
            }
        }

        /// <summary>
		/// Configures the TS200 to engage Sensor Tracker machinery. No further communication can take place until in Normal Mode again
		/// </summary>
		/// <returns>If TS200 R/F Passthru was enabled</returns>
		private bool StartRFPassthru(Connection connection, UnitProperties uprops) {
            // For a TSProxy, a filter is set up first. Its first argument is 22 when protocol is
            // 0x207E or later and 14 otherwise, and a failure stops the later steps.
            bool iResult = true;
            
            TSProxy proxy = connection as TSProxy;
            if (proxy != null) { iResult = proxy.SetupFilter((byte)(this.uProps.Protocol.Value >= 0x207E ? 22 : 14), new byte[] { (byte)0x44 }, true, true, false, false); }

            // Protocol 0x2050 and later: claim an exclusive session, then enable pass-through,
            // version 2 from 0x207E. From 0x2024 to 0x204F: the older command with no session
            // call. Below 0x2024, the short-circuit makes a restricted session mandatory first;
            // for example 0x2010 calls SetSession while 0x2030 does not. If that session fails,
            // the result is false.
            if (uprops.Protocol.Value >= 0x2050) {

                if (iResult) {
                    iResult = UnitProperties.SetSession(connection, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_STATE.UNRESTRICTED_EXCLUSIVE, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_REASON.SENSOR_TRACKER);
                }

                if (iResult) {
                    SetRFPassThru2Cmd rfCmd = new SetRFPassThru2Cmd(uprops.Protocol.Value >= 0x207E ? SetRFPassThru2Cmd.RFMode.ENABLED_V2 : SetRFPassThru2Cmd.RFMode.ENABLED);
                    GenericRsp res = connection.sendBlocking(rfCmd) as GenericRsp;
                    iResult = (res == null || !res.Success) ? false : true;
                }
            } else if ((uprops.Protocol.Value >= 0x2024) || UnitProperties.SetSession(connection, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_STATE.RESTRICTED, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_REASON.SENSOR_TRACKER)) {

                if (iResult) {
                    SetRFPassThruCmd rfCmd = new SetRFPassThruCmd();
                    GenericRsp res = connection.sendBlocking(rfCmd) as GenericRsp;
                    iResult = (res == null || !res.Success) ? false : true;
                }
            } else {
                iResult = false;
            }

            if (iResult) {
                this.IsListening = true;
            }

            return iResult;
        }

        /// <summary>
        /// Exits the state where TS200 listens to incoming packets, and resumes normal operation
        /// </summary>
        /// <returns>Success or failure in leaving the RF Passthru state</returns>
        private bool ExitRFPassThru(Connection connection, UnitProperties uprops) {
            // Below protocol 0x2050, no disable command is sent here. The result then comes only
            // from the proxy filter reset, or stays false.
            bool result = false;
            if (uprops.Protocol.Value >= 0x2050) {
                // Up to five disable attempts. A missing reply causes a flush, a one-second wait
                // and another flush. A failure reply causes a flush and a session reset, but the
                // attempt still counts as failed and the loop retries.
                for (int i = 0; i < 5; i++) {
                    SetRFPassThru2Cmd cmd = new SetRFPassThru2Cmd(SetRFPassThru2Cmd.RFMode.Disable);
                    cmd.DisconnectOnError = false;
                    GenericRsp res = connection.sendBlocking(cmd) as GenericRsp;

                    if (res == null || res.Success == false) {

                        connection.Link.Flush();

                        if (res == null) {
                            Thread.Sleep(1000);
                            connection.Link.Flush();
                        } else {
                            result = UnitProperties.SetSession(connection, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_STATE.NONE, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_REASON.NONE);
                        }
                        result = false;
                    } else {
                        result = true;
                        break;
                    }
                }

                // The session is released only after a disable that succeeded.
                if (result) {
                    result = UnitProperties.SetSession(connection, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_STATE.NONE, BelmeLor.Coms.MessageDefs.TSProxy.SESSION_REASON.NONE);
                }
            }

            // For a TSProxy, the filter is reset with 0 as its first argument, and the returned
            // value is that call's result, replacing the earlier one.
            TSProxy proxy = connection as TSProxy;
            if (proxy != null) {
                result = proxy.SetupFilter(0, new byte[] { (byte)0x44 }, true, true, false, false);
            }


            // Cleared and reported as STOPPED whatever the result, so listeners always see the
            // session end.
            this.IsListening = false;

            if (OnStartStop != null) { OnStartStop(startStopState.STOPPED); }

            return result;
        }

        #endregion

        /// <summary>
        /// The states are reported through OnStartStop, in the order STARTING, then STARTED or
        /// STOPPED, and finally STOPPED from ExitRFPassThru.
        /// </summary>
        public enum startStopState { STARTING, STARTED, STOPPED }
    }
}
