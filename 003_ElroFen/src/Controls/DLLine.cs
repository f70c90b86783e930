/*
 * DLLine gathers what the datalog control needs to plot one line: one array of data sources or of
 * binary high/low ranges, plus display flags, colour, an optional range and three wh indices.
 * DLLegend holds a legend entry's group, subgroup, text and colour. Each DLLine constructor fills
 * only one of the two arrays and leaves the other null.
 */
using System;
using System.Drawing;
using static BelmeLor.DataLogCore;

namespace ElroFen.Controls
{
    public class DLLegend
    {
        public string group, subgroup, text;
        public Color color;
        /// <summary>
        /// These three are internal, so only code inside this assembly can set them.
        /// </summary>
        internal int linenum, offset, width;
    }

    /// <summary>
    /// Represents a line to be drawn in the datalog control.
    /// The line can be a DataSource, if it is a data stream produced by a sensor, or it can be a
    /// BinaryRangeSource, if it is a signal with high/low values.
    /// </summary>
    public class DLLine
    {
        public int wheelIndex;
        public DataSource[] sensorData;
        public BinaryRangeSource[] binaryData;

        public DataDisplay displayFlags;
        public Color lineColor;
        /// <summary>
        /// Stays -1 unless one of the two constructors that take a range sets it.
        /// </summary>
        public int range = -1;

        public uint whBeginIdx, whEndIdx, whMOverIdx;
        /// <summary>
        /// Starts true for every constructor, since none of them assigns it.
        /// </summary>
        public Boolean isWHMOverOn = true;

        /// <summary>
        /// Leaves both arrays null, so the line has no data until a caller assigns one.
        /// </summary>
        public DLLine()
        {
        }

        /// <summary>
        /// Only sensorData is filled here: binaryData stays null and range stays -1.
        /// </summary>
        public DLLine(int wheelIndex, SensorDataSource[] sensorData, DataDisplay displayFlags, Color lineColor)
        {
            this.wheelIndex = wheelIndex;
            this.sensorData = sensorData;
            this.displayFlags = displayFlags;
            this.lineColor = lineColor;
            this.whBeginIdx = 0;
            this.whEndIdx = 0;
            this.whMOverIdx = 0;
        }

        public DLLine(int wheelIndex, BinaryRangeSource[] binaryData, DataDisplay displayFlags, Color lineColor)
        {
            this.wheelIndex = wheelIndex;
            this.binaryData = binaryData;
            this.displayFlags = displayFlags;
            this.lineColor = lineColor;
            this.whBeginIdx = 0;
            this.whEndIdx = 0;
            this.whMOverIdx = 0;
        }

        /// <summary>
        /// wheelIndex is fixed at -1. The motion array is stored through array covariance, so a
        /// later write of a different DataSource subtype into it throws ArrayTypeMismatchException.
        /// </summary>
        public DLLine(MotionDataSource[] motionData, DataDisplay displayFlags, Color lineColor, int range)
        {
            wheelIndex = -1;
            sensorData = motionData;
            this.displayFlags = displayFlags;
            this.lineColor = lineColor;
            this.range = range;
            this.whBeginIdx = 0;
            this.whEndIdx = 0;
            this.whMOverIdx = 0;
        }
        /// <summary>
        /// Like the motion constructor, but the caller's wheel index is kept.
        /// </summary>
        public DLLine(int wheelIndex, SensorDiagnosticSource[] motionData, DataDisplay displayFlags, Color lineColor, int range)
        {
            this.wheelIndex = wheelIndex;
            sensorData = motionData;
            this.displayFlags = displayFlags;
            this.lineColor = lineColor;
            this.range = range;
            this.whBeginIdx = 0;
            this.whEndIdx = 0;
            this.whMOverIdx = 0;
        }
    }
}
