namespace BelmeLor.Coms.Command
{
  public class RFPassThruStub : ComCommand
  {
    public RFPassThruStub(int version)
    {
      // This exists only to carry an RFPassThruPacket response for one packet pushed by the unit
      // while RF pass-through is on. Data returns no frame.
      m_response = new RFPassThruPacket(version);
    }

    // this command should never be sent
    public override byte[] Data()
    {
      return null;
    }

    /// <summary>
    /// Byte 0 of every pass-through packet.
    /// </summary>
    public static byte Command
    {
      get
      {
        return RFPassThruStub.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "RF Pass Thru stub [0x" + RFPassThruStub.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = MessageDefs.Gen3.cmd_RF_PASS_THRU_STUB;
  }
}
