/*
 * Tests FirmwareIntelHex: parsing Intel HEX records from temp files into an address-indexed image,
 * reading ranges with and without fill, segment and linear address records, writing back, and
 * refusing bad files. Parsed and Data wrap parsing and reading and assert that each succeeds.
 */
using System;
using System.IO;
using System.Linq;
using Gartelix.Embedded;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class IntelHexTests
    {
        static string HexFile(params string[] lines)
        {
            string str_path = Path.GetTempFileName();
            File.WriteAllLines(str_path, lines);
            return str_path;
        }

        static FirmwareIntelHex Parsed(params string[] lines)
        {
            FirmwareIntelHex hex = new FirmwareIntelHex();
            Assert.True(hex.Parse(HexFile(lines)));
            return hex;
        }

        static byte[] Data(FirmwareIntelHex hex, uint address, uint length)
        {
            byte[] data;
            Assert.True(hex.GetData(address, length, out data));
            return data;
        }

        [Fact]
        public void ImageIsParsedWrittenAndParsedBack()
        {
            // Record 04 bytes at 0x0010, type 00; checksum 0x04+0x10+0x01+0x02+0x03+0x04 = 0x1E,
            // two's complement 0xE2.
            FirmwareIntelHex hex = Parsed(":0400100001020304E2", ":00000001FF");
            // Bytes 0x0E and 0x0F were never written and read as 0xFF.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0x01, 0x02, 0x03, 0x04 }, Data(hex, 0x0E, 6));
            Assert.Equal(0x10u, hex.GetMinAddress());
            // The maximum address is one past the last byte, 0x13.
            Assert.Equal(0x14u, hex.GetMaxAddress());
            Assert.Equal(0x03, hex.GetByte(0x12));
            Assert.Equal(new[] { ":0400100001020304E2" }, hex.ToStringList(16));
            // Two bytes per line, each followed by the separator, starting at the lowest address.
            Assert.Equal("01 02 \n03 04 \n", hex.GetAsBinaryFile(2, " "));

            string str_out = Path.GetTempFileName();
            Assert.True(hex.Write(str_out));
            Assert.Equal(new[] { ":0400100001020304E2", ":00000001FF" }, File.ReadAllLines(str_out));
        }

        [Fact]
        public void RecordsOutOfAddressOrderLandOnTheirOwnAddresses()
        {
            // Records come at 0x20, 0x10, 0x30; each still lands at its own address.
            FirmwareIntelHex hex = Parsed(":02002000AABB79", ":020010001122BB", ":02003000CCDD25", ":00000001FF");
            // 0x12 lies in the gap between records and reads as 0xFF.
            Assert.Equal(new byte[] { 0x11, 0x22, 0xFF }, Data(hex, 0x10, 3));
            Assert.Equal(new byte[] { 0xAA, 0xBB }, Data(hex, 0x20, 2));
            Assert.Equal(new byte[] { 0xCC, 0xDD }, Data(hex, 0x30, 2));
            Assert.Equal(0x32u, hex.GetMaxAddress());
            byte[] data;
            // 0x32 is the maximum address itself, one past the data, so the read fails.
            Assert.False(hex.GetData(0x32, 1, out data));
        }

        [Fact]
        public void AddressRecordsMoveTheDataAndWritingKeepsThem()
        {
            // Type 02 sets segment 0x1000; times 16 gives base 0x10000, so the data at offset 0
            // lands at 0x10000.
            FirmwareIntelHex segment = Parsed(":020000021000EC", ":0100000055AA", ":00000001FF");
            Assert.Equal(0x55, segment.GetByte(0x10000));

            FirmwareIntelHex linear = new FirmwareIntelHex();
            Assert.True(linear.SetData(0x10000, new byte[] { 1, 2, 3, 4 }));
            string str_out = Path.GetTempFileName();
            Assert.True(linear.Write(str_out));
            // Data above 64 KiB is written after a type 04 record with upper address 0x0001;
            // checksum 0x02+0x04+0x01 = 7, complement 0xF9.
            Assert.Equal(":020000040001F9", File.ReadAllLines(str_out)[0]);

            FirmwareIntelHex back = new FirmwareIntelHex();
            Assert.True(back.Parse(str_out));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Data(back, 0x10000, 4));
        }

        [Fact]
        public void BadFilesAreRefused()
        {
            FirmwareIntelHex hex = new FirmwareIntelHex();
            Assert.False(hex.Parse(HexFile(":0400100001020304E3", ":00000001FF")));   // checksum
            Assert.False(hex.Parse(HexFile(":0400100001020304E2")));                  // no EOF
            Assert.False(hex.Parse(HexFile("0400100001020304E2", ":00000001FF")));    // no colon
            Assert.False(hex.Parse(HexFile(":0400100001", ":00000001FF")));           // short record
            Assert.False(hex.Parse(HexFile(":00000007F9", ":00000001FF")));           // unknown type
            // A missing file returns false rather than throwing.
            Assert.False(hex.Parse(Path.Combine(Path.GetTempPath(), "no-such.hex")));
        }

        [Fact]
        public void ReadsPastTheDataNeedFillAndReparsingStartsAfresh()
        {
            FirmwareIntelHex hex = Parsed(":080000000102030405060708D4", ":00000001FF");
            byte[] data;
            // Bytes 6 to 9 run past the last byte, 7; only with fill on does the read succeed,
            // padding with 0xEE.
            Assert.False(hex.GetData(6, 4, out data));
            Assert.True(hex.GetData(6, 4, out data, true, 0xEE));
            Assert.Equal(new byte[] { 7, 8, 0xEE, 0xEE }, data);
            // The checksum sums little-endian 16-bit words: 0x0201+0x0403+0x0605+0x0807 = 0x1410.
            Assert.Equal((ushort)(0x0201 + 0x0403 + 0x0605 + 0x0807), hex.Checksum());

            // Parsing again replaces the old image, so the maximum address drops to 2.
            Assert.True(hex.Parse(HexFile(":020000000A0BE9", ":00000001FF")));
            Assert.Equal(2u, hex.GetMaxAddress());
            // With a null separator and fewer bytes than the line width, no newline is added.
            Assert.Equal("0A0B", hex.GetAsBinaryFile(16, null));
        }
    }
}
