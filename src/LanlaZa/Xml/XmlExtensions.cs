using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LanlaZa.Xml
{
    /// <summary>
    /// Helpers and extensions to make it easier to use XML instance docs with C# objects.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// If set to true, a line break is inserted before each added child node.
        /// </summary>
        public static bool Indent;

        /// <summary>
        /// Add a new node to a node wiht specified value
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="name">Child name</param>
        /// <param name="value">Child inner text</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void AddChild(XmlNode parent, string name, string value)
        {
            // Indent is a shared static flag, so setting it changes output for every caller; the
            // newline is added as a whitespace node ahead of the new child.
            if (XmlExtensions.Indent)
                parent.AppendChild(parent.OwnerDocument.CreateWhitespace(Environment.NewLine));
            // The element is created by the owning document, so parent must not itself be an
            // XmlDocument, whose OwnerDocument is null.
            XmlNode node=parent.OwnerDocument.CreateElement(name);
            // Setting InnerText stores the value as a text node, so markup characters in it are
            // escaped rather than parsed.
            node.InnerText=value;
            parent.AppendChild(node);
        }

        /// <summary>
        /// Returns inner text by path
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="path">XPath of the node</param>
        /// <returns>Inner text, or an empty string if the node is not found</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static string GetInnerText(XmlNode parent, string path)
        {
            // The path is evaluated relative to parent; when several nodes match, only the first
            // in document order is used.
            XmlNode node = parent.SelectSingleNode(path);
            if (node!=null)
                return node.InnerText;
            // A missing node and a node with empty text both give an empty string, so callers
            // cannot tell them apart.
            return string.Empty;
        }

        /// <summary>
        /// Append Child with Whitespace
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="name">Child name</param>
        /// <returns>Child node</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XmlNode AppendChild(XmlNode parent, string name)
        {
            if (XmlExtensions.Indent)
                parent.AppendChild(parent.OwnerDocument.CreateWhitespace(Environment.NewLine));
            XmlNode node = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(node);
            return node;
        }

        /// <summary>
        /// Append Child with Whitespace
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="name">Child name</param>
        /// <param name="prepend">true -> prepend | false -> append</param>
        /// <returns>Child node</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XmlNode AppendChild(XmlNode parent, string name, bool prepend)
        {
            // Appending delegates to the two-argument overload so both paths share the same
            // whitespace handling.
            if (!prepend)
                return AppendChild(parent, name);
            // The whitespace is prepended before the element, so the element ends up first and the
            // line break follows it.
            if (XmlExtensions.Indent)
                parent.PrependChild(parent.OwnerDocument.CreateWhitespace(Environment.NewLine));
            XmlNode node = parent.OwnerDocument.CreateElement(name);
            parent.PrependChild(node);
            return node;
        }

        /// <summary>
        ///  Создание узла и добавление соотвествующего атрибута
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="name">Child name</param>
        /// <param name="attributeName">Attribute name</param>
        /// <param name="attributeValue">Attribute value</param>
        /// <returns>Child node</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XmlNode AppendChildWithAttribute(XmlNode parent, string name, string attributeName, string attributeValue)
        {
            if (XmlExtensions.Indent)
                parent.AppendChild(parent.OwnerDocument.CreateWhitespace(Environment.NewLine));
            // AppendChild returns the node it inserted, so Node is the new element itself.
            XmlNode Node = parent.AppendChild(parent.OwnerDocument.CreateElement(name));
            XmlAttribute Attribute = parent.OwnerDocument.CreateAttribute(attributeName);
            Attribute.Value = attributeValue;
            Node.Attributes.Append(Attribute);
            return Node;
        }

        /// <summary>
        /// Append attribute 
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="name">Attribute name</param>
        /// <param name="value">Attribute value</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void AppendAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute Attribute=node.OwnerDocument.CreateAttribute(name);
            Attribute.Value = value;
            node.Attributes.Append(Attribute);
        }

        /// <summary>
        /// Append attribute 
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="name">Attribute name</param>
        /// <param name="value">Attribute value</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void AppendAttribute(XmlNode node, string name, int value)
        {
            XmlAttribute Attribute = node.OwnerDocument.CreateAttribute(name);
            // Uses the current culture, unlike the double overload, which is fixed to invariant
            // culture.
            Attribute.Value = value.ToString();
            node.Attributes.Append(Attribute);
        }

        /// <summary>
        /// Append attribute 
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="name">Attribute name</param>
        /// <param name="value">Attribute value</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void AppendAttribute(XmlNode node, string name, double value)
        {
            XmlAttribute Attribute = node.OwnerDocument.CreateAttribute(name);
            // Invariant culture keeps the decimal point as '.', e.g. 1.5 is written "1.5" rather
            // than "1,5" under a comma-decimal culture.
            Attribute.Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.Attributes.Append(Attribute);
        }

        /// <summary>
        /// Проверка существования дочернего элемента и его добавление при отсутствии
        /// </summary>
        /// <param name="parent">Node</param>
        /// <param name="name">Child name</param>
        /// <returns>Child node</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XmlNode GetOrAppendChild(XmlNode parent, string name)
        {
            // The name is treated as an XPath expression, so only a plain element name also works
            // as a name for CreateElement when the node is missing.
            XmlNode Node = parent.SelectSingleNode(name);
            if (Node == null)
            {
                if (XmlExtensions.Indent)
                    parent.AppendChild(parent.OwnerDocument.CreateWhitespace(Environment.NewLine));
                Node = parent.OwnerDocument.CreateElement(name);
                parent.AppendChild(Node);
            }
            return Node;
        }

        /// <summary>
        /// Throws on the first schema violation, because no ValidationEventHandler is attached to
        /// the settings.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void Validate(XmlDocument document, XmlSchema schema)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The document is saved and reread because schema validation here runs on a
                // reader, not on the in-memory tree.
                document.Save(stream);
                // Rewind after saving, otherwise the reader would start at the end of the stream
                // and read nothing.
                stream.Seek(0L, SeekOrigin.Begin);
                XmlTextReader textReader = new XmlTextReader(stream);
                // A null resolver stops the reader from fetching external DTDs or entities while
                // validating.
                textReader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(schema);
                XmlReader reader = XmlReader.Create(textReader, settings);
                // The empty loop only drives the reader to the end so every node is validated;
                // nothing is kept.
                do
                { }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Only direct children are searched, and the first match wins; comparison is ordinal and
        /// case-sensitive on both name and value.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XmlNode FindChildByAttribute(XmlNode parent, string name, string attributeName, string attributeValue)
        {
            foreach (XmlNode Node in parent.ChildNodes)
            {
                if (Node.Name == name)
                {
                    // Text and whitespace nodes have no attributes, but they are filtered out by
                    // the name check first.
                    XmlAttribute Attribute = Node.Attributes[attributeName];
                    if (Attribute != null)
                        if (Attribute.Value == attributeValue)
                            return Node;
                }
            }
            return null;
        }

        /// <summary>
        /// Преобразует XmlDocument в XDocument
        /// </summary>
        /// <param name="document">XmlDocument</param>
        /// <returns>XDocument</returns>
        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        public static XDocument ToXDocument(this XmlDocument document)
        {
            return document.ToXDocument(LoadOptions.None);
        }

        /// <summary>
        /// Зафигачить в XDocument XmlDocument с опциями
        /// </summary>
        /// <param name="document">XmlDocument</param>
        /// <param name="options">Load options</param>
        /// <returns>XDocument</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XDocument ToXDocument(this XmlDocument document, LoadOptions options)
        {
            // Reading through a node reader copies the tree, so later edits to either document do
            // not affect the other.
            using (XmlNodeReader Reader = new XmlNodeReader(document))
                return XDocument.Load(Reader, options);
        }

        /// <summary>
        /// Разворачивает XDocument в XmlDocument
        /// </summary>
        /// <param name="document">XDocument</param>
        /// <returns>XmlDocument</returns>
        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        public static XmlDocument ToXmlDocument(this XDocument document)
        {
            // Null input gives null, unlike the XmlDocument-to-XDocument direction, which has no
            // null check.
            if (document == null)
                return null;
            XmlDocument Xml = new XmlDocument();
            using (XmlReader Reader = document.CreateReader())
            {
                Xml.Load(Reader);
            }
            return Xml;
        }

        /// <summary>
        /// Сериализация объекта в Xml (файл)
        /// </summary>
        /// <param name="value">Объект</param>
        /// <param name="path">Файл</param>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static void SerializeToFile(object value, string path)
        {
            // The serializer is built from the runtime type, so a derived object is written with
            // its own members.
            XmlSerializer Serializer = new XmlSerializer(value.GetType());
            // StreamWriter overwrites any existing file at path.
            using (TextWriter Writer = new StreamWriter(path))
                Serializer.Serialize(Writer, value);
        }

        /// <summary>
        /// Десериализация объекта из Xml (файл)
        /// </summary>
        /// <typeparam name="T">Тип объекта</typeparam>
        /// <param name="path">Файл</param>
        /// <returns>Интанс объекта</returns>
        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        public static T DeserializeFromFile<T>(string path) where T : class
        {
            // Throws InvalidOperationException when the file's root element does not match T.
            XmlSerializer Serializer = new XmlSerializer(typeof(T));
            using (TextReader Reader = new StreamReader(path))
                return (T)Serializer.Deserialize(Reader);
        }
    }
}
