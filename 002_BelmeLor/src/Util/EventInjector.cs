/*
 * Sends InjectEventCmd commands over a Connection with blocking sends. Success is reported only
 * when a response arrives with its Success flag set; a null response counts as failure.
 */
namespace BelmeLor.Util
{
    public static class EventInjector
    {
        public enum ClientEvents
        {
            MaintModeEnable,
            MaintModeDisable
        }
        public enum EventSource
        {
            MobileClient,
            DesktopClient,
            Server,
            Firmware
        }

        public static bool InjectCustomEvent(Connection c, byte evCode, byte[] data)
        {
            Coms.Command.InjectEventCmd cmd = new Coms.Command.InjectEventCmd(evCode, data);
            Coms.ComResponse rsp = c.sendBlocking(cmd);
            
            return rsp != null && rsp.Success;
        }

        public static bool InjectMaintModeEvent(Connection c, bool enable, EventSource source)
        {
            byte[] d = new byte[9];
            // The 9-byte payload carries the enable or disable code in byte 0 and the source in
            // byte 1; the other 7 bytes stay zero.
            d[0] = enable ? (byte)ClientEvents.MaintModeEnable : (byte)ClientEvents.MaintModeDisable;
            d[1] = (byte)source;

            // The event code is MaintModeEnable for both directions; byte 0 of the payload tells
            // them apart.
            Coms.Command.InjectEventCmd cmd = new Coms.Command.InjectEventCmd((byte)ClientEvents.MaintModeEnable, d);
            Coms.ComResponse rsp = c.sendBlocking(cmd);

            return rsp != null && rsp.Success;
        }
    }
}
