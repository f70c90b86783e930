/*
 * Shows a read-only list that compares a unit's new settings with its old ones before settings are
 * saved or loaded, grouped as general, wheel, network and advanced items. Each constructor stores
 * the settings objects it receives, builds the layout that fits the screen height, and then calls
 * populateFields, which reads nuProps and oldProps to fill changedList. In override mode every
 * setting is listed and marked. Otherwise, a setting is listed only when its Changed flag is set,
 * and it is marked when its value differs from oldProps. The two toolbar buttons close the dialog
 * with different DialogResult values, so the caller can tell confirming apart from going back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElroFen.Controls;
using BelmeLor;
using ValteFen;
using System.Net;
using System.Threading;
using System.Drawing;

namespace ElroFen
{
    public partial class SettingsImportExportDialog : TSForm
    {
        /// <summary>
        /// Builds the layout and fills the list with no settings stored by this constructor, so
        /// populateFields depends on nuProps and oldProps already holding values.
        /// </summary>
        public SettingsImportExportDialog()
        {
			// Screens up to 640 pixels high get the compact layout. Only that layout wires the
			// Load security check, and only the larger layout wires the Resize handler.
			if( Screen.PrimaryScreen.Bounds.Height < 641 ) {
				InitializeComponent320();
			} else {
				InitializeComponent800();
			}

            populateFields(false);
        }

        /// <summary>
        /// Save mode: lists every setting of nuProps and marks all of them, because populateFields
        /// receives override = true.
        /// </summary>
        public SettingsImportExportDialog( WHTemplate wht, UnitProperties nuProps )
        {
        	this.wht = wht;
        	this.nuProps = nuProps;
			if( Screen.PrimaryScreen.Bounds.Height < 641 ) {
				InitializeComponent320();
			} else {
				InitializeComponent800();
			}
			// Set after InitializeComponent, which is where the header label is created and given
			// its default "Load Settings File" text.
			this.lblHeader.Text = "Save Settings";

        	// With override true, each `overide || ...` mark short-circuits before reading
        	// oldProps, and the wheel loop takes its oldProps == null branch. So oldProps can stay
        	// unset here.
        	this.populateFields(true);
        }

		/// <summary>
		/// Load mode: derives the new properties from uParams plus an active configuration object,
		/// then compares them with oldProps.
		/// </summary>
		public SettingsImportExportDialog( WHTemplate wht, UnitParams uParams, object uca, UnitProperties oldProps )
        {
        	this.wht = wht;
        	this.uParams = uParams;
        	this.oldProps = oldProps;

        	// The catch runs on any exception from the try, including one thrown inside
        	// ChangedParams2UnitProperties, and not only a failed cast. In that case the object is
        	// treated as UnitConfigActive instead.
        	try{
        		UnitConfigActive2 uc2 = (UnitConfigActive2)uca;
        		// The result is also stored in the static MainFrm.nuProps, so other code that
        		// reads that field sees the same object as this dialog.
        		MainFrm.nuProps = xmlImportExportSettings.ChangedParams2UnitProperties(uParams, uc2);
        		xmFileVersion = 2;
			}
    		catch(Exception) {
        	    UnitConfigActive uc = (UnitConfigActive)uca;
        	    MainFrm.nuProps = xmlImportExportSettings.ChangedParams2UnitProperties(uParams, uc);
        		xmFileVersion = 2;
    		}
    		nuProps = MainFrm.nuProps;
			if( Screen.PrimaryScreen.Bounds.Height < 641 ) {
				InitializeComponent320();
			} else {
				InitializeComponent800();
			}

        	// Runs after InitializeComponent because changedList is only created there.
        	populateFields(false);
        }

        /// <summary>
        /// Builds each group's rows in a local list first, so the group header's mark can be
        /// computed before the header and then its rows are added to changedList.
        /// </summary>
        private void populateFields( bool overide )
        {
        	// Scale factor for the template icon. A width of 638 gives 638 / 220 = 2, so the icon
        	// is 66 x 66 pixels. Widths under 220 would give 0, which is raised to 1.
        	rConst = Math.Max( 1, Width / 220);

        	List<DataItem> items = new List<DataItem>();
        	List<DataItem> wheelItems = new List<DataItem>();
        	List<DataItem> networkItems = new List<DataItem>();
        	List<DataItem> advancedItems = new List<DataItem>();

			// These flags choose the display units: PSI unless the unit is set to kPa, and °C or
			// °F for temperatures.
			bool isPSI = !TSSettings.Instance.IsKPA;
			bool isDeg = TSSettings.Instance.IsCelsius;

        	// Every item follows this pattern: it is shown when its Changed flag is set or in
        	// override mode, and it is marked when override is on or its value differs from the
        	// old one.
        	if(nuProps.Name.Changed || overide) {
                items.Add( new DataItem( "Unit Name", nuProps.Name.Value, overide || nuProps.Name.Value != oldProps.Name.Value) );
        	}

        	if(nuProps.LogInterval.Changed || overide) {
           		// Values above 61 are shown as whole hours by integer division, so 90 becomes "1
           		// hours" and 120 becomes "2 hours". The values 60 and 61 show "1 Hour", and
           		// anything lower is shown in minutes.
           		items.Add( new DataItem("Data Logging Interval", nuProps.LogInterval.Value > 61 ?
           			nuProps.LogInterval.Value / 60 + " hours"
           			: nuProps.LogInterval.Value > 59 ? "1 Hour": nuProps.LogInterval.Value + " minutes",
           			overide || nuProps.LogInterval.Value != oldProps.LogInterval.Value) );
        	}

			if( nuProps.PressureAlertsEnabled.Changed || overide ) {
				items.Add( new DataItem("Global Pressure Alerts", nuProps.PressureAlertsEnabled.Value ? "Enabled" : "Disabled", overide || nuProps.PressureAlertsEnabled.Value != oldProps.PressureAlertsEnabled.Value) );
			}

			if( nuProps.TemperatureAlertsEnabled.Changed || overide ) {
				items.Add( new DataItem("Global Temperature Alerts", nuProps.TemperatureAlertsEnabled.Value ? "Enabled" : "Disabled", overide || nuProps.TemperatureAlertsEnabled.Value != oldProps.TemperatureAlertsEnabled.Value) );
			}

			if( nuProps.RFAlertTimeout.Changed || overide ) {
				items.Add( new DataItem("Sensor RF Alert Timeout", nuProps.RFAlertTimeout.Value + " minutes", overide || nuProps.RFAlertTimeout.Value != oldProps.RFAlertTimeout.Value) );
			}

			if( nuProps.AtmoCompAuto.Changed || overide ) {
				items.Add( new DataItem("Altitude Compensation", nuProps.AtmoCompAuto.Value ? "Auto" : "Manual", overide || nuProps.AtmoCompAuto.Value != oldProps.AtmoCompAuto.Value) );
			}

			if( nuProps.Atmosphere.Changed || overide ) {
				items.Add( new DataItem("Atmospheric Pressure", nuProps.Atmosphere.Value + "kPa", overide || nuProps.Atmosphere.Value != oldProps.Atmosphere.Value) );
			}

			if( nuProps.RelayMode.Changed || overide ) {
				// Modes 0, 1 and 2 have their own text. Any other value shows "External Device
				// Control".
				items.Add( new DataItem("Relay Mode", nuProps.RelayMode.Value == 0 ? "Disabled" :
														nuProps.RelayMode.Value == 1 ? "Closed on any alert" :
														nuProps.RelayMode.Value == 2 ? "Closed on Level 2 alert" :
														"External Device Control", overide || nuProps.RelayMode.Value != oldProps.RelayMode.Value) );
			}

			if( nuProps.Pin.Changed || overide ) {
				// "D4" pads the pin to four digits, so 42 is shown as "0042".
				items.Add( new DataItem("Pin Code", nuProps.Pin.Value.ToString( "D4" ), overide || nuProps.Pin.Value != oldProps.Pin.Value) );
			}

			if( nuProps.DisplayAlertNotifications.Changed || overide ) {
				items.Add( new DataItem("Show Alerts on Display Unit", nuProps.DisplayAlertNotifications.Value ? "Yes" : "No", overide || nuProps.DisplayAlertNotifications.Value != oldProps.DisplayAlertNotifications.Value ) );
			}

			if( nuProps.ColdPressureEnabled.Changed || overide ) {
				items.Add( new DataItem("Cold Pressure Alerts", nuProps.ColdPressureEnabled.Value ? "Yes" : "No", overide || nuProps.ColdPressureEnabled.Value != oldProps.ColdPressureEnabled.Value ) );
			}


		    // The group header is marked when at least one of its rows is marked. An empty group
		    // adds no header at all.
		    if (items.Count > 0) {
		        bool itemChanged = false;
		             for (int i = 0; i < items.Count; i++) {
		                if (items[i].changed) {
		                    itemChanged = true;
		                }
		        }
		        changedList.addItem(new HeaderItem("General Settings", itemChanged));
		             for (int i = 0; i < items.Count; i++) {
		                changedList.addItem(items[i]);
		             }
		     }



		     // All entries start false. The wheel icon is drawn through the drawWheel delegate,
		     // which paints every wheel with the NODATA colour.
		     bool[] wArr = new bool[wht.Wheels.Length];
		     // Two images of the same size: bmp for the normal state and bmpDn for the pressed
		     // state.
		     Bitmap bmp = new Bitmap(33 * rConst, 33 * rConst);
		     Bitmap bmpDn = new Bitmap(33 * rConst, 33 * rConst);
		    	whCtl = new BelmeLor.Controls.wheelControl(wht, wArr);
		    	whCtl.drawWh = drawWheel;
		    	Graphics g = Graphics.FromImage(bmp);
		    	whCtl.DrawControlToGraphics(g, new Rectangle(0, 0, 33 * rConst, 33 * rConst));
		        // White lines along the left and top edges of each image.
		        g.DrawLine(pWhite, 0, 0, 0, bmp.Height);
		        g.DrawLine(pWhite, 0, 0, bmp.Width, 0);
		    	// Switches the control to its down state before the second image is drawn.
		    	whCtl.isPPCListDownState = true;
		    	whCtl.drawWh = drawWheel;
		    	g = Graphics.FromImage(bmpDn);
		    	whCtl.DrawControlToGraphics(g, new Rectangle(0, 0, 33 * rConst, 33 * rConst));
		        g.DrawLine(pWhite, 0, 0, 0, bmp.Height);
		        g.DrawLine(pWhite, 0, 0, bmp.Width, 0);

		        bool settingsChanged = false;
		        bool widChanged = false;
		        bool alertChanged = false;
		        bool rfaChanged = false;
		        bool wheelWidChanged = false;
		        bool wheelAlertChanged = false;
		        bool wheelRfaChanged = false;
		        bool anyWheelChanged = false;

		        string strSid = "";
		        string strRfa = "";
        		// These column flags come only from WheelInfo[0]. They are true when the template
        		// changed and wheel 0 reports that kind of change; otherwise they fall back to
        		// override.
        		widChanged = nuProps.TemplateChanged.Value && nuProps.WheelInfo[0].WIDChanged ? true : overide;
        		alertChanged = nuProps.TemplateChanged.Value && nuProps.WheelInfo[0].AlertChanged  ? true : overide;
        		rfaChanged = nuProps.TemplateChanged.Value && nuProps.WheelInfo[0].RFAChanged  ? true : overide;

        		wheelItems.Add( new HeaderItem("Wheel Settings", false) );
        		// The template row is marked when the template changed and no longer matches
        		// MainFrm.wht, or in override mode.
        		wheelItems.Add( new TemplateItem(bmp, bmpDn, wht.templateName, nuProps.TemplateChanged.Value && !WheelTemplates.Matches(MainFrm.wht, wht) ? true : overide ) );
        		wheelItems.Add( new DoubleHeaderItem("WPOS    LPA     HPA     HTA     TRIM", " WID     " + (isPSI ? "(PSI)    (PSI)" : "(kPa)    (kPa)")
        														+ "   " + (isDeg ? " (°C)" : " (°F)") + "     STAT" , false ) );
        		// The per-wheel flags are reset for each wheel compared against the old settings,
        		// so only the wheels that differ are marked.
        		for( int w = 0; w < nuProps.WheelInfo.Length; w++ ) {
        			// With no old properties, every wheel is marked in every column.
        			if( oldProps == null ) {
	        			wheelWidChanged = true;
	        			wheelAlertChanged = true;
	        			wheelRfaChanged = true;
	        			settingsChanged = true;
        			} else {
	            		if( w < nuProps.WheelInfo.Length && w < oldProps.WheelInfo.Length  ) {
		            		wheelWidChanged = false; wheelAlertChanged = false; wheelRfaChanged = false; settingsChanged = false;
		            		// A wheel-count mismatch marks the WID column of every wheel compared.
		            		if( nuProps.WheelInfo.Length != oldProps.WheelInfo.Length || nuProps.WheelInfo[w].sid != oldProps.WheelInfo[w].sid || overide ) {
		            			wheelWidChanged = true;
		            		}
		            		if( nuProps.WheelInfo[w].lpa1 != oldProps.WheelInfo[w].lpa1
		            					|| nuProps.WheelInfo[w].lpa2 != oldProps.WheelInfo[w].lpa2
		            					|| nuProps.WheelInfo[w].hpa1 != oldProps.WheelInfo[w].hpa1
		            					|| nuProps.WheelInfo[w].hpa2 != oldProps.WheelInfo[w].hpa2
		            					|| nuProps.WheelInfo[w].hta1 != oldProps.WheelInfo[w].hta1
		            					|| nuProps.WheelInfo[w].hta2 != oldProps.WheelInfo[w].hta2
		            					|| nuProps.WheelInfo[w].ptrim != oldProps.WheelInfo[w].ptrim
		            					|| nuProps.WheelInfo[w].htaen != oldProps.WheelInfo[w].htaen ) {
		            			wheelAlertChanged = true;
							}
						    // A change in en marks only the row's STAT mark, not any single
						    // column.
						    if( nuProps.WheelInfo[w].en != oldProps.WheelInfo[w].en ) {
						    	settingsChanged = true;
						    }
		            		if( nuProps.WheelInfo[w].rfaen != oldProps.WheelInfo[w].rfaen || overide) {
		            			wheelRfaChanged = true;
		            		}
        				}
        			}
        			// The row mark also covers any changed column. A column is only shown as
        			// marked if the matching wheel-0 flag from above is also true.
        			settingsChanged = settingsChanged || wheelWidChanged || wheelAlertChanged || wheelRfaChanged;
        			// Only column marks feed the header mark. A wheel whose only change is en does
        			// not mark the header.
        			anyWheelChanged = anyWheelChanged || widChanged && wheelWidChanged || alertChanged && wheelAlertChanged || rfaChanged && wheelRfaChanged;

                    strSid = nuProps.WheelInfo[w].sid;
                    // Thresholds are converted with intToPSI or intToKPA, and temperatures with
                    // intToDEGC or intToDEGF. The int casts drop any fractional part.
                    int lpa1APIValue = isPSI ? (int)DataConv.intToPSI(nuProps.WheelInfo[w].hpa2) : (int)DataConv.intToKPA(nuProps.WheelInfo[w].hpa2);
                    int lpa2APIValue = isPSI ? (int)DataConv.intToPSI(nuProps.WheelInfo[w].hpa1) : (int)DataConv.intToKPA(nuProps.WheelInfo[w].hpa1);
                    int hpa1APIValue = isPSI ? (int)DataConv.intToPSI(nuProps.WheelInfo[w].lpa1) : (int)DataConv.intToKPA(nuProps.WheelInfo[w].lpa1);
                    int hpa2APIValue = isPSI ? (int)DataConv.intToPSI(nuProps.WheelInfo[w].lpa2) : (int)DataConv.intToKPA(nuProps.WheelInfo[w].lpa2);

                    int htaHotAPIValue = isDeg ? (int)DataConv.intToDEGC(nuProps.WheelInfo[w].hta1) : (int)DataConv.intToDEGF(nuProps.WheelInfo[w].hta1);
                    int htaMaxAPIValue = isDeg ? (int)DataConv.intToDEGC(nuProps.WheelInfo[w].hta2) : (int)DataConv.intToDEGF(nuProps.WheelInfo[w].hta2);
                    // ptrim is converted only for PSI display. In kPa mode the stored value is
                    // shown as it is.
                    int ptrim = isPSI ? (int)DataConv.KPA2PSI((int)nuProps.WheelInfo[w].ptrim) : nuProps.WheelInfo[w].ptrim;
                    // Only 1 shows "on". Any other value shows "off".
                    strRfa = nuProps.WheelInfo[w].rfaen == 1 ? "on" : "off";
        			// The wheel position is 1-based, so w = 0 is shown as 1.
        			wheelItems.Add( new WheelItem( int.Parse( (w+1).ToString() ),
        												strSid,
        												htaHotAPIValue,
        												htaMaxAPIValue,
        												lpa1APIValue,
        												lpa2APIValue,
        												hpa1APIValue,
        												hpa2APIValue,
        												ptrim,
        												strRfa,
        												widChanged && wheelWidChanged,
        												alertChanged && wheelAlertChanged,
        												rfaChanged && wheelRfaChanged,
        												settingsChanged
        												) );

        		}
		        if (wheelItems.Count > 0) {
		        	for (int i = 0; i < wheelItems.Count; i++) {
		        		// The wheel header rows were created unmarked. They get their mark here,
		        		// after the loop, from whether any wheel was marked in any column.
		        		if(wheelItems[i].GetType() == typeof(DoubleHeaderItem) || wheelItems[i].GetType() == typeof(HeaderItem) ) {
		        			// Other row types keep the marks they were built with.
		        			wheelItems[i].changed = anyWheelChanged || overide;
		        		}
		             	changedList.addItem(wheelItems[i]);
		            }
		        }

        	if( nuProps.RegHost.Changed || overide ) {
				networkItems.Add( new DataItem("Server IP Address", nuProps.RegHost.Value, overide || nuProps.RegHost.Value != oldProps.RegHost.Value) );
			}
			if( nuProps.RegPort.Changed || overide ) {
				networkItems.Add( new DataItem("Server Port Number", nuProps.RegPort.Value.ToString(), overide || nuProps.RegPort.Value != oldProps.RegPort.Value) );
			}
			if( nuProps.RegMode.Changed || overide ) {
				networkItems.Add( new DataItem("Registration Mode", nuProps.RegMode.Value == (int)UnitProperties.RegistrationMode.RegModeDisabled ? "Disabled" :
																	nuProps.RegMode.Value == (int)UnitProperties.RegistrationMode.RegModeIntervalOnly ? "Interval" :
																	(nuProps.RegMode.Value == (int)UnitProperties.RegistrationMode.RegModeIntervalAlerts ? "Interval and Alerts" : "UNKNOWN REGISTRATION MODE"),
																	overide || nuProps.RegMode.Value != oldProps.RegMode.Value) );
			}
			if( nuProps.RegInterval.Changed || overide ) {
				networkItems.Add( new DataItem("Registration Interval", nuProps.RegInterval.Value.ToString() + " Minutes", overide || nuProps.RegInterval.Value != oldProps.RegInterval.Value) );
			}
			if( nuProps.NetPort.Changed || overide ) {
				networkItems.Add( new DataItem("Listening Port", nuProps.NetPort.Value.ToString(), overide || nuProps.NetPort.Value != oldProps.NetPort.Value) );
			}
			if( nuProps.DNSPrimary.Changed || overide ) {
				// Addresses are shown as dotted strings built with IPAddress, and old and new
				// values are compared in that string form.
				networkItems.Add( new DataItem("Primary DNS", new IPAddress(nuProps.DNSPrimary.Value).ToString(), overide || new IPAddress(nuProps.DNSPrimary.Value).ToString() != new IPAddress(oldProps.DNSPrimary.Value).ToString() ) );
			}
			if( nuProps.DNSSecondary.Changed || overide ) {
				networkItems.Add( new DataItem("Secondary DNS", new IPAddress(nuProps.DNSSecondary.Value).ToString(), overide || new IPAddress(nuProps.DNSSecondary.Value).ToString() != new IPAddress(oldProps.DNSSecondary.Value).ToString() ) );
			}

			// Interface types other than Wired or Mobile add no interface-specific rows.
			if( nuProps.NetInterface.Value == NetworkConfiguration.NetworkInterfaceType.Wired ) {	//Wireless non implemented at moment
				if( nuProps.DHCPEnabled.Changed || overide ) {
					networkItems.Add( new DataItem("DHCP Enabled", nuProps.DHCPEnabled.Value ? "Yes" : "No", overide || nuProps.DHCPEnabled.Value != oldProps.DHCPEnabled.Value ) );
				}
				if( nuProps.NetIP.Changed || overide ) {
					networkItems.Add( new DataItem("Unit IP Address", new IPAddress(nuProps.NetIP.Value).ToString(), overide || new IPAddress(nuProps.NetIP.Value).ToString() != new IPAddress(oldProps.NetIP.Value).ToString()) );
				}
				if( nuProps.NetGateway.Changed || overide ) {
					networkItems.Add( new DataItem("Unit IP Gateway", new IPAddress(nuProps.NetGateway.Value).ToString(), overide || new IPAddress(nuProps.NetGateway.Value).ToString() != new IPAddress(oldProps.NetGateway.Value).ToString()) );
				}
				if( nuProps.NetMask.Changed || overide ) {
					networkItems.Add( new DataItem("Subnet Mask", new IPAddress(nuProps.NetMask.Value).ToString(), overide || new IPAddress(nuProps.NetMask.Value).ToString() != new IPAddress(oldProps.NetMask.Value).ToString()) );
				}
			}
			if( nuProps.NetInterface.Value == NetworkConfiguration.NetworkInterfaceType.Mobile ) {
				if( nuProps.ApnName.Changed || overide ) {
					networkItems.Add( new DataItem("APN Name", nuProps.ApnName.Value, overide || nuProps.ApnName.Value != oldProps.ApnName.Value) );
				}
				if( nuProps.ApnUsername.Changed || overide ) {
					networkItems.Add( new DataItem("APN User", nuProps.ApnUsername.Value, overide || nuProps.ApnUsername.Value != oldProps.ApnUsername.Value) );
				}
				if( nuProps.ApnPassword.Changed || overide ) {
					networkItems.Add( new DataItem("APN Password", nuProps.ApnPassword.Value, overide || nuProps.ApnPassword.Value != oldProps.ApnPassword.Value) );
				}
				if( nuProps.ApnRoam.Changed || overide ) {
					networkItems.Add( new DataItem("Roaming Enabled", nuProps.ApnRoam.Value ? "Yes" : "No", overide || nuProps.ApnRoam.Value != oldProps.ApnRoam.Value) );
				}
				if( nuProps.NetUserID.Changed || overide ) {
					networkItems.Add( new DataItem("IMEI", nuProps.NetUserID.Value.ToString(), overide || nuProps.NetUserID.Value != oldProps.NetUserID.Value ) );
				}
				if( nuProps.NetDeviceID.Changed || overide ) {
					networkItems.Add( new DataItem("IMSI", nuProps.NetDeviceID.Value.ToString(), overide || nuProps.NetDeviceID.Value != oldProps.NetDeviceID.Value) );
				}
				if( nuProps.CellDataLimit.Changed || overide ) {
					networkItems.Add( new DataItem("CellDataLimit", nuProps.CellDataLimit.Value.ToString(), overide || nuProps.CellDataLimit.Value != oldProps.CellDataLimit.Value) );
				}
				if( nuProps.CellLimitResetDay.Changed || overide ) {
					networkItems.Add( new DataItem("CellLimitResetDay", nuProps.CellLimitResetDay.Value.ToString(), overide || nuProps.CellLimitResetDay.Value != oldProps.CellLimitResetDay.Value) );
				}
				if( nuProps.CellLimitResetEnabled.Changed || overide ) {
					networkItems.Add( new DataItem("CellLimitResetEnabled", nuProps.CellLimitResetEnabled.Value ? "Yes" : "No", overide || nuProps.CellLimitResetEnabled.Value != oldProps.CellLimitResetEnabled.Value) );
				}


			}

		    if (networkItems.Count > 0) {
		        bool itemChanged = false;
		             for (int i = 0; i < networkItems.Count; i++) {
		                if (networkItems[i].changed) {
		                    itemChanged = true;
		                }
		        }
		        changedList.addItem(new HeaderItem("Network Settings", itemChanged));
		             for (int i = 0; i < networkItems.Count; i++) {
		                changedList.addItem(networkItems[i]);
		             }
		     }

			if( nuProps.BluetoothMode.Changed || overide ) {
				// Mode 0 means the radio is shown as "Yes". Every other mode shows "No".
				advancedItems.Add( new DataItem("Bluetooth Radio", nuProps.BluetoothMode.Value == 0 ? "Yes" : "No", overide || nuProps.BluetoothMode.Value != oldProps.BluetoothMode.Value ) );
			}
			if( nuProps.AuxModuleMode.Changed || overide ) {
				// The stored integer is cast to AUX_MODULE_MODE, and AuxModuleString gives the
				// text shown.
				advancedItems.Add( new DataItem("Auxillary Module", UnitProperties.AuxModuleString((UnitProperties.AUX_MODULE_MODE)nuProps.AuxModuleMode.Value), overide || nuProps.AuxModuleMode.Value != oldProps.AuxModuleMode.Value ) );
			}

			if( advancedItems.Count > 0) {
				bool itemChanged = false;
					for (int i = 0; i < advancedItems.Count; i++) {
					if (advancedItems[i].changed) {
						itemChanged = true;
					}
				}
				changedList.addItem(new HeaderItem("Advanced Settings", itemChanged));
					for (int i = 0; i < advancedItems.Count; i++) {
						changedList.addItem(advancedItems[i]);
				}
			}
        }

        /// <summary>
        /// Matches whCtl.drawWh. It ignores the selected and enabled flags and fills each wheel
        /// position with the NODATA background.
        /// </summary>
        public void drawWheel(BelmeLor.Controls.wheelControl ctrl, Graphics BufferedGraphics,  Rectangle bounds,  bool selected,  bool enabled, int wPos)
        {
             ctrl.fillWheelBG(BufferedGraphics, wPos, bounds, BelmeLor.Controls.wheelControl.wheelColor.NODATA);
        }

        private void btnBack_click(object sender, EventArgs e)
        {
        	// Setting DialogResult on a modally shown form closes it. OK signals going back, while
        	// the confirm button returns Yes.
        	DialogResult = DialogResult.OK;
        }

        private void btnMinimize_Click( object sender, EventArgs e )
        {
            Fullscreen.doMinimizeForm(this);
        }

        private void btnLoadSave_Click(object sender, EventArgs e)
        {
        	// Yes tells the caller to go ahead with the load or save.
        	this.DialogResult = DialogResult.Yes;
        }

        private void SettingsImportExportDialog_Load(object sender, EventArgs e)
        {
            // When the protected-screen check fails, Abort closes the dialog as soon as it loads.
            if (!ScreenSecurity.verifyIfProtected(this, ScreenSecurity.Screens.VEHICLE_SETTINGS_IMPORT))
            {
                this.DialogResult = DialogResult.Abort;
            }
        }

        private void SettingsImportExportDialog_Resize(object sender, EventArgs e)
        {
			// Keeps this screen in portrait orientation whenever the form is resized.
			MobileUtils.holdScreenRotation( this, MobileUtils.ScreenTilt.PORTRAIT );
        }
    }
}
