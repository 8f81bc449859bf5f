/*
 * Covers the configuration side of the code. It checks that an item collection exported to XML
 * imports back, that malformed config XML gives exact error text, that the item comparer sorts,
 * and that the XML value helpers format and convert back. It also checks that configuration items
 * are built from a component's fields in the config data service, and that a sample configuration
 * file is written to and read from the system data folder. Import errors come back through a ref
 * string, and value conversions report failure through a ref bool. Each test gets its own
 * temporary folder, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DALNEZOApplicationLibrary;
using DALNEZODataServiceLibrary;
using DALNEZOEventBusFoundation;
using Xunit;

// The stand-ins keep static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyraRo.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh, uniquely
        /// named folder.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("cyraro").FullName;

        public void Dispose()
        {
            // The delete is recursive because the sample-configuration test leaves a "system"
            // subfolder with a file in it.
            Directory.Delete(this.dir, true);
        }

        /// <summary>
        /// The display name is built from the name, so "Speed" gives "Speed shown". This lets the
        /// round-trip assertions tell the two fields apart.
        /// </summary>
        private static AsCfgItem Item(string name)
        {
            return new AsCfgItem { Name = name, DisplayName = name + " shown", ValueType = "INTEGER", DefaultValue = "5", Editable = true };
        }

        [Fact]
        public void ConfigListWrittenToXmlReadsBackItsItems()
        {
            AsCfgItemCollection items = new AsCfgItemCollection { Item("Speed"), Item("Pressure") };
            AsCfgItemCollection read = new AsCfgItemCollection();
            string errdesc = "";

            // The exported element goes straight into ImportXML on a second, empty collection.
            // errdesc is the assertion message, so a failed import shows its reason.
            Assert.True(read.ImportXML(items.ExportXML(new XmlDocument()), ref errdesc), errdesc);
            // Items come back in the order they were exported.
            Assert.Equal(new[] { "Speed", "Pressure" }, read.Select(i => i.Name));
            Assert.Equal(("Speed shown", "INTEGER", "5", true), (read[0].DisplayName, read[0].ValueType, read[0].DefaultValue, read[0].Editable));
        }

        /// <summary>
        /// Each case drops or empties one required attribute, or uses a wrong root element. The
        /// error text is the class name in parentheses, then the problem, then the node name or the
        /// quoted bad value. An empty Name counts as a bad value, not a missing attribute.
        /// </summary>
        [Theory]
        [InlineData("<ConfigList><ConfigItem DisplayName='d' ValueType='STRING'/></ConfigList>", "(AsCfgItem) Name attribute not found : ConfigItem")]
        [InlineData("<ConfigList><ConfigItem Name='' DisplayName='d' ValueType='STRING'/></ConfigList>", "(AsCfgItem) Bad / invalid value for Name : ''")]
        [InlineData("<ConfigList><ConfigItem Name='n' ValueType='STRING'/></ConfigList>", "(AsCfgItem) DisplayName attribute not found : ConfigItem")]
        [InlineData("<Config/>", "(AsCfgItemCollection) Invalid node type : Config")]
        public void BadConfigListIsReported(string xml, string expected)
        {
            XmlDocument doc = new XmlDocument();
            string errdesc = "";
            doc.LoadXml(xml);

            Assert.False(new AsCfgItemCollection().ImportXML(doc.DocumentElement, ref errdesc));
            Assert.Equal(expected, errdesc);
        }

        [Fact]
        public void ComparerSortsByNameWithNullsFirst()
        {
            // The null in the middle checks that the comparer takes null entries.
            List<AsCfgItem> items = new List<AsCfgItem> { Item("b"), null, Item("a") };

            items.Sort(new AsCfgItemComparer());

            // A null entry sorts before every named item.
            Assert.Null(items[0]);
            Assert.Equal(new[] { "a", "b" }, items.Skip(1).Select(i => i.Name));
        }

        [Fact]
        public void ValuesFormattedForXmlConvertBack()
        {
            // The flag starts true and must be false at the end, so the test expects successful
            // conversions to write false into it.
            bool err = true;
            Guid id = Guid.NewGuid();
            DateTime when = new DateTime(2026, 12, 14, 8, 30, 0, DateTimeKind.Utc);

            Assert.Equal(id, ImportExportHelper.ConvertToGuid(ImportExportHelper.FormatGuid(id), ref err));
            Assert.Equal(-42, ImportExportHelper.ConvertToInt(ImportExportHelper.FormatInt(-42), ref err));
            Assert.True(ImportExportHelper.ConvertToBool(ImportExportHelper.FormatBoolean(true), ref err));
            Assert.Equal(when, ImportExportHelper.ConverToDateTime(ImportExportHelper.FormatDateTime(when), ref err));
            Assert.False(err);
        }

        [Fact]
        public void BadValuesSetTheErrorFlag()
        {
            // All three flags start false, so each failing conversion must set its own flag.
            bool guidErr = false;
            bool intErr = false;
            bool dateErr = false;

            // Each failing conversion returns a fixed fallback value instead of throwing.
            Assert.Equal(Guid.Empty, ImportExportHelper.ConvertToGuid("not a guid", ref guidErr));
            Assert.Equal(0, ImportExportHelper.ConvertToInt("12x", ref intErr));
            Assert.Equal(new DateTime(2000, 1, 1), ImportExportHelper.ConverToDateTime("soon", ref dateErr));
            Assert.True(guidErr && intErr && dateErr);
        }

        [Fact]
        public void ConfigDataOfAComponentComesFromTheDataService()
        {
            // Two fields are registered for the component "Press". The second one leaves Editable
            // at its default.
            ConfigDataServices.AddConfigField("Press", new ConfigField { Label = "Count", Editable = true, ValueDataType = ValueDataType.Long, DefaultValue = "7" });
            ConfigDataServices.AddConfigField("Press", new ConfigField { Label = "Mode", ValueDataType = ValueDataType.String, DefaultValue = "Auto" });

            List<AsCfgItem> items = DcsConfigurationHelper.GetCfgData("Press");

            // An item's Name comes from the field's Label, in the order the fields were added.
            Assert.Equal(new[] { "Count", "Mode" }, items.Select(i => i.Name));
            // DisplayName also takes the Label. A Long field is expected to appear as "INTEGER",
            // while the String field below keeps the enum's name.
            Assert.Equal(("Count", true, "INTEGER", "7"), (items[0].DisplayName, items[0].Editable, items[0].ValueType, items[0].DefaultValue));
            Assert.Equal("String", items[1].ValueType);
            // An unknown component gives an empty list, not null.
            Assert.Empty(DcsConfigurationHelper.GetCfgData("NoSuchComponent"));
        }

        [Fact]
        public void SampleConfigurationUsesTheSystemDataFolder()
        {
            // The "system" subfolder does not exist yet when this is set.
            ApplicationSetting.SystemDataDir = Path.Combine(this.dir, "system");

            // Reading before anything is written gives an empty collection.
            Assert.Empty(DcsConfigurationHelper.ReadSampleConfiguration(""));
            // Writing with a null argument creates the folder and SampleConfiguration.xml inside
            // it, as the File.Exists check confirms.
            Assert.True(DcsConfigurationHelper.WriteSampleConfiguration(new AsCfgItemCollection { Item("Speed") }, null));

            Assert.True(File.Exists(Path.Combine(this.dir, "system", "SampleConfiguration.xml")));
            AsCfgItem read = Assert.Single(DcsConfigurationHelper.ReadSampleConfiguration(null));
            Assert.Equal(("Speed", "Speed shown", "5", true), (read.Name, read.DisplayName, read.DefaultValue, read.Editable));
        }
    }
}
