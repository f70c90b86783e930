// Part of the stand-in for the tyre-pressure monitoring unit: the vehicle settings that the other
// parts don't serve, the access level of the unit's display (Setup, Basic, Monitor), which the
// config-mega reply (0x70) reports at [7].
namespace UnitStandIn
{
    public partial class Unit
    {
        partial void RegisterVehicle()
        {
            Register(0x21, 5, 4, SetUserMode);
        }

        // [2] access level: 0 Setup, 1 Basic, 2 Monitor.
        private byte[] SetUserMode(byte[] req)
        {
            if (req[2] > 2)
                return Reply(req[1], false, null, 4);
            lock (Sync)
            {
                lcdUserMode = req[2];
            }
            return Reply(req[1], true, null, 4);
        }
    }
}
