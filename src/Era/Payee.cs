/*
 * Builds a payee record from an XML element whose children are N1, N3 and N4 segments, with
 * sub-elements named by position such as N102 or N301. The constructor resets every property to an
 * empty string, then copies values from the first N1, N3 and N4 child it finds. ToString joins the
 * trimmed properties, without separators, in a fixed order.
 */
using System;
using System.Linq;
using System.Text;
using OopFactory.X12.Parsing.Model;
using OopFactory.X12.Parsing;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class Payee
    {
        public string Name { get; set; }
        public string IdQualifier { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Telephone { get; set; }
        public string Identification { get; set; }

        public Payee(XElement loop1000BElement)
        {
            // Initialize must run first so that Telephone, which no segment fills, is an empty
            // string rather than null when ToString trims it.
            Initialize();

            // Only the first N1 child is read, and a sub-element it lacks comes back as null,
            // which the N103 check below relies on.
            var qualifierShortcuts = (from el in loop1000BElement.Elements("N1") select new { n101 = el.Element("N101"), n102 = el.Element("N102"), n103 = el.Element("N103"), n104 = el.Element("N104") }).FirstOrDefault();
            dynamic loopElement = new DynamicXmlParser(loop1000BElement);

            Name = loopElement.N1.N102.ToString();

            if (null != qualifierShortcuts.n103)
            {
                IdQualifier = qualifierShortcuts.n103.Value;
                // Identification is taken only alongside a qualifier, so both fields are either
                // filled together or left empty together.
                Identification = qualifierShortcuts.n104.Value;
            }
            else
            {
                IdQualifier = string.Empty;
                Identification = string.Empty;
            }

            var addressShortcuts = (from el in loop1000BElement.Elements("N3") select new { addressElement = el.Element("N301") }).FirstOrDefault();
            if(null != addressShortcuts)
            {
                Address = addressShortcuts.addressElement.Value;
            }
            else
            {
                Address = string.Empty;
            }

            // As with N3, only the first N4 child is read; without one, City, State and Zip stay
            // empty.
            var locationinformationShortcuts = (from el in loop1000BElement.Elements("N4") select new { n401 = el.Element("N401"), n402 = el.Element("N402"), n403 = el.Element("N403") }).FirstOrDefault();
            if(null != locationinformationShortcuts)
            {
                City = locationinformationShortcuts.n401.Value;
                State = locationinformationShortcuts.n402.Value;
                Zip = locationinformationShortcuts.n403.Value;
            }
            else
            {
                City = string.Empty;
                State = string.Empty;
                Zip = string.Empty;
            }


        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // With Name "ACME " and Zip "12345" and every other field empty, the result is
            // "ACME12345", so the fields cannot be split apart again.
            sb.Append(Name.Trim());
            sb.Append(IdQualifier.Trim());
            sb.Append(Address.Trim());
            sb.Append(City.Trim());
            sb.Append(State.Trim());
            sb.Append(Zip.Trim());
            sb.Append(Telephone.Trim());
            sb.Append(Identification.Trim());
            return sb.ToString();
        }

        private void Initialize()
        {
            Name = string.Empty;
            IdQualifier = string.Empty;
            Address = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Zip = string.Empty;
            Telephone = string.Empty;
            Identification = string.Empty;
        }
    }
}
