/*
 * Builds a provider record from one NM1 element, taking last, first and middle name plus an ID
 * qualifier and code. The constructor hands the element to Process, which fills the properties.
 * Optional parts become empty strings when missing. A null element only writes a debug message and
 * leaves the object mostly unfilled. The address, city, state, zip and telephone properties are
 * declared here, but nothing in this class assigns them.
 */
using System.Diagnostics;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class Provider
    {
        #region [FIELDS]

        private string mFirstName;
        public string FirstName
        {
            get { return this.mFirstName; }
            set { this.mFirstName = value; }
        }

        private string mLastName;
        public string LastName
        {
            get { return this.mLastName; }
            set { this.mLastName = value; }
        }

        private string mMiddleName;
        public string MiddleName
        {
            get { return this.mMiddleName; }
            set { this.mMiddleName = value; }
        }

        private string mAddress;
        public string Address
        {
            get { return this.mAddress; }
            set { this.mAddress = value; }
        }

        private string mCity;
        public string City
        {
            get { return this.mCity; }
            set { this.mCity = value; }
        }

        private string mState;
        public string State
        {
            get { return this.mState; }
            set { this.mState = value; }
        }

        private string mZip;
        public string Zip
        {
            get { return this.mZip; }
            set { this.mZip = value; }
        }

        private string mTelephone;
        public string Telephone
        {
            get { return this.mTelephone; }
            set { this.mTelephone = value; }
        }

        /// <summary>
        /// Identification and IdQualifier start as empty strings, so they read as empty, not null,
        /// after a null element or a missing NM108 or NM109. The other string fields default to
        /// null.
        /// </summary>
        private string _Identification = string.Empty;
        public string Identification
        {
            get { return this._Identification; }
            set { this._Identification = value; }
        }

        private string _IdQualifier = string.Empty;
        public string IdQualifier
        {
            get { return this._IdQualifier; }
            set { this._IdQualifier = value; }
        }
        #endregion

        #region [CONSTRUCTOR]
        /// <summary>
        /// All parsing happens in Process, so the object is fully set up once the constructor
        /// returns.
        /// </summary>
        public Provider(XElement nm1Element)
        {
            this.Process(nm1Element);
        }

        private void Process(XElement nm1Element)
        {
            // A null element is not treated as an error: only a debug line is written, and every
            // name field stays null.
            if (null == nm1Element)
            {
                Debug.WriteLine("Something is not quite right: PROVIDER NOT FOUND");
            }
            else
            {
                /*
                 * NM1
                ----------
                NM103 Last Name
                NM104 First Name
                NM105 Middle Name
                NM108 Identification Code Qualifier
                NM109 Identification Code
                */
                this.FirstName = nm1Element.Element("NM104").Value;
                this.LastName = nm1Element.Element("NM103").Value;
                // NM105, NM108 and NM109 are each checked for presence first. A missing element
                // yields an empty string, so an NM1 with no middle name gives MiddleName "" rather
                // than null.
                this.MiddleName = (nm1Element.Element("NM105") != null)
                    ? nm1Element.Element("NM105").Value : string.Empty;
                this.IdQualifier = (nm1Element.Element("NM108") != null)
                    ? nm1Element.Element("NM108").Value : string.Empty;
                this.Identification = (nm1Element.Element("NM109") != null)
                    ? nm1Element.Element("NM109").Value : string.Empty;

            }
        }


        #endregion
    }
}
