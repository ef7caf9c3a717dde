/*
 * Tests the XPath helpers on XDocument against one shared, read-only parsed document. The checks
 * cover attribute selection, element text and numeric parsing that returns null rather than
 * throwing.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LanlaZa.Xml;
using Xunit;

namespace LanlaZa.Xml.Tests
{
    public class XDocumentExtensionsTests
    {
        /// <summary>
        /// The price values cover exponent form and unparsable text. The name element mixes text
        /// with a nested element, and the count uses a comma decimal.
        /// </summary>
        private static readonly XDocument Document = XDocument.Parse(
            "<items><item id='a' price='1.5e3'/><item id='b' price='n/a'/><name>x<b>y</b></name><count>1,5</count></items>");

        [Fact]
        public void SelectsAttributesByXPath()
        {
            Assert.Equal(new[] { "a", "b" }, Document.SelectAttributes("//item/@id").Select(A => A.Value));
            Assert.Equal("b", Document.SelectAttribute("//item[2]/@id").Value);
            Assert.Null(Document.SelectAttribute("//item/@missing"));
            // Exponent notation is accepted, so 1.5e3 becomes 1500.
            Assert.Equal(1500, Document.SelectAttributeValue("//item[1]/@price", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SelectAttributeValueGivesNullForMissingOrUnparsableText()
        {
            // The text "n/a" cannot be parsed and yields null instead of an exception.
            Assert.Null(Document.SelectAttributeValue("//item[2]/@price", CultureInfo.InvariantCulture));
            Assert.Null(Document.SelectAttributeValue("//item/@missing", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SelectsElementValuesAsTextOrNumber()
        {
            // Text from nested elements is joined, so "x" plus "y" gives "xy".
            Assert.Equal("xy", Document.SelectElementValue("//name"));
            Assert.Null(Document.SelectElementValue("//missing"));
            // A format whose decimal separator is "," reads "1,5" as 1.5. The next line shows that
            // the invariant culture rejects the same text with null.
            Assert.Equal(1.5, Document.SelectElementValue("//count", new NumberFormatInfo { NumberDecimalSeparator = "," }));
            Assert.Null(Document.SelectElementValue("//count", CultureInfo.InvariantCulture));
            Assert.Null(Document.SelectElementValue("//missing", CultureInfo.InvariantCulture));
        }
    }
}
