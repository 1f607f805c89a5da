/*
 * Runs the two sample analyzers directly on parsed logs, without the manager, and checks both the
 * flag Analyze returns and the text it writes. The 2005 test edits the parsed records between
 * calls to show which error the analyzer advises on: the plain provider error first, then the JET
 * one, then nothing.
 */
using System.Linq;
using System.Text;
using SSISLogAutoAnalyzers;
using SSISLogAutoAnalyzers.Sample;
using SSISPackageAndLogParser;
using Xunit;

namespace Tests
{
    public class AnalyzerTests
    {
        [Fact]
        public void CommonErrors2008FindsTheConnectionError()
        {
            // Only Collections has to be set before Analyze is called.
            var analyzer = new CommonErrors2008 { Collections = TestData.Parse(XMLLogParser.Name, "LoadSales.log.xml") };
            StringBuilder writer;

            Assert.True(analyzer.Analyze(out writer));
            Assert.Contains("Found error for task <I>'Load Customers'</I>: <I>SSIS Error Code 0xC0209303", writer.ToString());
        }

        [Fact]
        public void CommonErrors2005AdvisesOnTheFirstProviderError()
        {
            var collections = TestData.Parse(TextLogParser.Name, "LoadSales.log.txt");
            var analyzer = new CommonErrors2005 { Collections = collections };
            StringBuilder writer;

            Assert.True(analyzer.Analyze(out writer));
            Assert.Contains("The provider being used by connection of task or component inside task 'Load Customers' may be missing", writer.ToString());

            // Without the plain provider error, the first one left names the JET engine.
            collections.LogRecords.RemoveAll(x => x.Message.Contains("Error code: 0x80004005"));
            // The same analyzer instance is reused; each call rebuilds its output from the current
            // records.
            Assert.True(analyzer.Analyze(out writer));
            Assert.Contains("The JET Oledb provider may be missing on this machine.", writer.ToString());
            // Only one kind of advice is given, taken from the first matching error.
            Assert.DoesNotContain("The provider being used", writer.ToString());

            // With no OnError records left, Analyze returns false and writes an empty, non-null
            // builder.
            collections.LogRecords.RemoveAll(x => x.Event == "OnError");
            Assert.False(analyzer.Analyze(out writer));
            Assert.Equal("", writer.ToString());
        }
    }
}
