/*
 * Holds the application's settings behind one shared instance, wrapping an AppSettings store that
 * is either loaded from Settings.xml or, when that load throws, a registry-backed REGSettings.
 * When the XML store loads, the constructor copies its values into the registry (only if the
 * registry holds no LicenseKey yet), deletes Settings.xml, and switches the store to the registry.
 * Most properties keep a private field that is filled from the store on first read while it is
 * empty, and their setters write through to the store. Some setters, and some defaulting getters,
 * also call update() to persist the change.
 */
using System;

namespace BelmeLor
{
    /**<description>
     * Loads in necessary configuration files/strings
     * returns values on request. Sets values on 
     * request
     * </description>*/
	public class TSSettings
	{
		private string strUnits;

		/// <summary>
		/// Creates the shared object on first read; the setter lets a caller replace it.
		/// </summary>
		public static TSSettings Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TSSettings();
				}
				return instance;
			}
			set
			{

				instance = value;
			}

		}

		public TSSettings()
		{
            try
            {
                // Any exception while loading Settings.xml falls back to the registry store.
                appSettings = XMLSettings.Retrieve("Settings.xml", null, true);
            }
            catch (Exception exc)
            {
                appSettings = new REGSettings();
                // document lost or corrupted
            }
            
			// The copy below relies on appSettings still being the XML store, so each this.X
			// getter reads the XML value; appSettings is switched to the registry only after the
			// copy.
			if (appSettings.GetType()==typeof(XMLSettings))
			{
				// Get the application path.
				System.Reflection.Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				// The first module's full file name gives the executable's folder, and
				// Settings.xml is expected beside it.
				string xmlPath = thisExe.GetModules()[0].FullyQualifiedName;
				string xmlSettingsfolderPath = System.IO.Path.GetDirectoryName(xmlPath) + "\\";
				string xmlFile = xmlSettingsfolderPath + "Settings.xml";				

				// TS2 2013-03-26 Keys required from the Settings.xml file. Import to registry
				REGSettings regSet = new REGSettings();
				// The import runs only while the registry has no LicenseKey, so a registry that
				// was already populated is not overwritten.
				if (regSet.getValue("LicenseKey") == "")
				{
					if (this.LogFolderPath != "")
					{
						regSet.setValue("logPath", this.LogFolderPath);
					}
					// An int's text is never empty, so btState is always copied, as 0 when nothing
					// was stored.
					if (this.BTState.ToString() != "")
					{
						regSet.setValue("btState", this.BTState.ToString());
					}
					if (this.TargetCold != "")
					{
						regSet.setValue("targetCold", this.TargetCold);
					}
					if (this.TargetValue != "")
					{
						regSet.setValue("targetValue", this.TargetValue);
					}
					if (this.STDiagnostic.ToString() != "")
					{
						regSet.setValue("STDiagnostic", this.STDiagnostic ? "1" : "0");
					}
					if (this.ShowHWTestBuilds.ToString() != "")
					{
						regSet.setValue("showHWTestBuilds", this.ShowHWTestBuilds ? "true" : "false");
					}
					if (this.ShowWHShapes.ToString() != "")
					{
						regSet.setValue("showWHShapes", this.ShowWHShapes.ToString());
					}
					if (this.ConnectedBTAddress != "")
					{
						regSet.setValue("connectedBTAddress", this.ConnectedBTAddress);
					}
					// Save the application path.
					if (this.AppFolderPath != "")
					{
						regSet.setValue("appPath", this.AppFolderPath);
					}
					// When the stored app path differs from the executable's folder, the
					// executable's folder replaces the value written just above.
					if(this.AppFolderPath != xmlSettingsfolderPath)
					{
						regSet.setValue("appPath", xmlSettingsfolderPath);
					}

					if (this.DeviceNames != "")
					{
						regSet.setValue("devNames", this.DeviceNames);
					}
					if (this.DeviceAddresses != "")
					{
						regSet.setValue("devAddrs", this.DeviceAddresses);
					}
					if (this.SaveBT != "")
					{
						regSet.setValue("saveBT", this.SaveBT);
					}


					// Screen password
					string sid = appSettings.getValue("SID");
					if (sid != "")
					{
						// TS2 2010-02-26 if the password is already Hex lets encode it
						if (sid != "" && sid.Substring(0, 2) == "0x" && sid.IndexOf("0x") == 0)
						{
							sid = DataConv.stringToB64(sid);//TS2 2010-02-26 if its in hex then encode it and store it
						}
						regSet.setValue("SID", sid);
					}
					// Protected screens
					if (appSettings.getValue("SCR") != "")
					{
						regSet.setValue("SCR", appSettings.getValue("SCR"));
					}

					// License Key
					if (this.LicenseKey != "")
					{
						regSet.setValue("LicenseKey", this.LicenseKey);
					}
					// Metric Units
					if (appSettings.getValue("units") != "")
					{
						strUnits = appSettings.getValue("units");
						if (strUnits != "")
						{
							// do the boolean inversion
							regSet.setValue("isMeters", strUnits[0] == '0' ? true.ToString() : false.ToString());
							regSet.setValue("isKPA", strUnits[1] == '0' ? true.ToString() : false.ToString());
							regSet.setValue("isCelsius", strUnits[2] == '0' ? true.ToString() : false.ToString());
						}
					}
				}
				// HERE delete the XMLfile
				System.IO.File.Delete(xmlFile);
				
				// XMLSettings keys are now stored in the Registry 
				appSettings = regSet;	// use the updated Registry setting interface instead of XML as appSettings	
			}
		}
		
		private string logFolderPath = "";
		public string LogFolderPath
		{
			get
			{
				if (logFolderPath == null || logFolderPath == "")
				{
					logFolderPath = appSettings.getValue("logPath");
				}
				return logFolderPath;
			}
			set
			{
				// "defaultPath" is a marker value; it becomes AppSettings.AppPath followed by
				// "Logs\", and that folder is created before the path is stored.
				if (value == "defaultPath")
				{
					value = AppSettings.AppPath + "Logs\\";
					System.IO.Directory.CreateDirectory(value);
				}
				logFolderPath = value;
				appSettings.setValue("logPath", logFolderPath.ToString());
			}
		}
		
		private int btState = 0;
		public int BTState
		{
			get
			{
				// A cached value of 0 counts as not loaded, so a stored 0 is read from the store
				// again on every get.
				if (btState != 0)
				{
					return btState;
				}
				
				// Get the option stored in the registry
				string btStateStr = appSettings.getValue("btState");
				if (btStateStr == "")
				{
					return 0;
				}
				// Non-numeric stored text makes int.Parse throw.
				return int.Parse(btStateStr);
			}
			set
			{
				btState = value;
				appSettings.setValue("btState", value.ToString());
				appSettings.update();
			}		
		}
		
		private string targetCold = "";
		public string TargetCold
		{
			get
			{
				if (targetCold == null || targetCold == "")
				{
					targetCold = appSettings.getValue("targetCold");
				}
				
				return targetCold;
			}
			set
			{
				appSettings.setValue("targetCold", value);
				targetCold = value;
			}
		}
		
		private string targetValue = "";
		public string TargetValue
		{
			get
			{
				if (targetValue == null || targetValue == "")
				{
					targetValue = appSettings.getValue("targetValue");
				}
				
				return targetValue;
			}
			set
			{
				appSettings.setValue("targetValue", value);
				targetValue = value;
			}
		}

		/**<summary>
		 * Returns whether or not to include additional diagnostic pressures
		 * with serial logging.
		 * </summary>*/
		public bool STDiagnostic
		{
			get
			{
				string boolString = appSettings.getValue("STDiagnostic");
				// When nothing is stored, "0" is written as the default and false is returned;
				// only "1" reads as true.
				if (boolString == null || boolString == "")
				{
					appSettings.setValue("STDiagnostic", "0");
				}
				return boolString == "1";
			}
			set
			{
				appSettings.setValue("STDiagnostic", value ? "1" : "0");
			}
		}	
		
		// Should the system allow us to connect to Early HW test builds
		public bool ShowHWTestBuilds
		{
			get
			{
				string boolString = appSettings.getValue("showHWTestBuilds");
				if (boolString == null || boolString == "")
				{
					appSettings.setValue("showHWTestBuilds", "false");
				}
				// The value is stored in lower case, so only the exact text "true" reads as true.
				return boolString == true.ToString().ToLower();
			}
			set
			{
				appSettings.setValue("showHWTestBuilds", value ? "true" : "false");
			}
		}	
		
		public bool ShowWHShapes
		{
			get
			{
				string boolString = appSettings.getValue("showWHShapes");
				if (boolString == null || boolString == "")
				{
					appSettings.setValue("showWHShapes", false.ToString());
				}
				// This comparison is case-sensitive against bool.ToString(), so only "True" reads
				// as true.
				return boolString == true.ToString();
			}
			set
			{
				appSettings.setValue("showWHShapes", value.ToString());
				appSettings.update();
			}
		}
		
		public bool ShowAllBTInSearch
		{
			get
			{
				// A missing value is saved as "False" and persisted at once through update().
				string boolString = appSettings.getValue("showAllBTInSearch");
				if (boolString == null || boolString == "")
				{
					appSettings.setValue("showAllBTInSearch", false.ToString());
					appSettings.update();
				}
				return boolString == true.ToString();
			}
			set
			{
				appSettings.setValue("showAllBTInSearch", value.ToString());
				appSettings.update();
			}
		}

		private string connectedBTAddress = "";
		public string ConnectedBTAddress
		{
			get
			{
				// The first non-empty value is cached, so later gets skip the store.
				if (connectedBTAddress != "")
				{
					return connectedBTAddress;
				}
				
				connectedBTAddress = appSettings.getValue("connectedBTAddress");
				
				return connectedBTAddress;
			}
			set
			{
				connectedBTAddress = value;
				appSettings.setValue("connectedBTAddress", connectedBTAddress);
				appSettings.update();
			}
		}
		
		/// <summary>
		/// A placeholder object that will not be used outside this class
		/// </summary>
		private AppSettings appSettings;
		
		// Initializing the Link, WH settings, and Preferences with a static pointer
		private static TSSettings instance;
		
		private string appFolderPath = "";
		public string AppFolderPath
		{
			get
			{
				if (appFolderPath == null || appFolderPath == "")
				{
					// When no path is stored, AppSettings.AppPath is used, stored, and its folder
					// is created.
					appFolderPath = appSettings.getValue("appPath");
					if (appFolderPath == null || appFolderPath == "")
					{
						appFolderPath = AppSettings.AppPath;
						appSettings.setValue("appPath", appFolderPath);
						System.IO.Directory.CreateDirectory(appFolderPath);					
					}
				}
				return appFolderPath;
			}
			set
			{
				appFolderPath = value;
				// The setter writes straight to the registry key through REGSettings, not through
				// appSettings.
				REGSettings.setTS2RegKey("appPath", value);
			}
		}

		private string xmlSettingsPath = "";
		public string XMLSettingsPath
		{
			get
			{
				if (xmlSettingsPath == "")
				{
					xmlSettingsPath = appSettings.getValue("xmlSettingsPath");
					// The default SavedSettings folder is created but not written back to the
					// store, so an empty stored value is replaced by this default on each new
					// instance.
					if (xmlSettingsPath == "")
					{
						xmlSettingsPath = AppSettings.AppPath + "SavedSettings\\";
						System.IO.Directory.CreateDirectory(xmlSettingsPath);					
					}
				}
				return xmlSettingsPath;
			}
			set
			{
				xmlSettingsPath = value;
				appSettings.setValue("xmlSettingsPath", value);
			}
		}
		
		private string deviceNames = "";
		public string DeviceNames
		{
			get
			{
				if (deviceNames != "")
				{
					return deviceNames;
				}
				
				deviceNames = appSettings.getValue("devNames");
				
				return deviceNames;
			}
			set
			{
				appSettings.setValue("devNames", value);
				appSettings.update();
				deviceNames = value;
			}
		}
				
		
		private string deviceAddresses = "";
		public string DeviceAddresses
		{
			get
			{
				if (deviceAddresses != "")
				{
					// The field can be null only after the setter was given null; in that case ""
					// is returned.
					if (deviceAddresses != null)
					{
						return deviceAddresses;
					}
					return "";
				}
				deviceAddresses = appSettings.getValue("devAddrs");
				// TrimEnd removes every trailing comma, e.g. "a,b,," becomes "a,b", and the
				// trimmed text is written back to the store.
				if (deviceAddresses != "" && deviceAddresses[deviceAddresses.Length-1] == ',')
				{
					// ha remove the comma and save it back
					deviceAddresses = deviceAddresses.TrimEnd(new char [] {','});
					appSettings.setValue("devAddrs", deviceAddresses);
				}
				return deviceAddresses;
			}
			set
			{
				// there is seemingly an issue with setting this block with a single comma.
				appSettings.setValue("devAddrs", value);
				appSettings.update();
				deviceAddresses = value;
			}
		}

		// Screen and Preference Settings (Protection, password)

		private string screenPassword = "";

		/// <summary>
		/// Reads the stored value, decoded, when none is held yet, so that a setter changes only its
		/// own part of it; it stays "" when nothing is stored.
		/// </summary>
		private void loadScreenPassword()
		{
			if(screenPassword =="")
			{
				screenPassword = appSettings.getValue("SID");
				if(screenPassword != "" && screenPassword.IndexOf("0x") != 0) // is in Base64 so convert it first
				{
					screenPassword = DataConv.B64toString(screenPassword);
				}
			}
		}

		public string ScreenPassword
		{
			get
			{
				// SID holds Base64 text of a string whose first three characters are "0x1"
				// (protection on) or "0x0" (off), followed by the password.
				if(screenPassword == "" )
				{
					screenPassword = appSettings.getValue("SID");
				}
				if(screenPassword == "")//Populate the default password;
				{
					// The default "0x0RESET" leaves protection off, and the getter then returns
					// "RESET" as the password.
					screenPassword = "0x0RESET";
					appSettings.setValue("SID", DataConv.stringToB64(screenPassword));
					appSettings.update();
				}
				// Text not starting with "0x" is treated as Base64 and decoded; the decoded text
				// stays cached, so it is decoded only once.
				if(screenPassword.IndexOf("0x") != 0) // is in Base64 so convert it first
				{
					screenPassword = DataConv.B64toString(screenPassword);
				}
				// The first three characters are skipped, so "0x1abc" returns "abc".
				return screenPassword.Substring(3, screenPassword.Length - 3);			 
			}
			set
			{
				loadScreenPassword();
				if(screenPassword =="")
				{
					screenPassword = "0x1";
				}
				// Keeps the three-character flag and replaces only the password, so stored
				// "0x0RESET" set to "pw" becomes "0x0pw"; with nothing stored the flag starts as
				// "0x1".
				screenPassword = screenPassword.Substring(0, 3 ) + value;

				appSettings.setValue("SID", DataConv.stringToB64(screenPassword));
				appSettings.update();
			}
		}

		public bool screenPassEnabled
		{
			get
			{
				if(screenPassword == "" )
				{
					screenPassword = appSettings.getValue("SID");
				}
				if(screenPassword == "")//Populate the default password;
				{
					screenPassword = "0x0RESET";
					appSettings.setValue("SID", DataConv.stringToB64(screenPassword));
					appSettings.update();
				}
				if(screenPassword.IndexOf("0x") != 0) // is in Base64 so convert it first
				{
					screenPassword = DataConv.B64toString(screenPassword);
				}
				// True when "0x1" appears anywhere in the decoded text.
				return (screenPassword.IndexOf("0x1") > -1);
			}
			set
			{
				loadScreenPassword();
				if(screenPassword =="")
				{
					screenPassword = "0x0RESET";
				}
				// Replaces only the flag and keeps the password, so "0x0RESET" set to true becomes
				// "0x1RESET".
				screenPassword = (value ? "0x1" : "0x0") + screenPassword.Substring(3, screenPassword.Length - 3);
				
				appSettings.setValue("SID", DataConv.stringToB64(screenPassword));
				appSettings.update();
			}
		}

		private string screensProtected = "";
		public string ScreensProtected
		{
			get
			{
				if(screensProtected == "" )
				{
					screensProtected = appSettings.getValue("SCR");
					if(screensProtected != "")
					{
						// The protected-screens text is stored in Base64 and decoded on first
						// read; an empty stored value stays "".
						screensProtected = DataConv.B64toString(screensProtected); 
					}
				}
				return screensProtected;			 
			}
			set
			{
				screensProtected = value;
				if(screensProtected != "")
				{
					// Empty text is stored as "" rather than encoded, so the getter's empty check
					// still matches it.
					appSettings.setValue("SCR", DataConv.stringToB64(screensProtected));
				}
				else
				{
					appSettings.setValue("SCR", "");
				}
			}
		}

		private string licensekey = "";
		public string LicenseKey
		{
			get
			{
				if(licensekey == "" )
				{
					licensekey = appSettings.getValue("LicenseKey");
					try
					{
						// Check if needs decoding
						bool decode = licensekey.Length > 6 ? true : false;
						for (int i = 0; i < licensekey.Length; i++)
						{
							if ((licensekey[i] < '0' || licensekey[i] > '9') && (licensekey[i] < 'a' || licensekey[i] > 'f') && (licensekey[i] < 'A' || licensekey[i] > 'F'))
							{
								decode = true;
							}
						}
						if (decode)
						{
							licensekey = DataConv.B64toString(licensekey);
							// The decoded key is written back, so later reads find plain text.
							appSettings.setValue("LicenseKey", licensekey);
						}
					}
					catch (Exception exc)
					{
						// no decoding
					}
				}
				return licensekey;			 
			}
			set
			{
				licensekey = value;
				if(licensekey != "")
				{
					appSettings.setValue("LicenseKey", licensekey);
				}
				else
				{
					appSettings.setValue("LicenseKey", "");
				}
				appSettings.update();
			}

		}

		private string saveBT = "";
		public string SaveBT
		{
			get
			{
				if(saveBT == "")
				{
					saveBT  = appSettings.getValue("saveBT");
				}
				return saveBT;
			}
			set
			{
				saveBT = value;
				appSettings.setValue("saveBT", saveBT);
				appSettings.update();
			}
		}

		private string isMeters = "";
		public bool IsMeters
		{
			get
			{				
				// The field is refreshed from the store on every get, so it is not a cache.
				isMeters  = appSettings.getValue("isMeters");
				if(isMeters == "")
				{
					// Metres is the default when nothing is stored.
					appSettings.setValue("isMeters", true.ToString());
					isMeters = true.ToString();
				}
				return isMeters == true.ToString();
			}
			set
			{
				appSettings.setValue("isMeters", value.ToString());
				isMeters = value.ToString();
				appSettings.update();
			}
		}

		// Is kilo Pascals or PSI
		private string isKPA = "";
		public bool IsKPA
		{
			get
			{				
				isKPA  = appSettings.getValue("isKPA");
				if(isKPA == "")
				{
					// PSI (false) is the default when nothing is stored.
					appSettings.setValue("isKPA", false.ToString());
					isKPA = false.ToString();
				}
				return isKPA == true.ToString();
			}
			set
			{
				appSettings.setValue("isKPA", value.ToString());
				isKPA = value.ToString();
				appSettings.update();
			}
		}

		private string isCelsius;
		public bool IsCelsius
		{
			get
			{				
				isCelsius  = appSettings.getValue("isCelsius");
				if(isCelsius == "")
				{
					// Celsius is the default when nothing is stored.
					appSettings.setValue("isCelsius", true.ToString());
					isCelsius = true.ToString();
				}
				return isCelsius == true.ToString();
			}
			set
			{
				appSettings.setValue("isCelsius", value.ToString());
				isCelsius = value.ToString();
				appSettings.update();
			}
		}		
	}
}
