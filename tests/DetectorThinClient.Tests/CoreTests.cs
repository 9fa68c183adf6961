using System.Data;
using System.IO;
using System.Xml;
using DetectorThinClient;
using Xunit;

namespace DetectorThinClient.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ParseXmlFillsTheModelVariablesAndRules()
        {
            Program p = TestHost.NewProgram();
            // The array is allocated before parsing, and parseXML fills slots 0 and 1 of it.
            p.myDataRepository.Models[0].Variables = new Definitions.Variable[32];
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<DralaLiaModel><Header><InputDataFile>x</InputDataFile></Header><Variables>" +
                "<Variable><No>1</No><Name>Flow</Name><VarRole>7</VarRole><UserHigh>12.5</UserHigh><UserLow>2</UserLow><StatisticsLow>bad</StatisticsLow></Variable>" +
                "<Variable><No>2</No><Name>Pressure</Name><VarFormat>0.00</VarFormat></Variable></Variables>" +
                "<Rules><Rule><Id>1</Id><Tag>R1</Tag><Logic>Flow &gt; 3</Logic></Rule></Rules></DralaLiaModel>");

            Assert.True(p.myDataRepository.parseXML(doc, 0));

            Definitions.Variable[] v = p.myDataRepository.Models[0].Variables;
            Assert.Equal("Flow", v[0].Name);
            // The XML gives VarRole 7, but the test expects 1, so the raw value is not what ends
            // up stored.
            Assert.Equal(1, v[0].VarRole);
            Assert.Equal(12.5, v[0].UserHigh);
            // An unparsable StatisticsLow does not make the parse fail. The expected 2.02 is
            // compared to six decimals.
            Assert.Equal(2.02, v[0].StatisticsLow, 6);
            Assert.Equal("Pressure", v[1].Name);
            Assert.Equal("0.00", v[1].Format);
            Assert.Same(doc, p.myDataRepository.Models[0].Modelxml);
            Assert.Equal("R1", p.myDataRepository.Models[0].Rules[0].Tag);
            Assert.Equal("Flow > 3", p.myDataRepository.Models[0].Rules[0].Logic);
        }

        [Fact]
        public void Export2CsvWritesTheHeaderAndRows()
        {
            Program p = TestHost.NewProgram();
            DataTable dt = new DataTable();
            dt.Columns.Add("Model");
            dt.Columns.Add("Events", typeof(int));
            dt.Rows.Add("M1", 3);
            dt.Rows.Add("M2", 0);
            string file = Path.Combine(TestHost.NewDir(), "out.csv");

            // Export2CSV may show a dialog, and an unanswered modal dialog would block the test.
            TestHost.DismissingDialogs(() => p.myGenerslLib.Export2CSV(dt, file));

            // The first line holds the column names. Values are joined by commas with no quoting.
            Assert.Equal(new[] { "Model,Events", "M1,3", "M2,0" }, File.ReadAllLines(file));
        }
    }
}
