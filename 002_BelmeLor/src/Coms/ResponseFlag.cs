namespace BelmeLor.Coms
{
    /// <summary>
    /// The status byte that starts a reply.
    /// </summary>
    public enum ResponseFlag : byte
    {
        FLAG_OK = 0x81,
        FLAG_ERR = 0x82
    }
}
