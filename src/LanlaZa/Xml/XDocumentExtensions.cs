using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Diagnostics;

namespace LanlaZa.Xml
{
    /// <summary>
    /// This class provides extensions for the XDocument (LINQ2XML) namespace.
    /// </summary>
    public static class XDocumentExtensions
    {
        
        /// <summary>
        /// SelectAttributes allows for a set of attributes to be selected given and XPath expression which selects on an Attribute index value.
        /// </summary>
        /// <param name="node">Node to evaluate the expression on</param>
        /// <param name="expression">XPath expression</param>
        /// <returns>Selected attributes</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static IEnumerable<XAttribute> SelectAttributes(this XNode node, string expression)
        {
            // The cast requires the expression to select attributes; one that yields elements, a
            // number or a string fails when the result is enumerated.
            return ((IEnumerable)node.XPathEvaluate(expression)).Cast<XAttribute>();
        }

        /// <summary>
        /// SelectAttribute allows for an attribute to be selected given and XPath expression which selects on an Attribute index value.
        /// </summary>
        /// <param name="node">Node to evaluate the expression on</param>
        /// <param name="expression">XPath expression</param>
        /// <returns>First selected attribute, or null</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static XAttribute SelectAttribute(this XNode node, string expression)
        {
            // Returns null when the expression matches no attribute.
            return node.SelectAttributes(expression).FirstOrDefault();
        }

        /// <summary>
        /// SelectAttributeValue allows for the value of a specified XAttribute to be selected given and XPath expression which selects on an Attribute index value.
        /// </summary>
        /// <param name="node">Node to evaluate the expression on</param>
        /// <param name="expression">XPath expression</param>
        /// <param name="provider">Format provider used to parse the value</param>
        /// <returns>Parsed value, or null</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static double? SelectAttributeValue(this XNode node, string expression, IFormatProvider provider)
        {
            XAttribute Attribute=node.SelectAttribute(expression);
            if (Attribute == null)
                return null;
            double result;
            // NumberStyles.Float accepts signs, a decimal point and exponents but no thousands
            // separators, e.g. "1.5e3" gives 1500 with an invariant provider.
            if (double.TryParse(Attribute.Value, NumberStyles.Float, provider, out result))
                return result;
            // Unparsable text is reported as null, the same as a missing attribute.
            return null;
        }


        /// <summary>
        /// SelectElementValue allows for the Value of XElement to be selected given an XPath expression.
        /// </summary>
        /// <param name="node">Node to evaluate the expression on</param>
        /// <param name="expression">XPath expression</param>
        /// <returns>Element value, or null</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static string SelectElementValue(this XNode node, string expression)
        {
            // Only the first matching element is used; Value concatenates all descendant text.
            XElement Element=node.XPathSelectElement(expression);
            if (Element == null)
                return null;
            return Element.Value;
        }

        /// <summary>
        /// SelectElementValue allows for the Value of XElement to be selected given an XPath expression.
        /// </summary>
        /// <param name="node">Node to evaluate the expression on</param>
        /// <param name="expression">XPath expression</param>
        /// <param name="provider">Format provider used to parse the value</param>
        /// <returns>Parsed value, or null</returns>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        public static double? SelectElementValue(this XNode node, string expression, IFormatProvider provider)
        {
            XElement Element = node.XPathSelectElement(expression);
            if (Element == null)
                return null;
            double result;
            // With a comma-decimal provider "1,5" parses as 1.5, while "1.5" fails and gives null.
            if (double.TryParse(Element.Value, NumberStyles.Float, provider, out result))
                return result;
            return null;
        }

    }
}
