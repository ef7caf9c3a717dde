/*
 * Shows the XmlExtensions helpers working together on one order document. Main builds the
 * document, reads values back by path and by attribute, and validates it against an inline schema.
 * It then converts the document to LINQ to XML for XPath queries and back again. Last, it
 * round-trips an Order object through a temporary file and through an SPZ stream. Each step reads
 * the document or object made by the steps before it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using LanlaZa.Xml;

namespace Example
{
    public class Order
    {
        public string Customer;
        public int Quantity;
    }

    public static class Program
    {
        public static void Main()
        {
            // Build a small document.
            XmlDocument Document = new XmlDocument();
            XmlNode Root = Document.AppendChild(Document.CreateElement("order"));
            XmlExtensions.AddChild(Root, "customer", "Ann");
            XmlNode Line = XmlExtensions.AppendChildWithAttribute(Root, "line", "sku", "A1");
            XmlExtensions.AppendAttribute(Line, "price", 2.5);
            // No note exists yet, so this appends an empty one; when the child is already there,
            // the same node comes back instead.
            XmlExtensions.GetOrAppendChild(Root, "note");
            Console.WriteLine("Built: " + Document.OuterXml);

            // Read it back, validate it and query it through LINQ to XML.
            Console.WriteLine("Customer: " + XmlExtensions.GetInnerText(Document, "order/customer"));
            Console.WriteLine("Line A1 found: " + (XmlExtensions.FindChildByAttribute(Root, "line", "sku", "A1") != null));
            // The schema declares only the root element "order" and gives it no type.
            XmlSchema Schema = XmlSchema.Read(new StringReader(
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='order'/></xs:schema>"), null);
            XmlExtensions.Validate(Document, Schema);
            Console.WriteLine("Valid against the schema");
            XDocument Linq = Document.ToXDocument();
            // Passing the invariant culture means "." is read as the decimal point whatever the
            // machine's culture is.
            Console.WriteLine("Price: " + Linq.SelectAttributeValue("//line/@price", CultureInfo.InvariantCulture));
            Console.WriteLine("Customer by XPath: " + Linq.SelectElementValue("//customer"));
            Console.WriteLine("Back to XmlDocument: " + Linq.ToXmlDocument().OuterXml);

            // Serialize a small object to a file and to a stream, and read both back.
            Order Order = new Order { Customer = "Ann", Quantity = 3 };
            string Path = System.IO.Path.GetTempFileName();
            XmlExtensions.SerializeToFile(Order, Path);
            Console.WriteLine("From file: " + XmlExtensions.DeserializeFromFile<Order>(Path).Quantity);
            File.Delete(Path);
            // The SPZ holds its own copy of the bytes and starts at position 0, so Deserialize can
            // read it straight away.
            SPZ Stream = XmlSerializerExtensions<Order>.Serialize(Order);
            Console.WriteLine("From stream: " + XmlSerializerExtensions<Order>.Deserialize(Stream).Customer);
        }
    }
}
