/*
 * Checks how command frames are built and replies are parsed. Each reply frame here is a status
 * byte, the echoed command byte, an optional payload and a trailing CRC written by Short2Byte over
 * every byte before it. FromBytes succeeds only when the status is known, the command matches and
 * the CRC holds. Success then tells an acknowledged reply from a refused one.
 */
using System;
using BelmeLor;
using BelmeLor.Coms.Command;
using Xunit;

namespace Tests.Library
{
    public class FramingTests
    {
        static byte[] Reply(byte status, byte cmd, ushort protocol)
        {
            // Six bytes: status, command, two bytes of protocol, then two bytes of CRC over the
            // first four.
            byte[] d = { status, cmd, 0, 0, 0, 0 };
            DataConv.Short2Byte(protocol, ref d, 2);
            DataConv.Short2Byte(DataConv.calcCRC(ref d, 0, 4), ref d, 4);
            return d;
        }

        [Fact]
        public void GetProtocolRequestCarriesTheCrcOfItsFirstTwoBytes()
        {
            // The expected bytes are taken as given: two request bytes followed by their CRC.
            Assert.Equal(new byte[] { 0x17, 0x3A, 0x10, 0xF2 }, new GetProtocolCmd().Data());
        }

        [Fact]
        public void ReplyIsTakenFromGoodBytesAndRefusedWithABadCrc()
        {
            var rsp = new GetProtocolRsp();
            byte[] good = Reply(0x81, GetProtocolCmd.Command, 0x2031);
            Assert.True(rsp.FromBytes(ref good, good.Length, null));
            Assert.True(rsp.Success);
            Assert.Equal(0x2031, rsp.Protocol);

            byte[] bad = Reply(0x81, GetProtocolCmd.Command, 0x2031);
            // Flipping the lowest bit of the last CRC byte is enough to make the frame fail.
            bad[5] ^= 0x01;
            Assert.False(new GetProtocolRsp().FromBytes(ref bad, bad.Length, null));

            // Here the CRC is valid, but the command byte is not the one the response expects.
            byte[] otherCommand = Reply(0x81, 0x3B, 0x2031);
            Assert.False(new GetProtocolRsp().FromBytes(ref otherCommand, otherCommand.Length, null));
        }

        [Fact]
        public void NakIsAnAnswerThatFails()
        {
            var rsp = new GetProtocolRsp();
            // 0x82 still parses as a known status but reports failure, unlike 0x81.
            byte[] nak = Reply(0x82, GetProtocolCmd.Command, 0);
            Assert.True(rsp.FromBytes(ref nak, nak.Length, null));
            Assert.False(rsp.Success);
        }

        [Fact]
        public void GenericReplyChecksStatusCommandAndCrc()
        {
            byte[] ok = { 0x81, 0x40, 0, 0 };
            DataConv.Short2Byte(DataConv.calcCRC(ref ok, 0, 2), ref ok, 2);
            // A four-byte frame: status, command 0x40 and the CRC of those two bytes.
            var rsp = new GenericRsp(500, 0x40);
            Assert.True(rsp.FromBytes(ref ok, ok.Length, null));
            Assert.True(rsp.Success);

            // A valid CRC does not save a status byte that is neither of the known ones.
            byte[] unknownStatus = { 0x55, 0x40, 0, 0 };
            DataConv.Short2Byte(DataConv.calcCRC(ref unknownStatus, 0, 2), ref unknownStatus, 2);
            Assert.False(new GenericRsp(500, 0x40).FromBytes(ref unknownStatus, unknownStatus.Length, null));
        }
    }
}
