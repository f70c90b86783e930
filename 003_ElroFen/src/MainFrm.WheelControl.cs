/*
 * Shows live wheel sensor readings on the main form's wheel diagram and detail labels, and keeps
 * them current from the connected unit. wheelTimer_Tick downloads real-time data through
 * m_unitProps.loadRTD every sixth tick. updateAlertLevelArray then turns each position's status
 * and alert bits into a level from 0 to 4, stored in alertLevels. The wheel control paints each
 * position through drawWheel, which reads alertLevels and the shared valueText and valueUnits
 * fields; a click goes through doWheelControlSelection to DisplaySelectedWheelData, which fills
 * the labels for wIDXselected. placeWheelControl builds or updates the control from the static
 * template wht, KeepTemplate lets a template dialog roll back, and a failed load, closed link or
 * disposal during a tick leads to reconnect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using InTheHand.Net.Sockets;
using InTheHand.Net;
using BelmeLor;
using static BelmeLor.Connection;
using BelmeLor.Controls;
using ElroFen.Controls;

namespace ElroFen
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class MainFrm : TSForm
    {
        #region Wheel Control Methods

        /// <summary>
        /// Keeps the wheel template that the unit properties and this screen hold now; the returned
        /// action puts it back, for a template dialog whose write to the unit failed.
        /// </summary>
        public static Action KeepTemplate()
        {
            // m_unitProps and wht must be static fields, since this static method reads them. The
            // delegate below captures these locals rather than the fields, so later reassignments
            // of the fields do not change what gets restored.
            UnitProperties props = m_unitProps;
            var rtd = props.WheelRTD;
            var info = props.WheelInfo;
            var size = props.TemplateSize;
            var index = props.TemplateIndex;
            // TemplateChanged and the first TemplateType entry are read as a bool and an int, so
            // their current values are copied here. On restore they are written back through
            // props, even if those values have changed in the meantime.
            bool changed = props.TemplateChanged.Value;
            int type = props.TemplateType[0].Value;
            WHTemplate template = wht;
            // Nothing is changed until the returned action is invoked. Invoking it writes all
            // seven captured values back, and invoking it again writes the same values again.
            return delegate
            {
                props.WheelRTD = rtd;
                props.WheelInfo = info;
                props.TemplateSize = size;
                props.TemplateIndex = index;
                props.TemplateChanged.Value = changed;
                props.TemplateType[0].Value = type;
                wht = template;
            };
        }

        /// <summary>
        /// Assigned as wheelControl1's drawWh delegate in placeWheelControl, and paints one
        /// position wPos inside bounds. It fills the background by state, then draws the value and
        /// units text when the control is wide enough, then outlines a selected position in the
        /// same state color. valueText and valueUnits are fields shared across positions.
        /// </summary>
        public void drawWheel(wheelControl ctrl, Graphics BufferedGraphics, Rectangle bounds, bool selected, bool enabled, int wPos)
        {
            // Brushes, pens and the light label colors are created on the first paint only and
            // kept in fields for every later call. lGreen, lOrange, lRed and lGray are also the
            // label backgrounds used by DisplaySelectedWheelData.
            if (!initBrushes)
            {
                brsGray = new SolidBrush(Color.FromArgb(115, 115, 115));
                brsW = new SolidBrush(Color.White);
                brsO = new SolidBrush(Color.Orange);
                brsR = new SolidBrush(Color.Red);
                brsGreen = new SolidBrush(Color.Green);
                brsB = new SolidBrush(Color.Black);
                pB = new Pen(Color.Black);
                pG = new Pen(Color.Gray);
                initBrushes = true;

                lGreen = Color.FromArgb(190, 235, 190);
                lOrange = Color.FromArgb(235, 220, 190);
                lRed = Color.FromArgb(235, 190, 190);
                lGray = Color.FromArgb(222, 222, 222);
            }
            // A disabled position gets the DISABLED fill and blank text and skips all value
            // drawing, but can still be outlined below.
            if (!enabled)
            {
                ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.DISABLED);
                valueText = " ";
                valueUnits = " ";
            }
            else
            {
                // An empty valueText means no text has been chosen yet; the pressure, temperature
                // and cold branches below fill it only while it is still empty.
                valueText = "";

                // This returns before the outline step, so a wheel without RTD data is never
                // outlined, even when selected. A new template's smaller RTD array can be in place
                // while this control still shows the old one: on X the screen is painted as the
                // settings screens close, before populateFields places the new control.
                if (m_unitProps.WheelRTD == null || wPos >= m_unitProps.WheelRTD.Length || m_unitProps.WheelRTD[wPos] == null)
                {
                    ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.NODATA);
                    return;
                }
                else
                {
                    DataConv.Str2ID(m_unitProps.WheelInfo[wPos].sid);

                    // The fill follows the level from updateAlertLevelArray: 4 is SENSOR_ERROR, 3
                    // is WARNING_L2, 2 is WARNING_L1, and 0 is GOOD only when the sensor has
                    // transmitted. While alertLevels is still null, no fill is drawn here at all.
                    if (alertLevels != null)
                    {
                        // Level 1 (stale) and level 0 with no transmissions both fall through to
                        // NODATA.
                        if (alertLevels[wPos] == 4)
                        {
                            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.SENSOR_ERROR);
                        }
                        else if (alertLevels[wPos] == 3)
                        {
                            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.WARNING_L2);
                        }
                        else if (alertLevels[wPos] == 2)
                        {
                            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.WARNING_L1);
                        }
                        else if (alertLevels[wPos] == 0 && m_unitProps.WheelRTD[wPos].txCount > 0)
                        {
                            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.GOOD);
                        }
                        else
                        {
                            ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, wheelControl.wheelColor.NODATA);
                        }
                        // A sensor error, or a sensor with no transmissions, gets blank units and,
                        // on a wide control, "--". Once valueText holds "--" it is no longer
                        // empty, so the value branches below leave it alone.
                        if (alertLevels[wPos] == 4 || m_unitProps.WheelRTD[wPos].txCount == 0)
                        {
                            if (this.wheelControl1.Size.Width > 120)
                            {
                                valueText = "--";
                            }
                            valueUnits = " ";
                        }
                    }
                    // Value text is drawn only when the control's width divided by resizeConstant,
                    // in integer division, is over 120. With resizeConstant 2, a width of 241
                    // gives 120 and draws nothing, while 242 gives 121 and draws.
                    if (ctrl.Size.Width / resizeConstant > 120)
                    {
                        // RTDViewing picks the reading. Pressure shows the converted pressure byte
                        // in kPa or PSI per TSSettings, while Temperature and the remaining state,
                        // cold inflation, need an internal sensor and otherwise show "ext".
                        if (ctrl.RTDViewing == wheelControl.RTDViewingState.Pressure)
                        {
                            if (valueText == "")
                            {
                                // The converted pressure is cast to int, so any fraction is cut
                                // off before display.
                                valueText = (int)(BelmeLor.TSSettings.Instance.IsKPA ?
                                                DataConv.ByteToKPA(m_unitProps.WheelRTD[wPos].press) :
                                                DataConv.ByteToPSI(m_unitProps.WheelRTD[wPos].press)) + "";
                                valueUnits = (BelmeLor.TSSettings.Instance.IsKPA ? "kPa" : "PSI");
                            }
                        }
                        else if (ctrl.RTDViewing == wheelControl.RTDViewingState.Temperature)
                        {
                            if (valueText == "")
                            {
                                // ID2Internal on the parsed sensor ID decides whether a
                                // temperature is shown. An external sensor gets a blank value with
                                // "ext" as its units.
                                if (!DataConv.ID2Internal(DataConv.Str2ID(m_unitProps.WheelInfo[wPos].sid)))
                                {
                                    valueText = " ";
                                    valueUnits = "ext";
                                }
                                else
                                {
                                    valueText = (int)(BelmeLor.TSSettings.Instance.IsCelsius ?
                                                DataConv.ByteToDEGC(m_unitProps.WheelRTD[wPos].temp) : DataConv.ByteToDEGF(m_unitProps.WheelRTD[wPos].temp)) + "";
                                    valueUnits = (BelmeLor.TSSettings.Instance.IsCelsius ? "C" : "F");
                                }
                            }
                        }
                        else
                        {
                            if (valueText == "")
                            {
                                if (!DataConv.ID2Internal(DataConv.Str2ID(m_unitProps.WheelInfo[wPos].sid)))
                                {
                                    valueText = " ";
                                    valueUnits = "ext";
                                }
                                else
                                {
                                    // Cold inflation is computed from the pressure and temperature
                                    // bytes, with both the formula and the base temperature
                                    // decoded from the one ColdConfig value. The last argument
                                    // picks kPa over PSI.
                                    valueText = DataConv.calcColdInfl(DataConv.decodeColdFormula(m_unitProps.ColdConfig.Value),
                                                                  m_unitProps.WheelRTD[wPos].press,
                                                                  m_unitProps.WheelRTD[wPos].temp,
                                                                  DataConv.decodeColdBaseTemp(m_unitProps.ColdConfig.Value),
                                                                  TSSettings.Instance.IsKPA) + "";

                                    valueUnits = (TSSettings.Instance.IsKPA ? "kPa" : "PSI");
                                }
                            }
                        }
                        // Short values use the larger font: "32" (2 characters) takes tireTextLg,
                        // while "1034" (4 characters) falls back to tireText.
                        tireTxInUse = valueText.Length < 4 ? tireTextLg : tireText;
                        // Template 129 never gets text on its wheels. Other templates get it in
                        // graphical mode, or when the larger of the template's width and height is
                        // below 5.
                        if (wht.templateID != 129)
                        {
                            if (wheelControl1.IsGraphicalMode || Math.Max(wht.templateWidth, wht.templateHeight) < 5)
                            {
                                // The value is centered horizontally and sits just above the
                                // vertical middle of bounds, with the units line starting just
                                // below the middle. The +1 and +3 are small pixel nudges.
                                BufferedGraphics.DrawString(valueText, tireTxInUse, brsW, (bounds.Left + bounds.Width / 2 - BufferedGraphics.MeasureString(valueText, tireTxInUse).Width / 2) + 1,
                                (bounds.Top + bounds.Height / 2 - BufferedGraphics.MeasureString(valueText, tireTxInUse).Height) + 3);

                                BufferedGraphics.DrawString(valueUnits, tireTxInUse, brsW, (bounds.Left + bounds.Width / 2 - BufferedGraphics.MeasureString(valueUnits, tireTxInUse).Width / 2) + 1,
                                (bounds.Top + bounds.Height / 2) + 1);
                            }
                        }
                        // Cleared so the next position starts with no text chosen, since every
                        // call shares valueText.
                        valueText = "";
                    }
                }
            }
            // The outline repeats the fill's state choice, again with NODATA covering level 1 and
            // level 0 without transmissions. An enabled position without RTD data never reaches
            // this point, because the enabled branch returned earlier.
            if (selected)
            {
                if (!enabled)
                {
                    ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.DISABLED);
                    return;
                }
                else
                {
                    if (m_unitProps.WheelRTD == null || m_unitProps.WheelRTD[wPos] == null)
                    {
                        ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
                        return;
                    }
                    else
                    {
                        if (alertLevels != null)
                        {
                            if (alertLevels[wPos] == 4)
                            {
                                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.SENSOR_ERROR);
                                return;
                            }
                            else if (alertLevels[wPos] == 3)
                            {
                                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.WARNING_L2);
                                return;
                            }
                            else if (alertLevels[wPos] == 2)
                            {
                                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.WARNING_L1);
                                return;
                            }
                            else if (alertLevels[wPos] == 0 && m_unitProps.WheelRTD[wPos].txCount > 0)
                            {
                                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.GOOD);
                                return;
                            }
                            else
                            {
                                ctrl.drawWheelOL(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set as the control's click handler: hitDetected tells whether a position was hit, and
        /// wIDX which one. A hit selects that position and shrinks an enlarged panel, and a miss
        /// clears the selection; either way the detail labels are refreshed.
        /// </summary>
        public void doWheelControlSelection(bool hitDetected, int wIDX, Rectangle wBounds)
        {
            if (hitDetected)
            {
                wIDXselected = wIDX;
                btnDLViewer.Enabled = true;
                btnDLViewer.Invalidate();
                // A panel wider than 120 × resizeConstant is in its enlarged form. A hit returns
                // it to a small size at ptPanel's top left, offset by 4 × resizeConstant, and
                // swaps in the return tab image; is800Res picks 125×150 over 107×133.
                if (this.whControlPanel.Size.Width > 120 * resizeConstant)
                {
                    if (is800Res)
                    {
                        this.whControlPanel.Size = new Size(125 * resizeConstant, 150 * resizeConstant);
                        tabPT.replaceImg("whTab50_Return.bmp");
                    }
                    else
                    {
                        this.whControlPanel.Size = new Size(107 * resizeConstant, 133 * resizeConstant);
                        tabPT.replaceImg("whTab_Return.bmp");
                    }
                    this.whControlPanel.Top = ptPanel.Location.Y + 4 * resizeConstant;
                    this.whControlPanel.Left = ptPanel.Location.X + 4 * resizeConstant;
                }
            }
            else
            {
                // A wIDXselected of -1 tells wheelTimer_Tick not to refresh the detail labels
                // after a download.
                wIDXselected = -1;
                // The data log viewer button is turned off only when the start, end and last sync
                // labels all read exactly the same text.
                if (lblDLStart.Text == lblDLEnd.Text && lblDLEnd.Text == lblDLLastSync.Text)
                {
                    btnDLViewer.Enabled = false;
                    btnDLViewer.Invalidate();
                }
                if (wheelControl1 != null)
                {
                    wheelControl1.clearSelected();
                }
            }
            // This runs for misses too, so the labels switch to "No Wheel Selected".
            DisplaySelectedWheelData(hitDetected, wIDX);
        }
        /// <summary>
        /// Fills the detail labels for position wIDX. On a hit it indexes WheelRTD[wIDX] and
        /// WheelInfo[wIDX] directly, so both arrays must exist and cover wIDX. wheelTimer_Tick also
        /// calls it after each download to keep the selected wheel current.
        /// </summary>
        public void DisplaySelectedWheelData(bool hitDetected, int wIDX)
        {
            if (hitDetected)
            {
                // A sensor with no transmissions shows only its ID. Stale status (bit 2) then
                // replaces the "No Data" text, and a disabled wheel (en 0) overrides both with
                // "..." and "Disabled Wheel".
                if (m_unitProps.WheelRTD[wIDX].txCount == 0)
                {
                    lblRTDSensorID.Text = m_unitProps.WheelInfo[wIDX].sid;
                    lblRTDTemp.Text = "";
                    lblRTDPress.Text = "";
                    lblRTDCold.Text = "";
                    lblRTDTx.Text = "";
                    lblRTDAge.Text = "";
                    lblRTDALPress.Text = "";
                    lblRTDALTemp.Text = "";
                    lblRTDALOthers.Text = "Other Alerts:\nNo Data";

                    lblRTDALPress.BackColor = lblRTDALTemp.BackColor = lblRTDCold.BackColor = lblRTDTemp.BackColor = lblRTDPress.BackColor = Color.FromArgb(231, 255, 255);

                    lblRTDALOthers.BackColor = lGray;
                    if ((m_unitProps.WheelRTD[wIDX].status & 2) != 0) //stale alert
                    {
                        lblRTDALOthers.BackColor = lGray;
                        lblRTDALOthers.Text = "Other Alerts:\nStale Data";
                    }

                    if (m_unitProps.WheelInfo[wIDX].en == 0)
                    {
                        lblRTDSensorID.Text = "...";
                        lblRTDALPress.BackColor = lblRTDALTemp.BackColor = lblRTDCold.BackColor = lblRTDTemp.BackColor = lblRTDPress.BackColor = Color.FromArgb(231, 255, 255);
                        lblRTDALOthers.BackColor = lGray;
                        lblRTDALOthers.Text = "Disabled Wheel";
                    }
                }
                else
                {
                    // With pressure alerts off, the pressure alert text is cleared. Otherwise one
                    // alert is shown, checked in this order: Max L2 (bit 64), Max L1 (128), Min L2
                    // (16), Min L1 (32). A Max alert colors the pressure label and marks the cold
                    // label green, while a Min alert does the reverse.
                    if (!m_unitProps.PressureAlertsEnabled.Value)
                    {
                        lblRTDTemp.Text = lblRTDALPress.Text = "";
                        lblRTDALPress.BackColor = lblRTDCold.BackColor = lblRTDTemp.BackColor = Color.FromArgb(231, 255, 255);
                    }
                    else
                    {
                        if ((m_unitProps.WheelRTD[wIDX].alerts & 64) != 0)
                        {
                            lblRTDALPress.Text = "Max L2";
                            lblRTDPress.BackColor = lblRTDALPress.BackColor = lRed;
                            lblRTDCold.BackColor = lGreen;
                        }
                        else if ((m_unitProps.WheelRTD[wIDX].alerts & 128) != 0)
                        {
                            lblRTDALPress.Text = "Max L1";
                            lblRTDPress.BackColor = lblRTDALPress.BackColor = lOrange;
                            lblRTDCold.BackColor = lGreen;
                        }
                        else if ((m_unitProps.WheelRTD[wIDX].alerts & 16) != 0)
                        {
                            lblRTDALPress.Text = "Min L2";
                            lblRTDCold.BackColor = lblRTDALPress.BackColor = lRed;
                            lblRTDPress.BackColor = lGreen;
                        }
                        else if ((m_unitProps.WheelRTD[wIDX].alerts & 32) != 0)
                        {
                            lblRTDALPress.Text = "Min L1";
                            lblRTDCold.BackColor = lblRTDALPress.BackColor = lOrange;
                            lblRTDPress.BackColor = lGreen;
                        }
                        else
                        {
                            lblRTDALPress.Text = "Pres. Ok";
                            lblRTDCold.BackColor = lblRTDTemp.BackColor = lblRTDPress.BackColor= lblRTDALPress.BackColor = lGreen;
                        }
                    }
                    // Only two temperature alerts are checked, Max L2 (bit 4) ahead of Max L1 (bit
                    // 8).
                    if (!m_unitProps.TemperatureAlertsEnabled.Value)
                    {
                        lblRTDALTemp.Text = "";
                        lblRTDTemp.BackColor = lblRTDALTemp.BackColor = Color.FromArgb(231, 255, 255);
                    }
                    else
                    {
                        if ((m_unitProps.WheelRTD[wIDX].alerts & 4) != 0)
                        {
                            lblRTDALTemp.Text = "Max L2";
                            lblRTDTemp.BackColor = lblRTDALTemp.BackColor = lRed;
                        }
                        else if ((m_unitProps.WheelRTD[wIDX].alerts & 8) != 0)
                        {
                            lblRTDALTemp.Text = "Max L1";
                            lblRTDTemp.BackColor = lblRTDALTemp.BackColor = lOrange;
                        }
                        else
                        {
                            lblRTDALTemp.Text = "Temp. Ok";
                            lblRTDTemp.BackColor = lblRTDALTemp.BackColor = lGreen;
                        }
                    }
                    // Each set status bit appends its item followed by a separator. The background
                    // ends up as the color of the last bit found, so any red item overrides the
                    // orange mag switch color. Battery critical (bit 1) hides low battery (bit
                    // 128).
                    lblRTDALOthers.Text = "Other Alerts:\n";

                    if ((m_unitProps.WheelRTD[wIDX].status & 16) != 0) //mag switch alert
                    {
                        lblRTDALOthers.BackColor = lOrange;
                        lblRTDALOthers.Text += "Mag Switch  -  ";
                    }
                    if ((m_unitProps.WheelRTD[wIDX].status & 4) != 0) //sensor fail alert
                    {
                        lblRTDALOthers.BackColor = lRed;
                        lblRTDALOthers.Text += "Sensor Failure  -  ";
                    }
                    if ((m_unitProps.WheelRTD[wIDX].status & 8) != 0) // invalid data alert
                    {
                        lblRTDALOthers.BackColor = lRed;
                        lblRTDALOthers.Text += "Invalid Data  -  ";
                    }
                    if ((m_unitProps.WheelRTD[wIDX].status & 1) != 0) //critical batter alert
                    {
                        lblRTDALOthers.BackColor = lRed;
                        lblRTDALOthers.Text += "Battery Critical  -  ";
                    }
                    else if ((m_unitProps.WheelRTD[wIDX].status & 128) != 0) //low battery alert
                    {
                        lblRTDALOthers.BackColor = lRed;
                        lblRTDALOthers.Text += "Low Battery  -  ";
                    }
                    // If no bit added an item, the text is still exactly the header, and it
                    // becomes "None" on green.
                    if (lblRTDALOthers.Text == "Other Alerts:\n")
                    {
                        lblRTDALOthers.Text += "None";
                        lblRTDALOthers.BackColor = lGreen;
                    }
                    // Removes the first three characters of the last "  -  " separator, which
                    // takes away the trailing dash after the final item.
                    if (lblRTDALOthers.Text.IndexOf("  -  ") > -1)
                    {
                        lblRTDALOthers.Text = lblRTDALOthers.Text.Remove(lblRTDALOthers.Text.LastIndexOf("  -  "), 3);
                    }

                    // elapsed is split as minutes, 1440 to a day and 60 to an hour, and minutes
                    // are shown only when there is no day part. For example, 95 gives " 1 hr 35
                    // min", and 1530 gives " 1 day 1 hr ".
                    string elapsed = " ";
                    elapsed += (m_unitProps.WheelRTD[wIDX].elapsed / 1440 > 0) ? ((m_unitProps.WheelRTD[wIDX].elapsed / 1440)) + " day " : "";
                    elapsed += (m_unitProps.WheelRTD[wIDX].elapsed % 1440 / 60 > 0) ? ((m_unitProps.WheelRTD[wIDX].elapsed % 1440 / 60)) + " hr " : "";
                    if (elapsed.IndexOf("day") < 0) //less than one day
                        elapsed += (m_unitProps.WheelRTD[wIDX].elapsed % 60 > 0) ? ((m_unitProps.WheelRTD[wIDX].elapsed % 60)) + " min" : "";

                    lblRTDSensorID.Text = m_unitProps.WheelInfo[wIDX].sid;
                    lblRTDTx.Text = "Rx: " + m_unitProps.WheelRTD[wIDX].txCount;
                    // An elapsed of 0 leaves the string as the single starting space, which is
                    // shown as "recently synchronized".
                    lblRTDAge.Text = "Age: " + (elapsed == " " ? "recently synchronized" : elapsed);
                    string reading = "";
                    // The temperature label converts through intToDEGC or intToDEGF and is cut to
                    // an int, while the pressure label shows the converted value as returned.
                    if (BelmeLor.TSSettings.Instance.IsCelsius)
                    {
                        reading = (int)(DataConv.intToDEGC(m_unitProps.WheelRTD[wIDX].temp)) + " °C";
                    }
                    else
                    {
                        reading = (int)(DataConv.intToDEGF(m_unitProps.WheelRTD[wIDX].temp)) + " °F";
                    }
                    lblRTDTemp.Text = reading;
                    lblRTDPress.Text = (BelmeLor.TSSettings.Instance.IsKPA ? DataConv.ByteToKPA(m_unitProps.WheelRTD[wIDX].press) + " kPa" : DataConv.ByteToPSI(m_unitProps.WheelRTD[wIDX].press) + " PSI");

                    // Uses the same cold inflation inputs as the wheel text, with the kPa or PSI
                    // flag and suffix both chosen by IsKPA.
                    string cold = "";
                    if (BelmeLor.TSSettings.Instance.IsKPA)
                    {
                        cold = DataConv.calcColdInfl(DataConv.decodeColdFormula(m_unitProps.ColdConfig.Value),
                                                 m_unitProps.WheelRTD[wIDX].press, m_unitProps.WheelRTD[wIDX].temp,
                                                 DataConv.decodeColdBaseTemp(m_unitProps.ColdConfig.Value), true) + " kPa";
                    }
                    else
                    {
                        cold = DataConv.calcColdInfl(DataConv.decodeColdFormula(m_unitProps.ColdConfig.Value),
                                                 m_unitProps.WheelRTD[wIDX].press, m_unitProps.WheelRTD[wIDX].temp,
                                                 DataConv.decodeColdBaseTemp(m_unitProps.ColdConfig.Value), false) + " PSI";
                    }
                    lblRTDCold.Text = cold;
                }
            }
            else
            {
                lblRTDSensorID.Text = "";
                lblRTDTemp.Text = lblRTDALTemp.Text = "";
                lblRTDCold.Text = lblRTDPress.Text = lblRTDALPress.Text = "";
                lblRTDAge.Text = lblRTDTx.Text = "";
                lblRTDALOthers.Text = "No Wheel Selected";

                lblRTDALPress.BackColor = lblRTDALTemp.BackColor = lblRTDCold.BackColor = lblRTDTemp.BackColor = lblRTDPress.BackColor = lblRTDALOthers.BackColor = Color.FromArgb(231, 255, 255);
            }

            // The int/ext marker is shown only for a wheel with transmissions. An internal sensor
            // shows the temperature and cold labels and pictures, and an external one hides them.
            if (m_unitProps != null && m_unitProps.WheelInfo != null && m_unitProps.WheelRTD != null &&
                m_unitProps.WheelRTD[wIDX] != null && m_unitProps.WheelRTD[wIDX].txCount > 0)
            {
                lblInternal.Visible = true;
                if (DataConv.ID2Internal(DataConv.Str2ID(m_unitProps.WheelInfo[wIDX].sid)))
                {
                    picCold.Visible = picTemp.Visible = true;
                    lblRTDCold.Visible = lblRTDALTemp.Visible = lblRTDTemp.Visible = true;
                    lblInternal.Text = "int";
                }
                else
                {
                    picCold.Visible = picTemp.Visible = false;
                    lblRTDCold.Visible = lblRTDALTemp.Visible = lblRTDTemp.Visible =false;
                    lblInternal.Text = "ext";
                }
            }
            else
                lblInternal.Visible = false;
        }
        /// <summary>
        /// Builds the wheel control on the first call and wires drawWheel and
        /// doWheelControlSelection into it. Later calls keep the same control and switch it to the
        /// current wht.
        /// </summary>
        private void placeWheelControl(bool[] whEnabled)
        {
            // First call: the control is created with whEnabled as passed, docked to fill
            // whControlPanel, and then given the same template again through changeWheelTemplate.
            if (wheelControl1 == null)
            {
                wheelControl1 = new BelmeLor.Controls.wheelControl(wht, whEnabled);
                wheelControl1.drawWh = new wheelControl.drawWheel(this.drawWheel);
                wheelControl1.OnWheelClickHandler = new wheelControl.doOnWheelClick(this.doWheelControlSelection);

                this.wheelControl1.Name = "wheelControl1";
                this.wheelControl1.Parent = whControlPanel;
                this.wheelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.wheelControl1.TabIndex = 17;
                this.whControlPanel.Controls.Add(this.wheelControl1);
                wheelControl1.changeWheelTemplate(wht, whEnabled);
                wheelControl1.Invalidate();
            }
            else
            {
                // On later calls the passed whEnabled is replaced by one entry per template
                // position, TemplateSize[0] long, true where WheelInfo's en is 1. WheelInfo and
                // TemplateIndex must both cover that many entries.
                int[] wheelTemplate = new int[m_unitProps.TemplateSize[0].Value];
                whEnabled = new bool[wheelTemplate.Length];

                for (int r = 0; r < wheelTemplate.Length; r++)
                {
                    wheelTemplate[r] = m_unitProps.TemplateIndex[r].Value;
                    whEnabled[r] = m_unitProps.WheelInfo[r].en == 1;
                }
                wheelControl1.changeWheelTemplate(wht, whEnabled);
                wheelControl1.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Polls the unit. The timer is stopped while a tick works, so ticks never overlap, and it
        /// is restarted only on the paths that succeed; a failed download or a closed link leaves
        /// it stopped and calls reconnect.
        /// </summary>
        private void wheelTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (wheelTimer != null)
                {
                    wheelTimer.Enabled = false;
                    // Needs unit properties and an open link from HomeFrm's connection manager;
                    // anything else goes to reconnect.
                    if (m_unitProps != null && HomeFrm.instance.connMgr.link != null && HomeFrm.instance.connMgr.link.State == BelmeLor.Connection.ComState.OPEN)
                    {
                        // secondCount counts ticks, so a download runs whenever it is a multiple
                        // of 6, such as 0, 6 or 12. The other five ticks only restart the timer
                        // and refresh network status while the info panel is shown.
                        if (secondCount % 6 == 0) // Download RTD every sixth tick.
                        {
                            // A false result from loadRTD(-1, true, ...) or null WheelRTD
                            // afterwards is handled as a lost connection.
                            if (m_unitProps.loadRTD(-1, true, HomeFrm.instance.connMgr.link) && m_unitProps.WheelRTD != null)
                            {
                                // In non-graphical mode the L2 sound plays once for each position
                                // at level 3. The levels it reads are from the previous download,
                                // since alertLevels is rebuilt only after this loop.
                                if(!wheelControl1.IsGraphicalMode)
                                {
                                    if ((alertLevels != null) && (L2Alert != null))
                                    {
                                        for (int r = 0; r < alertLevels.Length; r++)
                                        {
                                            if (alertLevels[r] == 3)
                                            {
                                                L2Alert.Play();
                                            }
                                        }
                                    }
                                }
                                // Levels are rebuilt for every position before the repaint, so
                                // drawWheel sees the new data.
                                updateAlertLevelArray(-1, true);
                                wheelControl1.Invalidate();
                                if (wIDXselected > -1)
                                {
                                    DisplaySelectedWheelData(true, wIDXselected);
                                }

                                // Pauses 100 ms before the timer is turned back on.
                                System.Threading.Thread.Sleep(100);
                                wheelTimer.Enabled = true;
                            }
                            else
                            {
                                reconnect();
                            }
                        }
                        else
                        {
                            wheelTimer.Enabled = true;
                            if (isInfoShown)
                            {
                                UpdateNetworkStatus();
                            }
                        }
                        // Counted only while the link is open, so the download rhythm pauses
                        // during reconnects.
                        secondCount++;
                    }
                    else
                    {
                        reconnect();
                    }
                    // The timing indicator steps right 7 pixels per tick through five positions.
                    // With secondCount 7, 7 % 5 × 7 = 14, so the indicator sits at infoPanel.Width
                    // − 36; the offset runs from 0 to 28.
                    if (wheelTimer.Enabled)
                    {
                        //if wheeltimer is enabled, then update the time loading indicator
                        pnlTiming.Left = infoPanel.Width - 50+ (secondCount % 5*7);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // An object disposed mid-tick stops polling and hands over to reconnect.
                if (wheelTimer != null)
                    wheelTimer.Enabled = false;
                reconnect();
            }
        }
        /// <summary>
        /// Refreshes the form through populateFields, after clearing returning and setting the name
        /// label to "Disconnected". If the form was disposed, the timer stops, and reconnect runs
        /// only while DialogResult is still None; that is no longer the case after
        /// buttons_disconnectedClick sets OK.
        /// </summary>
        private void clockUpdateOnMinutes_Tick(object sender, EventArgs e)
        {
            try
            {
                returning = false;
                lblName.Text = "Disconnected";
                populateFields();
            }
            catch (ObjectDisposedException)
            {
                clockUpdateOnMinutes.Enabled = false;
                if (DialogResult == System.Windows.Forms.DialogResult.None)
                {
                    lblName.Text = "Disconnected";
                    reconnect();
                }
            }
        }
        /// <summary>
        /// Called after each successful data load to update an array
        /// that contains the alert levels for each configured wheel.
        /// </summary>
        /// <param name="updatingPosition">1D array update index</param>
        /// <param name="loadAll">Whether to load ALL configured wheel positions or just one wheel position</param>
        private void updateAlertLevelArray(int updatingPosition, bool loadAll)
        {
            // With loadAll, the array is recreated at TemplateSize[0] entries and every position
            // is set. Otherwise only updatingPosition is set, in the existing array, which must
            // already exist.
            if (m_unitProps != null)
            {
                if (loadAll)
                {
                    alertLevels = new int[m_unitProps.TemplateSize[0].Value];
                    updatingPosition = 0;
                }
                // The loop stops at the shorter of alertLevels and WheelRTD, so after a full load
                // any positions past WheelRTD's end stay 0.
                while (updatingPosition < alertLevels.Length && updatingPosition < m_unitProps.WheelRTD.Length)
                {
                    // Checks run highest level first, and the first match wins. Level 4 needs
                    // neither transmissions nor an enabled wheel, levels 3 and 2 need both, and
                    // the temperature checks also need an internal sensor. For example, status 4
                    // gives 4 & 13 = 4, so level 4 whatever the alerts.
                    if ((m_unitProps.WheelRTD[updatingPosition].status & (byte)13) != 0) //battery critical, sensor failure or invalid data (1,4,8/13)
                    {
                        alertLevels[updatingPosition] = 4;
                    }
                    else if ((m_unitProps.WheelRTD[updatingPosition].txCount > 0) &&
                             (m_unitProps.WheelInfo[updatingPosition].en == 1) &&
                             ((m_unitProps.WheelRTD[updatingPosition].alerts & 80) != 0)) //Max L2 or Min L2 pressure alert (64,16/80)
                    {
                        alertLevels[updatingPosition] = 3;
                    }
                    else if ((m_unitProps.WheelRTD[updatingPosition].txCount > 0) &&
                             (m_unitProps.WheelInfo[updatingPosition].en == 1) &&
                             (DataConv.ID2Internal(DataConv.Str2ID(m_unitProps.WheelInfo[updatingPosition].sid))) &&
                             ((m_unitProps.WheelRTD[updatingPosition].alerts & 4) != 0)) //Max L2 temperature alert (4)
                    {
                        alertLevels[updatingPosition] = 3;
                    }
                    else if ((m_unitProps.WheelRTD[updatingPosition].txCount > 0) &&
                             (m_unitProps.WheelInfo[updatingPosition].en == 1) &&
                            ((m_unitProps.WheelRTD[updatingPosition].alerts & 160) != 0)) //Max L1 or Min L1 pressure alert (128,32/160) 
                    {
                        alertLevels[updatingPosition] = 2;
                    }
                    else if ((m_unitProps.WheelRTD[updatingPosition].txCount > 0) &&
                             (m_unitProps.WheelInfo[updatingPosition].en == 1) &&
                            (DataConv.ID2Internal(DataConv.Str2ID(m_unitProps.WheelInfo[updatingPosition].sid))) &&
                             ((m_unitProps.WheelRTD[updatingPosition].alerts & 8) != 0)) //Max L1 temperature alert (8)
                    {
                        alertLevels[updatingPosition] = 2;
                    }
                    else if ((m_unitProps.WheelRTD[updatingPosition].status & (byte)2) != 0) //logger data is stale (2)
                    {
                        alertLevels[updatingPosition] = 1;
                    }
                    else //normal
                    {
                        alertLevels[updatingPosition] = 0;
                    }
                    if (loadAll)
                    {
                        updatingPosition++;
                    }
                    else
                    {
                        updatingPosition = alertLevels.Length; //breaks the loop
                    }
                }
            }
        }
        /// <summary>
        /// Clicking on this button will exit the Home Form
        /// returning control back to the Select screen.
        /// </summary>
        private void buttons_disconnectedClick(object sender, EventArgs e)
        {
            // Asks for confirmation, naming the unit, or "the current unit" when there are no
            // properties. Answering No leaves everything running.
            if (tsMessage.Show(this, "This will disconnect you from " + (m_unitProps != null ? m_unitProps.Name.Value : "the current unit") + ".  Continue?", "Home", MessageBoxButtons.YesNo,
                tsMessage.WarningLevel.BLUE) == System.Windows.Forms.DialogResult.Yes)
            {
                if (loadingPF != null)
                {
                    stopLoadingMessage();
                }
                // Both timers stop before DialogResult is set to OK, so neither keeps polling the
                // unit once the result is set.
                wheelTimer.Enabled = false;
                clockUpdateOnMinutes.Enabled = false;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
