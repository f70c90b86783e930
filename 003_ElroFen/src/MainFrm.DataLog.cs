/*
 * Handles tab-panel switching, datalog synchronization with the connected unit, opening the
 * datalog viewer and the form's minimize, activation, resize, closing and dispose handling.
 * downloadDataLog stops the wheel and clock timers and opens a datalog-sync session on the shared
 * link. It then either downloads the whole available range into a new file, or downloads only the
 * samples after the stored log's end time and joins them onto that log. Before a file is saved,
 * the earlier copies are shifted into "_1" and "_2" backups. btnDLViewer_Click can run that sync
 * first, then rebuilds dlMgr, dlf and dlc through loadDataLog and hands them to the viewer.
 * m_unitProps, the timers and btnDLViewer are shared by all of these steps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using BelmeLor;
using TSProxy = BelmeLor.Coms.MessageDefs.TSProxy;
using static BelmeLor.Connection;
using BelmeLor.Controls;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using ElroFen.Controls;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ElroFen
{
    public partial class MainFrm : BelmeLor.TSForm
    {

        #region private methods

        /// <summary>
        /// Only the final else branch hides containers. The other branches make the chosen
        /// container visible and raise it, which leaves the rest stacked beneath it. Every branch
        /// except PT_PANEL also calls WHCtlRestore to undo wheel-control changes.
        /// </summary>
        private void tabSwitch(showTab tab)
        {

            // Cleared first so that only the INFO_PANEL branch leaves it true.
            isInfoShown = false;

            if (tab == showTab.PT_PANEL)
            {
                whControlPanel.Visible = PT_Container.Visible = true;
                PT_Container.BringToFront();
                // Raised after PT_Container so the wheel control panel sits above its own
                // container.
                whControlPanel.BringToFront();
            }
            else if (tab == showTab.INFO_PANEL)
            {
                Info_Container.Visible = true;
                Info_Container.BringToFront();
                WHCtlRestore();
                isInfoShown = true;
            }
            else if (tab == showTab.DL_PANEL)
            {
                DL_Container.Visible = true;
                DL_Container.BringToFront();
                WHCtlRestore();
            }
            else if (tab == showTab.TOOLS_PANEL)
            {
                Tools_Container.Visible = true;
                Tools_Container.BringToFront();
                WHCtlRestore();
            }
            else
            {
                whControlPanel.Visible = PT_Container.Visible = false;
                Info_Container.Visible = false;
                Tools_Container.Visible = false;
                WHCtlRestore();
            }

            // At most one tab button ends up toggled; a value outside the four tabs toggles none.
            tabInfo.Toggled = tab == showTab.INFO_PANEL;
            tabPT.Toggled = tab == showTab.PT_PANEL;
            tabDL.Toggled = tab == showTab.DL_PANEL;
            tabTools.Toggled = tab == showTab.TOOLS_PANEL;

            // Tab buttons are raised after the containers so they stay above whichever panel was
            // just brought forward.
            tabInfo.BringToFront();
            tabPT.BringToFront();
            tabDL.BringToFront();
            tabTools.BringToFront();


            // Repaints the buttons so the new toggled states show at once.
            tabInfo.Invalidate();
            tabPT.Invalidate();
            tabDL.Invalidate();
            tabTools.Invalidate();

        }

        private void btnDLdl_Click(object sender, EventArgs e)
        {
            downloadDataLog();

            // The DL tab is reopened only if the link survived the sync. A partial download ends
            // in reconnect(), so the link may be null or not yet open here.
            if (HomeFrm.instance.connMgr.link != null && HomeFrm.instance.connMgr.link.State == ComState.OPEN)
            {

                tabDLdl_Click(this, EventArgs.Empty);
            }
        }

        void downloadDataLog()
        {

            // Set only when fewer samples arrive than the range holds. At the end it selects
            // reconnect() instead of releasing the session.
            bool identicalCopy = false;

            // Both timers stay off for the whole sync and come back on only through the
            // session-release path at the end.
            wheelTimer.Enabled = clockUpdateOnMinutes.Enabled = false;

            // Units reporting a protocol value below 8192 are turned away before any session
            // change. The timers stopped above are restarted on this return but not on the one
            // below.
            if (m_unitProps.Protocol.Value < 8192)
            {
                tsMessage.Show(this, "Datalog synchronization is not supported on current firmware version. Please update your firmware to the latest version.", "Info", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                wheelTimer.Enabled = clockUpdateOnMinutes.Enabled = true;
                return;
            }

            // Passed unchanged to both dev_download calls.
            ushort mode = 1;

            if (HomeFrm.instance.connMgr.link == null)
            {
                lblName.Text = "Disconnected";
                // Returning here sets DialogResult to Retry before any session is opened.
                DialogResult = DialogResult.Retry;
                return;
            }

            // The datalog-sync session stays open until it is released at the end, or until the
            // reconnect.
            UnitProperties.SetSession(HomeFrm.instance.connMgr.link, TSProxy.SESSION_STATE.UNRESTRICTED, TSProxy.SESSION_REASON.DATALOG_SYNC);


            String header = "Synchonizing datalog...";
            // stage[0] labels the download progress and stage[1] the parse progress shown by
            // progFrm.
            String[] stage = new string[] { "Downloading", "Parsing" };
            IPAQProgressForm progFrm = new IPAQProgressForm(header, stage);

            DataLog dev_log = new DataLog();
            // A null range skips all download work; control goes straight to the final
            // reconnect-or-release step.
            DataLog.LogRange available_range = dev_log.dev_logRange(HomeFrm.instance.connMgr.link, m_unitProps);

            if (available_range != null)
            {
                m_unitProps.LogEndTime.Value = available_range.endDate;


                // A missing stored log, or one whose end time is NULL_TIME, is treated as new, so
                // the full device range is downloaded.
                DataLogFile old_log = dlMgr.GetMatch(m_unitProps);

                if (old_log == null || old_log.iDataLog.LogInfo.endTime == DataConv.NULL_TIME)
                {   //new log synchronization

                    progFrm.Launch(this);

                    // Expected sample count between the range pointers, with LogMax passed to
                    // LogRange.range. It is compared with the downloaded count to detect a short
                    // download.
                    uint samples =
                        DataLog.LogRange.range(available_range.rangeStart, available_range.rangeEnd, m_unitProps.LogMax.Value);

                    uint downloaded_Samples =
                        dev_log.dev_download(HomeFrm.instance.connMgr.link, m_unitProps, available_range.rangeStart, available_range.rangeEnd, progFrm.ProgressControl, stage[0], mode);

                    // Zero downloaded samples counts as failure: nothing is parsed or saved, and
                    // only the message is shown.
                    if (downloaded_Samples == 0)
                    {
                        progFrm.Hide();
                        tsMessage.Show(this, "Download operation failed", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                    }
                    else
                    {   //parse
                        dev_log.log_parse(progFrm.ProgressControl, stage[1]);

                        // On a short download the info takes ActualStartDate and ActualEndDate
                        // from the parsed data instead of the device range. The saved end time
                        // then matches the data, and a later sync joins from that point. Example:
                        // 1000 expected and 600 received gives the parsed end date, and
                        // identicalCopy is set.
                        if (downloaded_Samples < samples)
                        {
                            dev_log.LogInfo = new DataLogFile.DataLogInfo(m_unitProps, dev_log.ActualStartDate(), dev_log.ActualEndDate(), available_range.genDate, downloaded_Samples);

                            progFrm.Hide();
                            tsMessage.Show(this, "Unable to retrieve all log data. Downloaded parts have been saved.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);

                            identicalCopy = true;
                        }
                        else
                        {
                            dev_log.LogInfo = new DataLogFile.DataLogInfo(m_unitProps, available_range.startDate, available_range.endDate, available_range.genDate, downloaded_Samples);
                        }

                        DataLogFile file = new DataLogFile(dev_log);
                        // Paths are LogFolderPath + unit name + "_" + the hex of the binary
                        // genStamp + suffix. "_1" is copied to "_2" before the base file is copied
                        // to "_1", so the older backup is kept before it is overwritten. Failures,
                        // such as on a first sync with no earlier files, are swallowed so the save
                        // still runs.
                        try
                        {
                            System.IO.File.Copy(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_1.tm2", TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_2.tm2", true);
                        }
                        catch (Exception e1) { }
                        try
                        {
                            System.IO.File.Copy(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + ".tm2", TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_1.tm2", true);
                        }
                        catch (Exception e1) { }
                        file.Save(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + ".tm2");
                        // Registers the new file with the manager, so later GetMatch calls on this
                        // dlMgr can find it.
                        dlMgr.AddLog(file);
                    }
                    progFrm.Shutdown();
                }
                else if (old_log.iDataLog.LogInfo.endTime == available_range.endDate)
                {
                    tsMessage.Show(this, "The log is up-to-date, synchronization is not required at this time.", "Info", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);

                }
                else
                {   //log join  mode
                    // Asks the unit for the log pointer one minute after the stored end time.
                    // uint.MaxValue means no pointer was found, and nothing is downloaded.
                    uint mirrorHeader = dev_log.dev_datePtr(HomeFrm.instance.connMgr.link, m_unitProps, old_log.iDataLog.LogInfo.endTime + new TimeSpan(0, 1, 0));
                    if (mirrorHeader != uint.MaxValue)
                    {
                        progFrm.Launch(this);

                        // Expected count covers only the span from that pointer to the device's
                        // range end.
                        uint samples =
                            DataLog.LogRange.range(mirrorHeader, available_range.rangeEnd, m_unitProps.LogMax.Value);

                        uint downloaded_Samples =
                            dev_log.dev_download(HomeFrm.instance.connMgr.link, m_unitProps, mirrorHeader, available_range.rangeEnd, progFrm.ProgressControl, stage[0], mode);

                        if (downloaded_Samples == 0)
                        {
                            tsMessage.Show(this, "Download operation failed", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);
                        }
                        else
                        {   //parse
                            dev_log.log_parse(progFrm.ProgressControl, stage[1]);

                            if (downloaded_Samples < samples)
                            {
                                progFrm.Hide();
                                tsMessage.Show(this, "Unable to retrieve all log data. Downloaded parts have been saved.", "Error", MessageBoxButtons.OK, tsMessage.WarningLevel.ORANGE);

                                identicalCopy = true;

                                // The start is the stored end plus one minute, the same time used
                                // for the pointer request.
                                dev_log.LogInfo = new DataLogFile.DataLogInfo(m_unitProps, (old_log.iDataLog.LogInfo.endTime + new TimeSpan(0, 1, 0)), dev_log.ActualEndDate(), available_range.genDate, downloaded_Samples);
                            }
                            else
                            {
                                dev_log.LogInfo = new DataLogFile.DataLogInfo(m_unitProps, (old_log.iDataLog.LogInfo.endTime + new TimeSpan(0, 1, 0)), available_range.endDate, available_range.genDate, downloaded_Samples);
                            }

                            // file supplies the genStamp used in the backup and save paths. What
                            // gets saved is old_log after the join.
                            DataLogFile file = new DataLogFile(dev_log);
                            // The stored log's cache is loaded before the new samples are joined
                            // onto it.
                            old_log.LoadCache();
                            old_log.iDataLog.log_join(dev_log, true);
                            try
                            {
                                System.IO.File.Copy(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_1.tm2", TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_2.tm2", true);
                            }
                            catch (Exception e1) { }
                            try
                            {
                                System.IO.File.Copy(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + ".tm2", TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + "_1.tm2", true);
                            }
                            catch (Exception e1) { }
                            // No AddLog here, because old_log came from dlMgr already.
                            old_log.Save(TSSettings.Instance.LogFolderPath + m_unitProps.Name.Value + "_" + DataConv.DateToBinary(file.iDataLog.LogInfo.genStamp).ToString("X") + ".tm2");
                        }
                        progFrm.Shutdown();
                    }

                }
            }
            // Reconnect after a partial download or a lost link. Otherwise the session is
            // released, and the timers and the viewer button come back on.
            if (identicalCopy || HomeFrm.instance.connMgr.link == null)
            {

                //restart com
                reconnect();


            }
            else
            {
                // Normal exit: the session returns to NONE, the timers resume and the viewer
                // button is enabled.
                UnitProperties.SetSession(HomeFrm.instance.connMgr.link, TSProxy.SESSION_STATE.NONE, TSProxy.SESSION_REASON.NONE);

                wheelTimer.Enabled = clockUpdateOnMinutes.Enabled = true;
                btnDLViewer.Enabled = true;
                btnDLViewer.Invalidate();

            }
        }

        /// <summary>
        /// Clears the PT tab's replaced image, restores the wheel control's RTD viewing state and
        /// clears any pending wheel-control selection. It then fits whControlPanel back inside
        /// ptPanel.
        /// </summary>
        private void WHCtlRestore()
        {
            //Unpair button
            tabPT.imgReplaced = false;
            tabPT.Invalidate();

            if (wheelControl1 != null)
            {
                //restore from unpair state, if current page is PT mode
                wheelControl1.RTDViewing = RTDViewingState;
            }
            //update toggle state +  clear pending wc highlight selection
            tabPT.toggleState = (int)RTDViewingState;
            // A false flag, 0 and an empty rectangle clear the selection highlight.
            doWheelControlSelection(false, 0, new Rectangle());

            //Restore size and position from touch rotation
            whControlPanel.Top = this.ptPanel.Location.Y + this.resizeConstant;
            whControlPanel.Left = this.ptPanel.Location.X + this.resizeConstant;
            whControlPanel.Width = this.ptPanel.Width - 2 * this.resizeConstant;
            whControlPanel.Height = this.ptPanel.Height - 2 * this.resizeConstant;

            whControlPanel.Invalidate();

        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // Both timers are stopped before minimizing. Neither activation handler in this file
            // restarts them.
            wheelTimer.Enabled = false;
            clockUpdateOnMinutes.Enabled = false;
            Fullscreen.doMinimizeForm(this);
        }

        private void MainFrm_Deactivate(object sender, EventArgs e)
        {
            Fullscreen.doDeactivateForm(this);
        }

        private void MainFrm_Activated(object sender, EventArgs e)
        {
            Fullscreen.doActivateForm(this);
        }

        private void btnDLViewer_Click(object sender, EventArgs e)
        {
            Fullscreen.openingNewForm = true;

            // A sync is offered only when more than 15 minutes have passed since the last one. The
            // viewer opens whether or not the user accepts.
            if (timeSinceSync.TotalMinutes > 15)
            {
                if (tsMessage.Show(this, "Your datalog is " + lblDLLastSync.Text + " old.  Do you want to download new log data?", "Datalog", MessageBoxButtons.YesNo, tsMessage.WarningLevel.BLUE) == DialogResult.Yes)
                {
                    downloadDataLog();
                }
            }


            // Reloads from disk so any file just saved by downloadDataLog is used.
            loadDataLog();

            if (dlf != null && dlc != null)
            {

                int logInterval = m_unitProps.LogInterval.Value;
                // Interval text examples: 0 gives "disabled", 30 gives "30 minutes", 60 gives "1
                // hour", 120 gives "2 hours".
                string minInt = "Not enough data for current wheel position.  Please wait at least two log intervals from initial sensor programming.  Logging interval is set to " +
                    (logInterval == 0 ? "disabled" : logInterval <= 59 ? logInterval + " minutes" : (logInterval / 60) + " hour" + (logInterval > 60 ? "s" : "")) + ".";


                DatalogViewerFrm f = new DatalogViewerFrm(0, dlc, dlf, wht);
                Fullscreen.openingNewForm = true;

                // The viewer's DialogResult is read straight after construction. Cancel means no
                // data for the wheel position and No means too few samples; only other results
                // open the dialog.
                if (f.DialogResult == DialogResult.Cancel)
                    tsMessage.Show(this, "No data available for current wheel position.", "No Data", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                else if (f.DialogResult == DialogResult.No)
                    tsMessage.Show(this, minInt, "Insufficient Data", MessageBoxButtons.OK, tsMessage.WarningLevel.BLUE);
                else
                    f.ShowDialog(this);


                // Runs in all three cases, including when the dialog was never shown.
                f.DoMemoryCleanup();

            }
            else
            {
                // Reached when loading left dlf or dlc null.
                btnDLViewer.Enabled = false;
                btnDLViewer.Invalidate();
            }
        }

        /// <summary>
        /// Builds a fresh manager from the log folder, takes the file matching the unit and loads
        /// its cache and scopes into a new DataLogCore. If GetMatch returns null, dlf.LoadCache
        /// throws. Any exception is caught, and fields assigned before the failing step keep their
        /// new values.
        /// </summary>
        private void loadDataLog()
        {
            try
            {
                dlMgr = new DataLogManager(TSSettings.Instance.LogFolderPath);

                dlf = dlMgr.GetMatch(m_unitProps);

                dlf.LoadCache();

                dlc = new DataLogCore(dlf.iDataLog);

                dlc.LoadAllScopes(false);
            }
            catch (Exception e)
            {
                // Any load failure only disables the viewer button. The caller then checks dlf and
                // dlc for null.
                btnDLViewer.Enabled = false;
                btnDLViewer.Invalidate();
            }
        }

        private void MainFrm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unit properties are dropped and both timers stopped before the wheel control is
            // cleaned up.
            m_unitProps = null;

            clockUpdateOnMinutes.Enabled = false;
            wheelTimer.Enabled = false;


            if (wheelControl1 != null)
                wheelControl1.Cleanup(true);

            // The chooser is closed only if it still exists and has no result yet. The thread then
            // waits 500 ms after closing it.
            if (!btChooser.IsDisposed && btChooser.DialogResult == DialogResult.None)
            {
                btChooser.Close();
                Thread.Sleep(500);
            }

            stopLoadingMessage();


            // Detaches the three status images from their picture boxes.
            picPres.Image = picCold.Image = picTemp.Image = null;


        }

        private void MainFrm_Resize(object sender, System.EventArgs e)
        {
            // Portrait orientation is reapplied on every resize.
            MobileUtils.holdScreenRotation(this, MobileUtils.ScreenTilt.PORTRAIT);
        }



        /// <summary>
        /// Disposes the designer components container when disposing is true, then defers to the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #endregion



    }


}
