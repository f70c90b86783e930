namespace BelmeLor.Coms.Command
{
  public class DownloadEventStub : ComCommand
  {
    public DownloadEventStub(int eventsPerPacket)
    {
      // This exists only to carry a DownloadEventPacket, one of those the unit streams after a
      // DownloadEventLogCmd. Data returns no frame.
      m_response = new DownloadEventPacket(eventsPerPacket);
    }

    // this command should never be sent
    public override byte[] Data()
    {
      return null;
    }

    public override string Name
    {
      get
      {
        return "Event Download stub [0x" + DownloadEventLogCmd.Command.ToString("X2") + "]";
      }
    }
  }
}
