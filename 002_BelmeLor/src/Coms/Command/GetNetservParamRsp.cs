using System;

namespace BelmeLor.Coms.Command
{
    /// <summary>
    /// Network service parameters reported by the unit. The 30-byte frame mirrors the
    /// SetNetservParamCmd request: DNS1 at 2, DNS2 at 6, IP at 10, port at 14, gateway at 16,
    /// mask at 20, DNS supported at 24, DHCP supported at 26, DHCP enabled at 27, CRC at 28.
    /// Byte 25 is not read.
    /// </summary>
    public class GetNetservParamRsp : ComResponse
    {
        private const byte rlen = 30;
        private const int tout = 500;

        private byte dnsSupported;
        private byte[] dnsPrimary;
        private byte[] dnsSecondary;
        private byte dhcpSupport;
        private byte dhcpEnabled;
        private byte[] netIP;
        private byte[] netGateway;
        private byte[] netMask;
        private UInt16 netPort;

        public GetNetservParamRsp()
        {
            timeout = tout;
            rlength = rlen;
        }

        public override bool FromBytes(ref byte[] data, int len, ComLink link)
        {
            if (len == rlength)
            {
                if (data[0] == 0x81 || data[0] == 0x82)
                {
                    if (data[1] == GetNetservParamCmd.Command)
                    {
                        if (DataConv.checkCRC(ref data, len - 2, DataConv.Byte2Short(ref data, len - 2), 0xFFFF))
                        {
                            // Only 0x81 fills the fields. A 0x82 frame still returns true, but
                            // success is false and the old values are kept.
                            if (data[0] == 0x81)
                            {
                                // New arrays on every parse: the address properties keep the
                                // reference they are given.
                                dnsPrimary = new byte[4];
                                dnsSecondary = new byte[4];
                                netIP = new byte[4];
                                netGateway = new byte[4];
                                netMask = new byte[4];

                                Array.Copy(data, 2, dnsPrimary, 0, 4);
                                Array.Copy(data, 6, dnsSecondary, 0, 4);
                                Array.Copy(data, 10, netIP, 0, 4);
                                netPort = DataConv.Byte2Short(ref data, 14);
                                Array.Copy(data, 16, netGateway, 0, 4);
                                Array.Copy(data, 20, netMask, 0, 4);
                                dnsSupported = data[24];
                                dhcpSupport = data[26];
                                dhcpEnabled = data[27];
                                success = true;
                            }
                            else
                            {
                                success = false;
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            return "";
        }

        public byte DNSSupported
        {
            get { return dnsSupported; }
        }

        public byte[] DNSPrimary
        {
            get { return dnsPrimary; }
        }

        public byte[] DNSSecondary
        {
            get { return dnsSecondary; }
        }

        public byte DHCPSupport
        {
            get { return dhcpSupport; }
        }

        public byte DHCPEnabled
        {
            get { return dhcpEnabled; }
        }

        public byte[] NetIP
        {
            get { return netIP; }
        }

        public byte[] NetGateway
        {
            get { return netGateway; }
        }

        public byte[] NetMask
        {
            get { return netMask; }
        }

        public UInt16 NetPort
        {
            get { return netPort; }
        }
    }
}
