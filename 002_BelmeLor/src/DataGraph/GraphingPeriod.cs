namespace BelmeLor.DataGraph
{
    /// <summary>
    /// The averaging window; each value is its length in seconds.
    /// </summary>
    public enum GraphingPeriod
    {
        oneHour = 3600,
        twoHours = 7200,
        threeHours = 10800,
        fourHours = 14400,
        twelveHours = 43200,
        oneDay = 86400,
        threeDays = 259200,
        oneWeek = 604800,
        oneMonth = 2592000,
        fullInterval = int.MaxValue
    }
}
