using System;
using BelmeLor;

namespace ElroFen.Dialogs
{
	/// <summary>
	/// The three choices of SettingsNetworkRegistrationFrm_RegMode, as UnitProperties.RegistrationMode
	/// values for UnitProperties.RegMode.
	/// </summary>
	public enum RegistrationMode
	{
		Disabled = (int)UnitProperties.RegistrationMode.RegModeDisabled,
		RegistrationsOnly = (int)UnitProperties.RegistrationMode.RegModeIntervalOnly,
		MonitoringAndRegistration = (int)UnitProperties.RegistrationMode.RegModeIntervalAlerts
	}
}
