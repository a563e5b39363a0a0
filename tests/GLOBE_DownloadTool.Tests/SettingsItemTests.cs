/*
 * Tests the DML text format and the settings items built from it. GartelixDML.Breakdown turns a
 * tagged string into a dictionary with upper-cased keys. GartelixGenericItem.Parse builds an item
 * from such a string. SetValue then checks new values against the item's TYPE and its MIN and MAX,
 * and ToString, GetSetString and Update write the item back or refresh it. GenericEventArgs
 * parameter parsing is checked in the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Gartelix;
using Gartelix.DML;
using Gartelix.Embedded;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class SettingsItemTests
    {
        /// <summary>
        /// MIN 10 and MAX 200 set the worked cases below: 150 is accepted, 201 is above MAX and 9
        /// is below MIN.
        /// </summary>
        const string Speed = "<SYSTEM>MOTOR</><NAME>SPEED</><UID>0000001A</><VALUE>100</><UNITS>RPM</><MIN>10</><MAX>200</><DESC>Set speed</><TYPE>IS_U16</>";

        [Fact]
        public void DmlIsBrokenDownIntoUpperCaseKeys()
        {
            // Text before the first tag is ignored, and "device" comes back as the key "DEVICE".
            Assert.Equal(new Dictionary<string, string> { { "DEVICE", "GLOBE" }, { "FW", "2.0.0" } }, GartelixDML.Breakdown("junk<device>GLOBE</><FW>2.0.0</>"));
            Assert.Null(GartelixDML.Breakdown("no items"));
            // A stray closer with no opening tag makes the whole string rejected, not partly
            // parsed.
            Assert.Null(GartelixDML.Breakdown("<A>1</>B</>"));
        }

        [Fact]
        public void ItemIsParsedCheckedAndWrittenBack()
        {
            GartelixGenericItem item = GartelixGenericItem.Parse(Speed);
            Assert.Equal(new[] { "0000001A", "MOTOR", "SPEED", "100", "RPM", "Set speed" }, new[] { item.UID, item.System, item.Name, item.Value, item.Units, item.Description });

            Assert.True(item.SetValue("150"));
            // The set string carries only SYSTEM, NAME and VALUE, the parts needed to change the
            // value.
            Assert.Equal("<SYSTEM>MOTOR</><NAME>SPEED</><VALUE>150</>", item.GetSetString());
            // Parsing the ToString output gives an equal item, so the full form round-trips.
            GartelixGenericItem copy = GartelixGenericItem.Parse(item.ToString());
            Assert.Equal(item.ToString(), copy.ToString());

            Assert.False(item.SetValue("201"));
            Assert.Equal("Value [201] exceeds Max [200]", item.Error);
            Assert.False(item.SetValue("9"));
            Assert.False(item.SetValue("fast"));
            // Rejected values leave the last accepted value, 150, in place.
            Assert.Equal("150", item.Value);

            // Update takes the value from another parsed item and resets Error to "NONE".
            Assert.True(item.Update(GartelixGenericItem.Parse(Speed)));
            Assert.Equal("100", item.Value);
            Assert.Equal("NONE", item.Error);
        }

        [Theory]
        [InlineData("IS_S8", "-5", true, "-5")]
        [InlineData("IS_S8", "-50", false, "0")]
        [InlineData("IS_STRING", "abcd", true, "abcd")]
        [InlineData("IS_BUFFER", "abcdefghijk", false, "0")]
        [InlineData("IS_FLAG", "TRUE", true, "true")]
        [InlineData("IS_FLAG", "maybe", true, "false")]
        [InlineData("IS_FLOAT", "1", false, "0")]
        public void EachTypeFamilyKeepsItsRule(string type, string value, bool accepted, string stored)
        {
            // Every case uses MIN -10 and MAX 10 with a starting VALUE of 0, so a rejected value
            // leaves "0" stored.
            GartelixGenericItem item = GartelixGenericItem.Parse("<SYSTEM>S</><NAME>N</><UID>1</><VALUE>0</><MIN>-10</><MAX>10</><DESC>d</><TYPE>" + type + "</>");
            // As the data shows, "maybe" is accepted for IS_FLAG but stored as "false", and "TRUE"
            // is stored lower-cased.
            Assert.Equal(accepted, item.SetValue(value));
            Assert.Equal(stored, item.Value);
        }

        [Fact]
        public void ItemsMissingARequiredPartAreRefused()
        {
            // UID and TYPE must be present and MIN must be numeric, or Parse returns null; a
            // missing UNITS only becomes "".
            Assert.Null(GartelixGenericItem.Parse(Speed.Replace("<UID>0000001A</>", "")));
            Assert.Null(GartelixGenericItem.Parse(Speed.Replace("<MIN>10</>", "<MIN>ten</>")));
            Assert.Null(GartelixGenericItem.Parse(Speed.Replace("<TYPE>IS_U16</>", "")));
            Assert.Equal("", GartelixGenericItem.Parse(Speed.Replace("<UNITS>RPM</>", "")).Units);
        }

        [Fact]
        public void EventArgumentsCarryTheirParameters()
        {
            // Parameters are read from the XML-like third argument; both full closing tags and
            // "</>" closers give the same pairs, and plain text gives none.
            GenericEventArgs args = new GenericEventArgs("Serial Error", false, "<port>COM7</port>");
            Assert.Equal("Serial Error", args.Identity);
            Assert.False(args.TestSuccessful);
            Assert.Equal("COM7", args.Parameters["port"]);
            Assert.Empty(new GenericEventArgs("Serial Error", false, "Frame").Parameters);
            foreach (string str_xml in new[] { "<a>1</a><b>2</b>", "<a>1</><b>2</>" })
                Assert.Equal(new[] { "a=1", "b=2" }, new GenericEventArgs("id", true, str_xml).Parameters.Select(p => p.Key + "=" + p.Value));
        }
    }
}
