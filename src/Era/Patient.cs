/*
 * Fills a patient's name and identifier from one NM1 XML element whose child elements are named by
 * segment position. The constructor hands the element straight to Process, which is the only code
 * that sets fields; the address, city, state, zip and telephone values are left null here.
 */
using System.Diagnostics;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class Patient
    {
        private string _FirstName;
        private string _LastName;
        private string _MiddleName;
        private string _Address;
        private string _City;
        private string _State;
        private string _Zip;
        private string _Telephone;

        /// <summary>
        /// Starts as empty rather than null, so it still reads as empty when Process gets a null
        /// element.
        /// </summary>
        private string _Identification = string.Empty;

        private string _IdQualifier = string.Empty;

        public string FirstName { get => this._FirstName; set => this._FirstName = value; }

        public string LastName { get => this._LastName; set => this._LastName = value; }

        public string MiddleName { get => this._MiddleName; set => this._MiddleName = value; }

        public string Address { get => this._Address; set => this._Address = value; }

        public string City { get => this._City; set => this._City = value; }

        public string State { get => this._State; set => this._State = value; }

        public string Zip { get => this._Zip; set => this._Zip = value; }

        public string Telephone { get => this._Telephone; set => this._Telephone = value; }

        public string IdQualifier
        {
            get
            {
                return this._IdQualifier;
            }
            set
            {
                this._IdQualifier = value;
            }
        }

        public string Identification
        {
            get
            {
                return this._Identification;
            }
            set
            {
                this._Identification = value;
            }
        }

        public Patient(XElement nm1Element)
        {
            this.Process(nm1Element);
        }

        private void Process(XElement nm1Element)
        {
            // A null element writes a debug message and returns without throwing, leaving the
            // names null.
            if (null == nm1Element)
            {
                Debug.WriteLine("Something is not quite right: PROVIDER NOT FOUND");
            }
            else
            {
                // NM104 and NM103 are read without checks, so if either is absent, Element returns
                // null and reading Value throws NullReferenceException.
                this.FirstName = nm1Element.Element("NM104").Value;
                this.LastName = nm1Element.Element("NM103").Value;
                // Optional parts fall back to empty strings when their element is absent.
                this.MiddleName = nm1Element.Element("NM105") != null ? nm1Element.Element("NM105").Value : string.Empty;

                this.IdQualifier = nm1Element.Element("NM108") != null ? nm1Element.Element("NM108").Value : string.Empty;
                this.Identification = nm1Element.Element("NM109") != null ? nm1Element.Element("NM109").Value : string.Empty;
            }
        }
    }
}
