namespace BelmeLor.Util
{
    /// <summary>
    /// The kind of a decoded RF sensor packet.
    /// </summary>
    public enum PacketType
    {
        UNKNOWN,
        DATA,
        INDUCED,
        DEBUG,
        DIAGNOSTIC
    }
}
