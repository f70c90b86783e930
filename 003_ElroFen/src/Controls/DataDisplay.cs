/*
 * Names the values a display can show: engine thresholds and limits, power regions, average,
 * maximum and minimum pressures and temperature, motion figures and diagnostics.
 */
using System.Windows.Forms;

// Data Display enum

namespace ElroFen.Controls
{
    public enum DataDisplay
    {
        // Engine thresholds
        presMax,
        /// <summary>
        /// No values are given, so each member's number is its position counting from presMax = 0:
        /// presMin is 1, powerRegions is 9 and diag_LTC is 29.
        /// </summary>
        presMin,
        presCold,
        tempMax,
        presMinMax,
        presLimit_Hi,
        presLimit_Lo,
        presLimit_Cold,
        tempLimit,
        // Power regions
        powerRegions,
        // Stats - Averages
        average_MaxPressure,
        average_MinPressure,
        average_ColdPressure,
        average_Temperature,
        // Stats - Maxiumum
        maximum_MaxPressure,
        maximum_MinPressure,
        maximum_ColdPressure,
        maximum_Temperature,
        // Stats - Minimum
        minimum_MaxPressure,
        minimum_MinPressure,
        minimum_ColdPressure,
        minimum_Temperature,
        // Motion Statistics
        motion_MaxSpeed,
        motion_AveSpeed,
        motion_TotalDist,
        motion_TimeMoving,
        // Diagnostics
        diag_voltage,
        diag_RSSI,
        diag_RX,
        diag_LTC

    };

}
