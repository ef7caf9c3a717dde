/*
 * Tests the generic XmlSerializerExtensions round trip through an SPZ stream, along with its
 * handling of null values and null streams. Item is also used by the file tests in
 * XmlExtensionsTests.
 */
using System;
using System.IO;
using LanlaZa.Xml;
using Xunit;

namespace LanlaZa.Xml.Tests
{
    /// <summary>
    /// The public fields are written as child elements, as the check for
    /// &lt;Name&gt;pen&lt;/Name&gt; shows.
    /// </summary>
    public class Item
    {
        public string Name;
        public int Count;
    }

    public class XmlSerializerExtensionsTests
    {
        [Fact]
        public void SerializesAnObjectToAStreamAndBack()
        {
            SPZ Stream = XmlSerializerExtensions<Item>.Serialize(new Item { Name = "pen", Count = 2 });
            string Xml = new StreamReader(Stream).ReadToEnd();
            Assert.Contains("<Name>pen</Name>", Xml);
            // The output must not declare the xsi namespace.
            Assert.DoesNotContain("xmlns:xsi", Xml);
            // Reading the text moved the stream to its end, so it is rewound before deserializing.
            Stream.Position = 0L;
            Item Read = XmlSerializerExtensions<Item>.Deserialize(Stream);
            Assert.Equal("pen", Read.Name);
            Assert.Equal(2, Read.Count);
        }

        [Fact]
        public void NullValuesAndStreams()
        {
            Item Default = new Item();
            // A null value yields a null stream rather than an exception.
            Assert.Null(XmlSerializerExtensions<Item>.Serialize(null));
            Assert.Throws<ArgumentNullException>(() => XmlSerializerExtensions<Item>.Deserialize(null));
            // DeserializeOrDefault returns the very default instance it was given when the stream
            // is null.
            Assert.Same(Default, XmlSerializerExtensions<Item>.DeserializeOrDefault(null, Default));
        }
    }
}
