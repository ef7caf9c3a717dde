/*
 * Tests the XmlExtensions helpers for building nodes, reading by path and attribute, schema
 * validation, XmlDocument/XDocument conversion and file serialization. Each building test starts
 * from a fresh root from NewRoot, so no nodes are shared between tests. XmlExtensions.Indent is
 * static state: the indent test turns it on and restores it in a finally block.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using LanlaZa.Xml;
using Xunit;

namespace LanlaZa.Xml.Tests
{
    // Every test that builds an XmlDocument stays in this class, so none runs while another sets
    // the shared XmlExtensions.Indent flag.
    public class XmlExtensionsTests
    {
        /// <summary>
        /// Returns the document element of a new document, so the node's OwnerDocument can create
        /// children.
        /// </summary>
        private static XmlNode NewRoot()
        {
            XmlDocument Document = new XmlDocument();
            return Document.AppendChild(Document.CreateElement("root"));
        }

        [Fact]
        public void BuildsAnXmlDocument()
        {
            XmlNode Root = NewRoot();
            // The "<" ends up escaped as &lt; in the expected output, so the value is stored as
            // text, not parsed as markup.
            XmlExtensions.AddChild(Root, "name", "a<b");
            XmlNode Item = XmlExtensions.AppendChildWithAttribute(Root, "item", "id", "1");
            // The double, int and string overloads each add an attribute after the ones already
            // present, in call order.
            XmlExtensions.AppendAttribute(Item, "price", 1.5);
            XmlExtensions.AppendAttribute(Item, "count", 3);
            XmlExtensions.AppendAttribute(Item, "kind", "x");
            XmlExtensions.AppendChild(Item, "part");
            Assert.Equal("<root><name>a&lt;b</name><item id=\"1\" price=\"1.5\" count=\"3\" kind=\"x\"><part /></item></root>", Root.OuterXml);
        }

        [Fact]
        public void GetOrAppendChildReturnsTheExistingChildAndAppendsAMissingOne()
        {
            XmlNode Root = NewRoot();
            XmlNode Name = XmlExtensions.AppendChild(Root, "name");
            // Same checks identity: the existing node comes back, and no second "name" element is
            // added.
            Assert.Same(Name, XmlExtensions.GetOrAppendChild(Root, "name"));
            XmlNode Extra = XmlExtensions.GetOrAppendChild(Root, "extra");
            Assert.Equal("<root><name /><extra /></root>", Root.OuterXml);
            Assert.Same(Extra, Root.LastChild);
        }

        [Fact]
        public void AppendChildWithPrependPutsTheChildFirst()
        {
            XmlNode Root = NewRoot();
            // Passing false appends at the end; passing true on the next line inserts before the
            // current first child.
            XmlExtensions.AppendChild(Root, "second", false);
            XmlExtensions.AppendChild(Root, "first", true);
            Assert.Equal("<root><first /><second /></root>", Root.OuterXml);
        }

        [Fact]
        public void IndentInsertsALineBreakBeforeEachChild()
        {
            XmlNode Root = NewRoot();
            // Indent is reset in finally so that a failed call cannot leave it on for tests that
            // compare OuterXml exactly.
            XmlExtensions.Indent = true;
            try
            {
                XmlExtensions.AddChild(Root, "a", "1");
                XmlExtensions.AppendChild(Root, "b", true);
            }
            finally
            {
                XmlExtensions.Indent = false;
            }
            // The expected text holds two line breaks, one for each insert, and b, being
            // prepended, comes before both.
            Assert.Equal("<root><b />" + Environment.NewLine + Environment.NewLine + "<a>1</a></root>", Root.OuterXml);
        }

        [Fact]
        public void ReadsFromAnXmlDocument()
        {
            XmlDocument Document = new XmlDocument();
            Document.LoadXml("<root><item id='1'>one</item><item id='2'>two</item></root>");
            // The path is taken from the document node, and item[2] is 1-based, so it picks the
            // second item.
            Assert.Equal("two", XmlExtensions.GetInnerText(Document, "root/item[2]"));
            // A path that matches nothing gives an empty string, not null.
            Assert.Equal(string.Empty, XmlExtensions.GetInnerText(Document, "root/missing"));
            Assert.Equal("two", XmlExtensions.FindChildByAttribute(Document.DocumentElement, "item", "id", "2").InnerText);
            Assert.Null(XmlExtensions.FindChildByAttribute(Document.DocumentElement, "item", "id", "3"));
            // A matching element name with the wrong attribute name still gives null.
            Assert.Null(XmlExtensions.FindChildByAttribute(Document.DocumentElement, "item", "name", "2"));
        }

        [Fact]
        public void ValidatesAgainstASchemaAndThrowsOnAViolation()
        {
            XmlSchema Schema = XmlSchema.Read(new StringReader(
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='count' type='xs:int'/></xs:schema>"), null);
            XmlDocument Document = new XmlDocument();
            Document.LoadXml("<count>3</count>");
            XmlExtensions.Validate(Document, Schema);
            // The text "three" breaks the xs:int type, so the second Validate must throw.
            Document.DocumentElement.InnerText = "three";
            Assert.Throws<XmlSchemaValidationException>(() => XmlExtensions.Validate(Document, Schema));
        }

        [Fact]
        public void ConvertsBetweenXmlDocumentAndXDocument()
        {
            XmlDocument Document = new XmlDocument();
            Document.LoadXml("<root><item id='1'>one</item></root>");
            XDocument Converted = Document.ToXDocument();
            Assert.Equal("1", Converted.Root.Element("item").Attribute("id").Value);
            // Converting and converting back must reproduce the same markup.
            Assert.Equal(Document.OuterXml, Converted.ToXmlDocument().OuterXml);
            // Called on null, the extension method returns null instead of throwing.
            Assert.Null(((XDocument)null).ToXmlDocument());
        }

        [Fact]
        public void SerializesAnObjectToAFileAndBack()
        {
            string Path = System.IO.Path.GetTempFileName();
            try
            {
                XmlExtensions.SerializeToFile(new Item { Name = "pen", Count = 2 }, Path);
                Item Read = XmlExtensions.DeserializeFromFile<Item>(Path);
                Assert.Equal("pen", Read.Name);
                Assert.Equal(2, Read.Count);
                // A root element that does not match Item must make the read fail with
                // InvalidOperationException.
                File.WriteAllText(Path, "<Other/>");
                Assert.Throws<InvalidOperationException>(() => XmlExtensions.DeserializeFromFile<Item>(Path));
                // A failed read or write must not leave the file open.
                new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                Assert.Throws<InvalidOperationException>(() => XmlExtensions.SerializeToFile(new object[] { new Item() }, Path));
                // Opening with FileShare.None throws if any handle still holds the file, so this
                // confirms the failed write released it.
                new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
            finally
            {
                // The temporary file is deleted even if an assertion fails.
                File.Delete(Path);
            }
        }
    }
}
