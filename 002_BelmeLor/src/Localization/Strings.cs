/*
 * Constant English interface text, grouped by prefix: Common_ for shared status words, TSCommon_
 * for settings section names, UnitConfig_ for registration and roaming states, and Unit_ for time
 * units. Because these are const, each caller compiles the text into its own code, so changing a
 * string means rebuilding those callers.
 */
namespace CommonPPC.Localization
{
    /// <summary>
    /// The user interface text: time units, progress item names and network status words.
    /// </summary>
    public static class Strings
    {
        public const string Common_Disabled = "Disabled";
        public const string Common_Initializing = "Initializing";
        /// <summary>
        /// Lower-case, like the Unit_ words below, so it reads naturally after a number, as in 5
        /// minutes.
        /// </summary>
        public const string Common_Minutes = "minutes";
        public const string Common_N_A = "N/A";
        public const string Common_Not_Available = "Not available";
        public const string Common_Searching = "Searching";
        public const string TSCommon_Collecting_Settings = "Collecting settings";
        public const string TSCommon_Data_logging = "Data logging";
        public const string TSCommon_Display_unit = "Display unit";
        public const string TSCommon_General = "General";
        public const string TSCommon_Networking = "Networking";
        public const string TSCommon_Wheel_Configuration = "Wheel configuration";
        public const string TSCommon_Wheel_Template = "Wheel template";
        public const string UnitConfig_Denied = "Denied";
        public const string UnitConfig_RegStat_Closing_Socket = "Closing socket";
        public const string UnitConfig_RegStat_Connected = "Connected";
        public const string UnitConfig_RegStat_Disconnected = "Disconnected";
        public const string UnitConfig_RegStat_Opening_Socket = "Opening socket";
        /// <summary>
        /// Plain Registered, without the home or roaming detail that the two entries below carry.
        /// </summary>
        public const string UnitConfig_RegStat_Registered_Legacy = "Registered";
        public const string UnitConfig_RegStat_Registering = "Registering";
        public const string UnitConfig_RegStat_Registration_Failure = "Registration failure";
        public const string UnitConfig_RegStat_Registration_Pending = "Registration pending";
        public const string UnitConfig_Registered_Home = "Registered, home";
        public const string UnitConfig_Registered_Roaming = "Registered, roaming";
        /// <summary>
        /// Singular and plural are separate constants, so a caller that shows a count must choose
        /// between them, as in 1 day and 3 days.
        /// </summary>
        public const string Unit_Day = "day";
        public const string Unit_Days = "days";
        public const string Unit_Hour = "hour";
        public const string Unit_Minute = "minute";
        public const string Unit_hours = "hours";
        public const string Unit_year = "year";
    }
}
