/*
 * Defines a command handled locally rather than sent to the device. Cmd closes the connection's
 * link and returns that call's result. Data returns null because there is no frame to transmit,
 * and the constructor tags the command with cmd_CLOSE.
 */
namespace BelmeLor
{
    namespace Coms
    {
        namespace Internal
        {

            public class InternalCloseCmd : InternalCommand
            {
                protected Connection connection;

                public InternalCloseCmd(Connection c) : base()
                {
                    connection = c;
                    cid = cmd_CLOSE;
                }
                public override bool Cmd()
                {
                    if (connection.Link.Close())
                        return true;
                    return false;

                }

                public override byte[] Data()
                {
                    return null;
                }

                public override string Name
                {
                    get
                    {
                        return "Internal close command";
                    }

                }

            }

        }
    }

}
