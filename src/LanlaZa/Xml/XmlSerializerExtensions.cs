using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LanlaZa.Xml
{
    internal class XmlSerializerDefaults
    {
        /// <summary>
        /// A single empty prefix/namespace pair stops the serializer from emitting the default xsi
        /// and xsd namespace declarations.
        /// </summary>
        private static readonly XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

        public static XmlSerializerNamespaces EmptyNamespaces
        {
            [DebuggerStepThrough]
            [DebuggerNonUserCode]
            get { return emptyNamespaces; }
        }
    }

    /// <summary>
    /// Provides extension methods for serializing an XML object into a stream.
    /// </summary>
    /// <typeparam name="T">The type of object to serialize. In order to serialize the object, it must have an associated schema.</typeparam>
    public class XmlSerializerExtensions<T>
    {
        /// <summary>
        /// One serializer per closed generic type is created once and reused, since building an
        /// XmlSerializer is expensive.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof (T));

        /// <summary>
        ///  Serializes the XML object.
        /// </summary>
        /// <param name="value">The XML object to serialize.</param>
        /// <returns>The resulting stream.</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static SPZ Serialize(T value)
        {
            // A null value gives null rather than an empty document.
            if (value == null)
                return null;
            using (MemoryStream ms = new MemoryStream())
            {
                XmlSerializerExtensions<T>.serializer.Serialize(ms, value, XmlSerializerDefaults.EmptyNamespaces);
                // The position is reset to the start before the stream is handed to SPZ, which is
                // constructed while the stream is still open.
                ms.Position = 0L;
                return new SPZ(ms);
            }
        }

        /// <summary>
        /// Deserialize the XML stream into an object.
        /// </summary>
        /// <param name="source">The Stream to deserialize.</param>
        /// <returns>The resulting object.</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static T Deserialize(Stream source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return (T) XmlSerializerExtensions<T>.serializer.Deserialize(source);
        }

        /// <summary>
        /// Deserializes the XML stream into an object, but does not raise an exception if the proper arguments were not specified.
        /// </summary>
        /// <param name="source">The Stream to deserialize.</param>
        /// <param name="defaultValue">The value returned when no stream is given.</param>
        /// <returns>The resulting object.</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static T DeserializeOrDefault(Stream source, T defaultValue = default(T))
        {
            // Only a null stream falls back to the default; a malformed stream still throws from
            // Deserialize.
            if (source != null)
                return XmlSerializerExtensions<T>.Deserialize(source);
            return defaultValue;
        }
    }
}
