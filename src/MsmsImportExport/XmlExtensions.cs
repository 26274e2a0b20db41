/*
 * Reads required and optional parts of LINQ to XML trees: required lookups throw XmlException
 * naming what is missing, optional ones return null. RequiredAttributeAsNumber builds on
 * RequiredAttribute, so a missing attribute and an unparsable one both surface as XmlException.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace MsmsImportExport {
    /// <summary>
    /// A missing or malformed required part throws XmlException.
    /// </summary>
    internal static class XmlExtensions {
        public static XElement RequiredElement(this XContainer parent, XName name) {
            var element = parent.Element(name);
            if (element == null) {
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, "Element: {0} not found", name));
            }
            return element;
        }

        public static XAttribute RequiredAttribute(this XElement element, XName name) {
            var attribute = element.Attribute(name);
            if (attribute == null) {
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, "Attribute: {0} not found on {1}", name, element.Name));
            }
            return attribute;
        }

        public static double RequiredAttributeAsNumber(this XElement element, XName name) {
            var text = element.RequiredAttribute(name).Value;
            double number;
            // Parsing is culture-invariant with NumberStyles.Float: "-1.5e3" gives -1500, while
            // "1,5" or "1,000" fail because commas are not allowed.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, "Attribute: {0} is not a number: {1}", name, text));
            }
            return number;
        }

        /// <summary>
        /// Null when the attribute is absent.
        /// </summary>
        public static string OptionalAttributeText(this XElement element, XName name) {
            var attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>
        /// Follows the path of child elements; null when a step is missing.
        /// </summary>
        public static XElement OptionalDescendantElement(this XContainer parent, params XName[] path) {
            // Each step looks only at direct children of the previous element, and the first
            // missing step ends the walk with null.
            var element = parent;
            foreach (var name in path) {
                element = element.Element(name);
                if (element == null) {
                    return null;
                }
            }
            // With an empty path the parent itself comes back, so the cast needs it to be an
            // XElement.
            return (XElement)element;
        }
    }
}
