// A small stand-in for the OopFactory X12 parser, which no registry here serves, written from what src/ calls.
using System.Collections.Generic;
using System.Xml.Linq;

namespace OopFactory.X12.Parsing.Model
{
    /// <summary>
    /// One ISA...IEA interchange, kept as XML: function groups hold transactions, and the segments of
    /// an 835 transaction are grouped into its 1000A, 1000B, 2000, 2100 and 2110 loops.
    /// </summary>
    public class Interchange
    {
        // The loop each segment opens in an 835, and the loop it belongs under (null: the transaction).
        static readonly Dictionary<string, string> LoopParents = new Dictionary<string, string>
        {
            { "1000A", null }, { "1000B", null }, { "2000", null }, { "2100", "2000" }, { "2110", "2100" }
        };

        readonly char _componentSeparator;
        readonly XElement _root = new XElement("Interchange");
        XElement _functionGroup;
        XElement _transaction;
        bool _is835;
        readonly Stack<XElement> _openLoops = new Stack<XElement>();

        internal Interchange(char componentSeparator)
        {
            _componentSeparator = componentSeparator;
        }

        /// <summary>
        /// Gives the interchange as XML; true indents it, false writes it without formatting.
        /// </summary>
        public string Serialize(bool indented)
        {
            return _root.ToString(indented ? SaveOptions.None : SaveOptions.DisableFormatting);
        }

        internal void AddSegment(string[] elements)
        {
            string id = elements[0];
            XElement segment = ToXml(elements);
            switch (id)
            {
                case "ISA":
                case "IEA":
                    _root.Add(segment);
                    return;
                case "GS":
                    _functionGroup = new XElement("FunctionGroup", segment);
                    _root.Add(_functionGroup);
                    return;
                case "GE":
                    _functionGroup.Add(segment);
                    return;
                case "ST":
                    _transaction = new XElement("Transaction", segment);
                    _functionGroup.Add(_transaction);
                    _is835 = elements.Length > 1 && elements[1] == "835";
                    _openLoops.Clear();
                    return;
                case "PLB":
                case "SE":
                    _openLoops.Clear();
                    _transaction.Add(segment);
                    return;
            }

            string loopId = _is835 ? LoopOpenedBy(id, elements) : null;
            if (loopId != null)
            {
                string parentId = LoopParents[loopId];
                while (_openLoops.Count > 0 && (string)_openLoops.Peek().Attribute("LoopId") != parentId)
                    _openLoops.Pop();
                XElement loop = new XElement("Loop", new XAttribute("LoopId", loopId));
                (_openLoops.Count > 0 ? _openLoops.Peek() : _transaction).Add(loop);
                _openLoops.Push(loop);
            }
            (_openLoops.Count > 0 ? _openLoops.Peek() : _transaction).Add(segment);
        }

        static string LoopOpenedBy(string id, string[] elements)
        {
            string first = elements.Length > 1 ? elements[1] : string.Empty;
            if (id == "N1" && first == "PR") return "1000A";
            if (id == "N1" && first == "PE") return "1000B";
            if (id == "LX") return "2000";
            if (id == "CLP") return "2100";
            if (id == "SVC") return "2110";
            return null;
        }

        // Elements are named by segment id and two-digit position; a value holding the component
        // separator gets one child per component. ISA16 is the separator itself and stays whole.
        XElement ToXml(string[] elements)
        {
            string id = elements[0];
            XElement segment = new XElement(id);
            for (int position = 1; position < elements.Length; position++)
            {
                string name = id + position.ToString("00");
                string value = elements[position];
                if (id != "ISA" && value.IndexOf(_componentSeparator) >= 0)
                {
                    XElement composite = new XElement(name);
                    string[] components = value.Split(_componentSeparator);
                    for (int c = 0; c < components.Length; c++)
                        composite.Add(new XElement(name + (c + 1).ToString("00"), components[c]));
                    segment.Add(composite);
                }
                else
                {
                    segment.Add(new XElement(name, value));
                }
            }
            return segment;
        }
    }
}
