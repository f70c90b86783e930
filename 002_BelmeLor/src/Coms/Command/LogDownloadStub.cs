/*
 * Data yields no bytes (null). The constructor's one job is to build a LogDownloadPacket from the
 * caller's destination buffer, offset, checksum flag and packet count, and to hold it as this
 * command's expected response.
 */
namespace BelmeLor.Coms.Command
{
  public class LogDownloadStub : ComCommand
  {
    public LogDownloadStub(int logsPerPacket, ref byte[] dest, int offset, bool checksum, int packets) 
    {
      m_response = new LogDownloadPacket(logsPerPacket, ref dest, offset, checksum, packets);
    }

    // this command should never be sent
    public override byte[] Data()
    {
      return null;
    }

    public static byte Command
    {
      get
      {
        return LogDownloadStub.cmdID;
      }
    }

    public override string Name
    {
      get
      {
        return "Log Download stub [0x" + LogDownloadStub.cmdID.ToString("X2") + "]";
      }
    }
    static readonly byte cmdID = 0x40;
  }
}
