/*
 * Moves a unit's configuration from imported settings into the live UnitProperties.
 * ChangedParams2UnitProperties rebuilds a UnitProperties from a parameter set. It then copies each
 * changed flag from an active-settings object onto the matching property, flattening per-vehicle
 * wheel flags into one wheel list. ApplyPropertyChanges copies only the flagged values into the
 * current properties, works out whether the registration host is an address or a name, and adopts
 * new template and wheel data when a template change is flagged. It acts on nothing but those
 * flags, so its changed set needs them filled in, as the first method does.
 */
using BelmeLor.Coms;

using System;
using System.Net;

namespace BelmeLor
{
public class xmlImportExportSettings
{
    /// <summary>
    /// Holds no state; every method shown is static.
    /// </summary>
    public xmlImportExportSettings()
    {
    }

    /// <summary>
    /// Delegates straight to UnitConfigActive2.FromUnitProperties, passing overrideChanged through
    /// unchanged.
    /// </summary>
    public static UnitConfigActive2 UnitConfigActiveFromUP(UnitProperties uProps, bool overrideChanged)
    {
        return UnitConfigActive2.FromUnitProperties(uProps, overrideChanged);
    }

    /// <summary>
    /// Overload for UnitConfigActive. It copies the same flags as the UnitConfigActive2 overload
    /// except PIN, PIN mode, auxiliary FMTCP and the three cellular data-limit settings. Those
    /// Changed flags stay as ToUnitProperties left them.
    /// </summary>
    public static UnitProperties ChangedParams2UnitProperties(ValteFen.UnitParams uParams, UnitConfigActive uca)
    {
        // Values come from uParams; only the Changed flags are overwritten below, so each property
        // ends up pairing an imported value with the flag taken from uca.
        UnitProperties currUP = uParams.ToUnitProperties();

        currUP.Name.Changed = uca.UnitSettingsActive.GenSettingsActive.UnitName;
        currUP.AtmoCompSupport.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport;
        currUP.AtmoCompAuto.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto;
        currUP.Atmosphere.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereComp;
        currUP.SensorAlertEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled;
        currUP.ColdPressureEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled;
        currUP.LogInterval.Changed = uca.UnitSettingsActive.GenSettingsActive.DatalogInterval;
        currUP.PressureAlertsEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert;
        currUP.TemperatureAlertsEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.GlobalTempAlert;
        currUP.RelayMode.Changed = uca.UnitSettingsActive.GenSettingsActive.RelayMode;
        currUP.RFAlertTimeout.Changed = uca.UnitSettingsActive.GenSettingsActive.RfAlertTimeout;
        currUP.SupportedVehicles.Changed = uca.UnitSettingsActive.GenSettingsActive.SupportedVehicles;
        currUP.BluetoothMode.Changed = uca.UnitSettingsActive.GenSettingsActive.BluetoothMode;
        currUP.AuxModuleMode.Changed = uca.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode;
        currUP.DHCPEnabled.Changed = uca.UnitSettingsActive.NetSettingsActive.DHCPEnabled;
        currUP.DHCPSupport.Changed = uca.UnitSettingsActive.NetSettingsActive.DHCPSupported;
        currUP.DNSSupported.Changed = uca.UnitSettingsActive.NetSettingsActive.DNSSupported;
        currUP.NetGateway.Changed = uca.UnitSettingsActive.NetSettingsActive.Gateway;
        currUP.RegHost.Changed = uca.UnitSettingsActive.NetSettingsActive.HostName;
        currUP.RegPort.Changed = uca.UnitSettingsActive.NetSettingsActive.HostPort;
        currUP.RegInterval.Changed = uca.UnitSettingsActive.NetSettingsActive.Interval;
        currUP.NetPort.Changed = uca.UnitSettingsActive.NetSettingsActive.ListenPort;
        currUP.NetIP.Changed = uca.UnitSettingsActive.NetSettingsActive.NetIP;
        currUP.DNSPrimary.Changed = uca.UnitSettingsActive.NetSettingsActive.PrimaryDNS;
        currUP.DNSSecondary.Changed = uca.UnitSettingsActive.NetSettingsActive.SecondaryDNS;
        currUP.NetMask.Changed = uca.UnitSettingsActive.NetSettingsActive.Subnet;
        currUP.RegMode.Changed = uca.UnitSettingsActive.NetSettingsActive.RegMode;

        currUP.ApnName.Changed = uca.UnitSettingsActive.CellSettingsActive.APN;
        currUP.ApnUsername.Changed = uca.UnitSettingsActive.CellSettingsActive.APNUsername;
        currUP.ApnPassword.Changed = uca.UnitSettingsActive.CellSettingsActive.APNPassword;
        currUP.ApnRoam.Changed = uca.UnitSettingsActive.CellSettingsActive.RoamEnabled;

        currUP.DisplayAlertNotifications.Changed = uca.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled;
        // ColdConfig takes its flag from the DisplayContrast setting of the display group.
        currUP.ColdConfig.Changed = uca.UnitSettingsActive.DispSettingsActive.DisplayContrast;

        // Cleared first so that the flag ends true only if a vehicle that has wheels is marked
        // with a template change.
        currUP.TemplateChanged.Value = false;

        // Running position in the flat WheelInfo list, advanced once per wheel of every vehicle
        // with a nonzero template size. For sizes 4, 0 and 6, vehicle 0 fills entries 0-3, vehicle
        // 1 adds none and vehicle 2 fills entries 4-9.
        int changedIndex = 0;

        for (int i = 0; i < currUP.TemplateSize.Length; i++)
        {
            // Vehicles with size 0 contribute no wheels and cannot raise TemplateChanged, even if
            // their Template flag is set.
            if (currUP.TemplateSize[i].Value > 0)
            {
                // One marked vehicle is enough, and nothing in the loop sets the flag back to
                // false.
                if (uca.VehicleSettingsActive[i].Template)
                {
                    currUP.TemplateChanged.Value = true;
                }
                // Every wheel of a populated vehicle gets all three flags copied, true or false,
                // so any earlier flags on those WheelInfo entries are overwritten.
                for (int j = 0; j < currUP.TemplateSize[i].Value; j++)
                {
                    // WheelSettingsActive is read at the vehicle-local index j, while WheelInfo
                    // uses the running index.
                    currUP.WheelInfo[changedIndex].AlertChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged;
                    currUP.WheelInfo[changedIndex].WIDChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged;
                    currUP.WheelInfo[changedIndex].RFAChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged;

                    changedIndex++;
                }
            }
        }

        // WheelInfo entries beyond the last counted wheel keep whatever flags ToUnitProperties
        // gave them.
        return currUP;
    }

    /// <summary>
    /// Same mapping for UnitConfigActive2, which also carries flags for PIN, auxiliary FMTCP and
    /// the cellular data limit.
    /// </summary>
    public static UnitProperties ChangedParams2UnitProperties(ValteFen.UnitParams uParams, UnitConfigActive2 uca)
    {
        UnitProperties currUP = uParams.ToUnitProperties();

        currUP.Name.Changed = uca.UnitSettingsActive.GenSettingsActive.UnitName;
        currUP.AtmoCompSupport.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereCompSupport;
        currUP.AtmoCompAuto.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereCompAuto;
        currUP.Atmosphere.Changed = uca.UnitSettingsActive.GenSettingsActive.AtmosphereComp;
        currUP.SensorAlertEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.SensorAlertEnabled;
        currUP.ColdPressureEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.ColdPressureEnabled;
        currUP.LogInterval.Changed = uca.UnitSettingsActive.GenSettingsActive.DatalogInterval;
        currUP.PressureAlertsEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.GlobalPressureAlert;
        currUP.TemperatureAlertsEnabled.Changed = uca.UnitSettingsActive.GenSettingsActive.GlobalTempAlert;
        currUP.RelayMode.Changed = uca.UnitSettingsActive.GenSettingsActive.RelayMode;
        currUP.RFAlertTimeout.Changed = uca.UnitSettingsActive.GenSettingsActive.RfAlertTimeout;
        currUP.SupportedVehicles.Changed = uca.UnitSettingsActive.GenSettingsActive.SupportedVehicles;
        currUP.BluetoothMode.Changed = uca.UnitSettingsActive.GenSettingsActive.BluetoothMode;
        // Pin and PinMode both take their flag from the single PinCode setting, so a change to it
        // marks both.
        currUP.Pin.Changed = uca.UnitSettingsActive.GenSettingsActive.PinCode;
        currUP.PinMode.Changed = uca.UnitSettingsActive.GenSettingsActive.PinCode;
        currUP.AuxModuleMode.Changed = uca.UnitSettingsActive.GenSettingsActive.AuxillaryModuleMode;
        currUP.AuxFMTCP.Changed = uca.UnitSettingsActive.GenSettingsActive.AuxillaryFMTCP;
        currUP.DHCPEnabled.Changed = uca.UnitSettingsActive.NetSettingsActive.DHCPEnabled;
        currUP.DHCPSupport.Changed = uca.UnitSettingsActive.NetSettingsActive.DHCPSupported;
        currUP.DNSSupported.Changed = uca.UnitSettingsActive.NetSettingsActive.DNSSupported;
        currUP.NetGateway.Changed = uca.UnitSettingsActive.NetSettingsActive.Gateway;
        currUP.RegHost.Changed = uca.UnitSettingsActive.NetSettingsActive.HostName;
        currUP.RegPort.Changed = uca.UnitSettingsActive.NetSettingsActive.HostPort;
        currUP.RegInterval.Changed = uca.UnitSettingsActive.NetSettingsActive.Interval;
        currUP.NetPort.Changed = uca.UnitSettingsActive.NetSettingsActive.ListenPort;
        currUP.NetIP.Changed = uca.UnitSettingsActive.NetSettingsActive.NetIP;
        currUP.DNSPrimary.Changed = uca.UnitSettingsActive.NetSettingsActive.PrimaryDNS;
        currUP.DNSSecondary.Changed = uca.UnitSettingsActive.NetSettingsActive.SecondaryDNS;
        currUP.NetMask.Changed = uca.UnitSettingsActive.NetSettingsActive.Subnet;
        currUP.RegMode.Changed = uca.UnitSettingsActive.NetSettingsActive.RegMode;

        currUP.ApnName.Changed = uca.UnitSettingsActive.CellSettingsActive.APN;
        currUP.ApnUsername.Changed = uca.UnitSettingsActive.CellSettingsActive.APNUsername;
        currUP.ApnPassword.Changed = uca.UnitSettingsActive.CellSettingsActive.APNPassword;
        currUP.ApnRoam.Changed = uca.UnitSettingsActive.CellSettingsActive.RoamEnabled;
        // The three cellular data-limit flags are copied only in this overload.
        currUP.CellDataLimit.Changed = uca.UnitSettingsActive.CellSettingsActive.CellDataLimit;
        currUP.CellLimitResetDay.Changed = uca.UnitSettingsActive.CellSettingsActive.CellLimitResetDay;
        currUP.CellLimitResetEnabled.Changed = uca.UnitSettingsActive.CellSettingsActive.CellLimitResetEnabled;

        currUP.DisplayAlertNotifications.Changed = uca.UnitSettingsActive.DispSettingsActive.DisplayAlertEnabled;
        currUP.ColdConfig.Changed = uca.UnitSettingsActive.DispSettingsActive.DisplayContrast;

        // Reset and recomputed as in the other overload. WheelInfo must hold at least as many
        // entries as the template sizes add up to, or the running index runs past its end.
        currUP.TemplateChanged.Value = false;

        int changedIndex = 0;

        for (int i = 0; i < currUP.TemplateSize.Length; i++)
        {
            if (currUP.TemplateSize[i].Value > 0)
            {
                if (uca.VehicleSettingsActive[i].Template)
                {
                    currUP.TemplateChanged.Value = true;
                }
                for (int j = 0; j < currUP.TemplateSize[i].Value; j++)
                {
                    currUP.WheelInfo[changedIndex].AlertChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].AlertLevelChanged;
                    currUP.WheelInfo[changedIndex].WIDChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].WIDChanged;
                    currUP.WheelInfo[changedIndex].RFAChanged = uca.VehicleSettingsActive[i].WheelSettingsActive[j].RFAlertChanged;

                    changedIndex++;
                }
            }
        }

        return currUP;
    }

    /// <summary>
    /// Merges changedProps into curProps field by field. A value is copied only when its Changed
    /// flag in changedProps is set, and unflagged values in curProps stay as they are. Scalar
    /// properties get their values copied, but their own Changed flags are left alone. Template and
    /// wheel entries are instead marked changed on curProps only when a value really differs. The
    /// shown code always returns true.
    /// </summary>
    public static bool ApplyPropertyChanges(UnitProperties curProps, UnitProperties changedProps)
    {
        // Changed is read only on changedProps; curProps' own Changed flags play no part in
        // deciding what to copy.
        if (changedProps.Name.Changed)
        {
            curProps.Name.Value = changedProps.Name.Value;
        }
        if (changedProps.AtmoCompSupport.Changed)
        {
            curProps.AtmoCompSupport.Value = changedProps.AtmoCompSupport.Value;
        }
        if (changedProps.AtmoCompAuto.Changed)
        {
            curProps.AtmoCompAuto.Value = changedProps.AtmoCompAuto.Value;
        }
        if (changedProps.Atmosphere.Changed)
        {
            curProps.Atmosphere.Value = changedProps.Atmosphere.Value;
        }
        if (changedProps.SensorAlertEnabled.Changed)
        {
            curProps.SensorAlertEnabled.Value = changedProps.SensorAlertEnabled.Value;
        }
        if (changedProps.ColdPressureEnabled.Changed)
        {
            curProps.ColdPressureEnabled.Value = changedProps.ColdPressureEnabled.Value;
        }
        if (changedProps.LogInterval.Changed)
        {
            curProps.LogInterval.Value = changedProps.LogInterval.Value;
        }
        if (changedProps.PressureAlertsEnabled.Changed)
        {
            curProps.PressureAlertsEnabled.Value = changedProps.PressureAlertsEnabled.Value;
        }
        if (changedProps.TemperatureAlertsEnabled.Changed)
        {
            curProps.TemperatureAlertsEnabled.Value = changedProps.TemperatureAlertsEnabled.Value;
        }
        if (changedProps.RelayMode.Changed)
        {
            curProps.RelayMode.Value = changedProps.RelayMode.Value;
        }
        if (changedProps.RFAlertTimeout.Changed)
        {
            curProps.RFAlertTimeout.Value = changedProps.RFAlertTimeout.Value;
        }
        if (changedProps.SupportedVehicles.Changed)
        {
            curProps.SupportedVehicles.Value = changedProps.SupportedVehicles.Value;
        }
        if (changedProps.BluetoothMode.Changed)
        {
            curProps.BluetoothMode.Value = changedProps.BluetoothMode.Value;
        }
        if (changedProps.Pin.Changed)
        {
            curProps.Pin.Value = changedProps.Pin.Value;
        }
        if (changedProps.PinMode.Changed)
        {
            curProps.PinMode.Value = changedProps.PinMode.Value;
        }
        if (changedProps.AuxModuleMode.Changed)
        {
            curProps.AuxModuleMode.Value = changedProps.AuxModuleMode.Value;
        }
        if (changedProps.AuxFMTCP.Changed)
        {
            curProps.AuxFMTCP.Value = changedProps.AuxFMTCP.Value;
        }
        if (changedProps.DHCPEnabled.Changed)
        {
            curProps.DHCPEnabled.Value = changedProps.DHCPEnabled.Value;
        }
        if (changedProps.DHCPSupport.Changed)
        {
            curProps.DHCPSupport.Value = changedProps.DHCPSupport.Value;
        }
        if (changedProps.DNSSupported.Changed)
        {
            curProps.DNSSupported.Value = changedProps.DNSSupported.Value;
        }
        if (changedProps.NetGateway.Changed)
        {
            curProps.NetGateway.Value = changedProps.NetGateway.Value;
        }
        // RegHost is the only scalar whose copy also updates a second property, RegHostType.
        if (changedProps.RegHost.Changed)
        {
            curProps.RegHost.Value = changedProps.RegHost.Value;

            // The host type is recomputed from the new text. A string that IPAddress.Parse accepts
            // is stored as an address type; anything that makes it throw, whether text that is not
            // an address or null, is stored as a host name.
            try
            {
                IPAddress tmpIP = IPAddress.Parse(curProps.RegHost.Value);
                curProps.RegHostType.Value = (int)UnitProperties.RegistrationHostType.RegHostIP;
            }
            catch (Exception)
            {
                curProps.RegHostType.Value = (int)UnitProperties.RegistrationHostType.RegHostName;
            }
        }
        if (changedProps.RegPort.Changed)
        {
            curProps.RegPort.Value = changedProps.RegPort.Value;
        }
        if (changedProps.RegInterval.Changed)
        {
            curProps.RegInterval.Value = changedProps.RegInterval.Value;
        }
        if (changedProps.NetPort.Changed)
        {
            curProps.NetPort.Value = changedProps.NetPort.Value;
        }
        if (changedProps.NetIP.Changed)
        {
            curProps.NetIP.Value = changedProps.NetIP.Value;
        }
        if (changedProps.DNSPrimary.Changed)
        {
            curProps.DNSPrimary.Value = changedProps.DNSPrimary.Value;
        }
        if (changedProps.DNSSecondary.Changed)
        {
            curProps.DNSSecondary.Value = changedProps.DNSSecondary.Value;
        }
        if (changedProps.NetMask.Changed)
        {
            curProps.NetMask.Value = changedProps.NetMask.Value;
        }
        if (changedProps.RegMode.Changed)
        {
            curProps.RegMode.Value = changedProps.RegMode.Value;
        }
        if (changedProps.ApnName.Changed)
        {
            curProps.ApnName.Value = changedProps.ApnName.Value;
        }
        if (changedProps.ApnUsername.Changed)
        {
            curProps.ApnUsername.Value = changedProps.ApnUsername.Value;
        }
        if (changedProps.ApnPassword.Changed)
        {
            curProps.ApnPassword.Value = changedProps.ApnPassword.Value;
        }
        if (changedProps.ApnRoam.Changed)
        {
            curProps.ApnRoam.Value = changedProps.ApnRoam.Value;
        }
        if (changedProps.CellDataLimit.Changed)
        {
            curProps.CellDataLimit.Value = changedProps.CellDataLimit.Value;
        }
        if (changedProps.CellLimitResetDay.Changed)
        {
            curProps.CellLimitResetDay.Value = changedProps.CellLimitResetDay.Value;
        }
        if (changedProps.CellLimitResetEnabled.Changed)
        {
            curProps.CellLimitResetEnabled.Value = changedProps.CellLimitResetEnabled.Value;
        }
        if (changedProps.DisplayAlertNotifications.Changed)
        {
            curProps.DisplayAlertNotifications.Value = changedProps.DisplayAlertNotifications.Value;
        }
        if (changedProps.ColdConfig.Changed)
        {
            curProps.ColdConfig.Value = changedProps.ColdConfig.Value;
        }
        // Template and wheel updates run only when the changed set carries TemplateChanged.
        // ChangedParams2UnitProperties raises that flag only when some vehicle with wheels has its
        // Template flag set, so per-wheel edits without it are not applied.
        if (changedProps.TemplateChanged.Value)
        {
            // The template is replaced only when it differs, so curProps.TemplateChanged is raised
            // only for a real change; nothing here clears it.
            if (!curProps.TemplateMatch(changedProps))
            {
                curProps.SetTemplate(changedProps.TemplateType, changedProps.TemplateSize, changedProps.TemplateIndex);
                curProps.TemplateChanged.Value = true;
            }

            // A different wheel count means the old arrays no longer line up. curProps takes
            // changedProps' WheelInfo and gets a fresh WheelRTD array of the same length, each
            // entry new with txCount 0, dropping the old real-time data.
            if (curProps.WheelInfo.Length != changedProps.WheelInfo.Length)
            {
                curProps.WheelInfo = changedProps.WheelInfo;
                curProps.WheelRTD = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD[changedProps.WheelInfo.Length];

                for (int i = 0; i < curProps.WheelRTD.Length; i++)
                {
                    curProps.WheelRTD[i] = new BelmeLor.Coms.Command.GetSensorDataRsp.WheelRTD();
                    curProps.WheelRTD[i].txCount = 0;
                }
            }
        }
        // After the block above, both WheelInfo arrays have the same length whenever this runs, so
        // index i is valid in each.
        if (changedProps.TemplateChanged.Value)
        {
            for (int i = 0; i < changedProps.WheelInfo.Length; i++)
            {
                // Each wheel group is applied only when changedProps flags it, and curProps' flag
                // is set only when a value actually differs, so importing identical data marks
                // nothing.
                if (changedProps.WheelInfo[i].WIDChanged)
                {
                    // sid and ptrim are compared and copied as a pair; en is checked on its own
                    // but raises the same WIDChanged flag.
                    if (curProps.WheelInfo[i].sid != changedProps.WheelInfo[i].sid || curProps.WheelInfo[i].ptrim != changedProps.WheelInfo[i].ptrim)
                    {
                        curProps.WheelInfo[i].sid = changedProps.WheelInfo[i].sid;
                        curProps.WheelInfo[i].ptrim = changedProps.WheelInfo[i].ptrim;
                        curProps.WheelInfo[i].WIDChanged = true;
                    }
                    if (curProps.WheelInfo[i].en != changedProps.WheelInfo[i].en)
                    {
                        curProps.WheelInfo[i].en = changedProps.WheelInfo[i].en;
                        curProps.WheelInfo[i].WIDChanged = true;
                    }
                }
                if (changedProps.WheelInfo[i].AlertChanged)
                {
                    // Any difference among the six alert thresholds copies all six, so they always
                    // move as one set.
                    if (curProps.WheelInfo[i].hpa1 != changedProps.WheelInfo[i].hpa1 ||
                        curProps.WheelInfo[i].hpa2 != changedProps.WheelInfo[i].hpa2 ||
                        curProps.WheelInfo[i].lpa1 != changedProps.WheelInfo[i].lpa1 ||
                        curProps.WheelInfo[i].lpa2 != changedProps.WheelInfo[i].lpa2 ||
                        curProps.WheelInfo[i].hta1 != changedProps.WheelInfo[i].hta1 ||
                        curProps.WheelInfo[i].hta2 != changedProps.WheelInfo[i].hta2)
                    {
                        curProps.WheelInfo[i].hpa1 = changedProps.WheelInfo[i].hpa1;
                        curProps.WheelInfo[i].hpa2 = changedProps.WheelInfo[i].hpa2;
                        curProps.WheelInfo[i].lpa1 = changedProps.WheelInfo[i].lpa1;
                        curProps.WheelInfo[i].lpa2 = changedProps.WheelInfo[i].lpa2;
                        curProps.WheelInfo[i].hta1 = changedProps.WheelInfo[i].hta1;
                        curProps.WheelInfo[i].hta2 = changedProps.WheelInfo[i].hta2;
                        curProps.WheelInfo[i].AlertChanged = true;
                    }
                }
                if (changedProps.WheelInfo[i].RFAChanged)
                {
                    // The RF alert enable is the only field governed by RFAChanged.
                    if (curProps.WheelInfo[i].rfaen != changedProps.WheelInfo[i].rfaen)
                    {
                        curProps.WheelInfo[i].rfaen = changedProps.WheelInfo[i].rfaen;
                        curProps.WheelInfo[i].RFAChanged = true;
                    }
                }
            }
        }

        // No path returns false, so the result cannot show whether anything was applied.
        return true;
    }
}
}
