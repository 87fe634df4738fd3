/*
 * Wraps an XML element so that dynamic member access walks down child elements by name, each step
 * returning a new wrapper around the first matching child. Wrappers start from a file path or an
 * existing element; ToString yields the element's text and the string indexer reads an attribute.
 */
using System.Xml.Linq;
using System.Dynamic;

namespace x12.EraParser
{
    internal class DynamicXmlParser : DynamicObject
    {
        XElement element;

        public DynamicXmlParser(string filename)
        {
            element = XElement.Load(filename);
        }
        public DynamicXmlParser(XElement el)
        {
            element = el;
        }
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (element == null)
            {
                result = null;
                return false;
            }
            // Only the first direct child with this name is found; a false return makes a C#
            // dynamic call site throw.
            XElement el = element.Element(binder.Name);
            if (el == null)
            {
                result = null;
                return false;
            }
            result = new DynamicXmlParser(el);
            return true;
        }
        public override string ToString()
        {
            if (element != null)
                return element.Value;
            return string.Empty;
        }
        public string this[string attr]
        {
            get
            {
                if (element == null)
                    return string.Empty;
                return element.Attribute(attr).Value;
            }
        }
        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            return base.TryGetIndex(binder, indexes, out result);
        }
    }
}
