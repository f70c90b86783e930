using System;

namespace ElroFen.Dialogs
{
	/// <summary>
	/// Text input limits, passed as a TextInputDialog maxLength.
	/// </summary>
	public static class MAX_TEXT_LENGTH
	{
		/// <summary>
		/// A whole dotted IPv4 address, "255.255.255.255".
		/// </summary>
		public const int IPADDRESS = 15;
	}
}
