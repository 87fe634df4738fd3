// A small stand-in for the OopFactory X12 parser, which no registry here serves, written from what src/ calls.
using System.Collections.Generic;
using System.IO;
using OopFactory.X12.Parsing.Errors;
using OopFactory.X12.Parsing.Model;

namespace OopFactory.X12.Parsing
{
    public class X12Parser
    {
        /// <summary>
        /// Reads the whole stream. The separators come from the first ISA segment, which is
        /// fixed-width: the element separator follows "ISA", ISA16 is the component separator and the
        /// segment terminator comes right after it. Each ISA opens a new interchange.
        /// </summary>
        public List<Interchange> ParseMultiple(Stream stream)
        {
            string text = new StreamReader(stream).ReadToEnd().TrimStart();
            if (text.Length < 106 || !text.StartsWith("ISA"))
                throw new NotAnInterchangeException("The input is not an X12 interchange: it does not begin with an ISA segment.");

            char elementSeparator = text[3];
            char componentSeparator = text[104];
            char segmentTerminator = text[105];

            List<Interchange> interchanges = new List<Interchange>();
            foreach (string rawSegment in text.Split(segmentTerminator))
            {
                string segment = rawSegment.Trim();
                if (segment.Length == 0)
                    continue;
                string[] elements = segment.Split(elementSeparator);
                if (elements[0] == "ISA")
                    interchanges.Add(new Interchange(componentSeparator));
                interchanges[interchanges.Count - 1].AddSegment(elements);
            }
            return interchanges;
        }
    }
}
