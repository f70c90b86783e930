/*
 * Opens the connection's link instead of sending a frame. Cmd reports whether Link.Open succeeded,
 * and Data returns null because there are no bytes to transmit.
 */
namespace BelmeLor.Coms.Internal
{
    public class InternalOpenCmd : InternalCommand
    {
        protected Connection connection;

        public InternalOpenCmd(Connection c)
        {
            connection = c;
            cid = cmd_OPEN;
        }

        public override bool Cmd()
        {
            if (connection.Link.Open() == true)
                return true;
            return false;
        }

        public override byte[] Data()
        {
            return null;
        }

        public override string Name
        {
            get { return "Internal open command"; }
        }
    }
}
