using System;
using BelmeLor;

namespace ElroFen
{
	public static class Magic
	{
		/// <summary>
		/// Reloads the connected unit's properties into MainFrm.m_unitProps, with the unit PIN, so
		/// values left behind by a failed CommitProps are replaced by what the unit holds.
		/// </summary>
		public static void RestoreProps(Connection c)
		{
			string msg;
			MainFrm.m_unitProps.LoadProps(null, false, c, UnitProperties.PropertyMask.ALL_SETTINGS, MainFrm.PIN, out msg);
		}
	}
}
