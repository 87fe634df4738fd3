/*
 * Builds a claim header from a loop 2000 XML element: the constructor creates an empty
 * ClaimPayments list for callers to fill and takes AssignedNumber from the LX01 value of its LX
 * child.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class Header
    {
        private int _Id;

        private int _NumberOfClaims;

        private int _AssignedNumber;

        private List<ClaimPayment> _ClaimPayments;

        public int Id { get => this._Id; set => this._Id = value; }

        public int NumberOfClaims { get => this._NumberOfClaims; set => this._NumberOfClaims = value; }

        public int AssignedNumber { get => this._AssignedNumber; set => this._AssignedNumber = value; }

        public List<ClaimPayment> ClaimPayments { get => this._ClaimPayments; set => this._ClaimPayments = value; }

        public Header(XElement loop2000Element)
        {
            this.ClaimPayments = new List<ClaimPayment>();
            dynamic lxParser = new DynamicXmlParser(loop2000Element.Element("LX"));
            // int.Parse throws a FormatException when LX01 is not an integer, so a bad value stops
            // construction.
            this.AssignedNumber = int.Parse(lxParser.LX01.ToString());
        }
    }
}
