namespace BelmeLor.Coms
{
    /// <summary>
    /// How a data dump is tagged: a transmitted message or a debug dump.
    /// </summary>
    public enum LOGGERDATAMODE
    {
        TXMSG,
        DEBUG
    }

    /// <summary>
    /// Trace sink of a Connection and its links: text messages, frame dumps and errors.
    /// </summary>
    public interface ILogTrace
    {
        Connection Connection { get; set; }
        bool DebugTraceEnabled { get; }
        void Message(string message);
        void Data(string prefix, byte[] data, int len, LOGGERDATAMODE mode, bool append);
        void Error();
    }
}
