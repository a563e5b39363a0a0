/*
 * Checks the checksum, CRC, bit-list and text conversion helpers against fixed inputs whose
 * expected values can be worked by hand; the facts share no state.
 */
using System.Collections.Generic;
using System.Text;
using Gartelix;
using Gartelix.Embedded;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class ChecksumAndStringTests
    {
        [Fact]
        public void SumsAndXModemCrc()
        {
            // 0x31C3 is the well-known CRC-16/XMODEM check value for the ASCII digits 1 to 9, and
            // an empty input leaves the initial value 0.
            Assert.Equal(0x31C3, utilities.CalculateXModemCRC16(Encoding.ASCII.GetBytes("123456789")));
            Assert.Equal(0, utilities.CalculateXModemCRC16(new byte[0]));
            byte[] data = { 0x12, 0x34, 0xFF, 0x02, 0x77 };
            Assert.Equal(0x1136, utilities.Checksum16(data));   // 0x1234 + 0xFF02, wrapped
            // Little-endian pairs give 0x3412 + 0x02FF = 0x3711 with no wrap; here too the
            // unpaired last byte 0x77 adds nothing.
            Assert.Equal((ushort)(0x3412 + 0x02FF), utilities.Checksum16(data, flg_isBigEndian: false));
            // From offset 2 only the pair FF 02 is summed, so the result is 0xFF02 alone.
            Assert.Equal(0xFF02, utilities.Checksum16(data, 2, 4));
            // From offset 1 the pair 34 FF is summed and the lone trailing 02 is dropped.
            Assert.Equal(0x34FF, utilities.Checksum16(new byte[] { 0x12, 0x34, 0xFF, 0x02 }, 1));
            // The 8-bit sum takes every byte: 0x1BE, kept as 0xBE.
            Assert.Equal((0x12 + 0x34 + 0xFF + 0x02 + 0x77) & 0xFF, utilities.Checksum8(data));
        }

        [Fact]
        public void BitListsBecomeBytesAndBackInBothOrders()
        {
            List<bool> bits = new List<bool> { true, false, false, false, false, false, false, false, true };
            // Nine bits spill into a second byte: with true each set bit lands in bit 0, giving 01
            // 01, while false puts it in bit 7, giving 80 80.
            Assert.Equal(new byte[] { 0x01, 0x01 }, utilities.ConvertBitListToByteStream(bits, true));
            Assert.Equal(new byte[] { 0x80, 0x80 }, utilities.ConvertBitListToByteStream(bits, false));

            byte[] bytes = { 0xA5, 0x0F };
            Assert.Equal(bytes, utilities.ConvertBitListToByteStream(utilities.ConvertByteStreamToBitList(bytes, true), true));
            Assert.Equal(bytes, utilities.ConvertBitListToByteStream(utilities.ConvertByteStreamToBitList(bytes, false), false));
            Assert.Equal(new[] { true, false, true, false, false, true, false, true }, utilities.ConvertByteStreamToBitList(new byte[] { 0xA5 }, false).ToArray());
        }

        [Fact]
        public void HexTextAndBytesConvertBothWays()
        {
            byte[] bytes;
            // The 0x prefix, the space, CR LF and mixed letter case are all accepted.
            Assert.True(StringLibrary.HexToByteArray("0x1A2b 3C\r\n", out bytes));
            Assert.Equal(new byte[] { 0x1A, 0x2B, 0x3C }, bytes);
            Assert.False(StringLibrary.HexToByteArray("1G", out bytes));
            // A bad digit gives false and leaves the output null, not a partial array.
            Assert.Null(bytes);
            Assert.Equal("2B3C", StringLibrary.ByteArrayToHex(new byte[] { 0x1A, 0x2B, 0x3C }, 1, 0));
            Assert.Equal(new List<byte> { 0x12, 0x34 }, StringLibrary.StringToNumberList("12 34", 10));
        }

        [Fact]
        public void NumbersAreReadInTheirBase()
        {
            uint value;
            Assert.True(StringLibrary.StringToNumber("0x1F", out value, 16));
            Assert.Equal(0x1Fu, value);
            Assert.True(StringLibrary.StringToNumber("-1", out value, 10));
            // -1 is kept as its 32-bit two's complement, 0xFFFFFFFF.
            Assert.Equal(uint.MaxValue, value);
            Assert.False(StringLibrary.StringToNumber("12z", out value, 10));
            byte small;
            Assert.True(StringLibrary.StringToByte("1FF", out small, 16));
            Assert.Equal(0xFF, small);
        }

        [Fact]
        public void TextHelpers()
        {
            Assert.Equal("cba", StringLibrary.Reverse("abc"));
            Assert.Equal("A*\r", StringLibrary.BytesToString(new byte[] { 0x41, 0x01, 0x0A }));
            Assert.Equal("bc", StringLibrary.BytesToString(Encoding.ASCII.GetBytes("abcd"), 1, 3));
            Assert.Equal(new[] { "a;", "b;" }, StringLibrary.BreakStringsAt("a;;b", ";", true));
            Assert.Equal("Hi", StringLibrary.ByteArrayToString(new byte[] { 0x48, 0x00, 0x69 }));
            Assert.Equal("Cant Convert, check byte [1]", StringLibrary.ByteArrayToString(new byte[] { 0x48, 0x01 }));
        }
    }
}
