/*
 * Checks a key==value settings file store and AES string encryption in two tests. The first writes
 * a file holding a comment, good entries and a malformed one, loads it, adds and changes keys,
 * appends a line the store never loaded, then saves and reloads to see what the file keeps. It
 * also checks that asking for a missing file creates it. The second round-trips a string with 16-
 * and 32-byte keys and checks that empty input or an empty IV throws.
 */
using System;
using System.IO;
using System.Text;
using Gartelix.Crypto;
using Gartelix.Storage;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class ConfigurationAndCryptoTests
    {
        [Fact]
        public void SettingsFileIsLoadedUpdatedAndSaved()
        {
            // A fresh folder for each run, so files left by earlier runs cannot change the loaded
            // values.
            string str_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(str_folder);
            string str_file = Path.Combine(str_folder, "test.cfg");
            // "BROKEN==a==b" has two separators; the test expects it to be skipped on load and
            // dropped on save.
            File.WriteAllLines(str_file, new[] { "// settings", "BAUDRATE==57600", "BROKEN==a==b", "PORT==COM7" });

            GartelixConfiguration config = new GartelixConfiguration(str_folder, "test.cfg");
            Assert.True(GartelixConfiguration.Exists(str_folder, "test.cfg"));
            Assert.Equal("57600", config.GetConfig("BAUDRATE"));
            Assert.False(config.Exists("BROKEN"));
            Assert.Null(config.GetConfig("VENDORID"));
            Assert.True(config.AddConfig("VENDORID", "0403"));
            // AddConfig returns true both for a new key and for replacing a loaded one (PORT was
            // COM7).
            Assert.True(config.AddConfig("PORT", "COM8"));

            // Added after loading, so the store does not hold it; Update must keep the line
            // commented out with the "// - UNUSED-- //" prefix, which a reload then ignores.
            File.AppendAllText(str_file, "OLD==1\r\n");
            Assert.True(config.Update());
            string[] lines = File.ReadAllLines(str_file);
            Assert.Contains("// settings", lines);
            Assert.Contains("PORT==COM8", lines);
            Assert.Contains("VENDORID==0403", lines);
            Assert.Contains("// - UNUSED-- //OLD==1", lines);
            Assert.DoesNotContain("BROKEN==a==b", lines);

            GartelixConfiguration reloaded = new GartelixConfiguration(str_folder, "test.cfg");
            Assert.Equal("0403", reloaded.GetConfig("VENDORID"));
            Assert.False(reloaded.Exists("OLD"));

            // A file that does not exist is created by the constructor.
            new GartelixConfiguration(str_folder, "new.cfg");
            Assert.True(File.Exists(Path.Combine(str_folder, "new.cfg")));
        }

        [Fact]
        public void TextIsEncryptedAndDecryptedBack()
        {
            byte[] key = Encoding.ASCII.GetBytes("0123456789ABCDEF");
            byte[] iv = Encoding.ASCII.GetBytes("FEDCBA9876543210");
            byte[] cipher = GartelixCrypto.EncryptStringToBytes_Aes("firmware key: GLOBE", key, iv);

            // The 19 bytes of text span two 16-byte AES blocks, hence 32 bytes.
            Assert.Equal(32, cipher.Length);
            Assert.NotEqual(Encoding.UTF8.GetBytes("firmware key: GLOBE"), cipher);
            Assert.Equal("firmware key: GLOBE", GartelixCrypto.DecryptStringFromBytes_Aes(cipher, key, iv));
            byte[] key32 = Encoding.ASCII.GetBytes("0123456789ABCDEF0123456789ABCDEF");
            Assert.Equal("firmware key: GLOBE", GartelixCrypto.DecryptStringFromBytes_Aes(GartelixCrypto.EncryptStringToBytes_Aes("firmware key: GLOBE", key32, iv), key32, iv));
            // Empty plaintext and an empty IV both throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => GartelixCrypto.EncryptStringToBytes_Aes("", key, iv));
            Assert.Throws<ArgumentNullException>(() => GartelixCrypto.DecryptStringFromBytes_Aes(cipher, key, new byte[0]));
        }
    }
}
