namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Default alarm thresholds the unit gives a new wheel. The 10-byte frame holds the status,
    /// the command, the thresholds in wheel record order (high pressure 1 and 2 at 2-3, low
    /// pressure 1 and 2 at 4-5, high temperature 1 and 2 at 6-7) and the CRC at 8-9.
    /// </summary>
    public class GetWPGlobalDefaultsRsp : ComResponse
    {
        private const byte rlen = 10;
        private const int tout = 500;

        private int defHiPress;
        private int defHiPress2;
        private int defLoPress;
        private int defLoPress2;
        private int defHiTemp;
        private int defHiTemp2;

        public GetWPGlobalDefaultsRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength &&
                (data[0] == 0x81 || data[0] == 0x82) &&
                data[1] == GetWPGlobalDefaultsCmd.Command)
            {
                if (DataConv.checkCRC(ref data, len - 2,
                                      DataConv.Byte2Short(ref data, len - 2),
                                      0xFFFF))
                {
                    // A 0x82 frame returns true with success false and the old values kept.
                    if (data[0] == 0x81)
                    {
                        defHiPress = data[2];
                        defHiPress2 = data[3];
                        defLoPress = data[4];
                        defLoPress2 = data[5];
                        defHiTemp = data[6];
                        defHiTemp2 = data[7];
                        success = true;
                    }
                    else
                    {
                        success = false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return "";
        }

        public int WheelDefHiPress
        { get { return defHiPress; } }

        public int WheelDefHiPress2
        { get { return defHiPress2; } }

        public int WheelDefLoPress
        { get { return defLoPress; } }

        public int WheelDefLoPress2
        { get { return defLoPress2; } }

        public int WheelDefHiTemp
        { get { return defHiTemp; } }

        public int WheelDefHiTemp2
        { get { return defHiTemp2; } }
    }
}
