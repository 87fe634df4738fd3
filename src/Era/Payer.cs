/*
 * Builds a payer record from one XML element that holds X12 payer segments. The constructor reads
 * the payer name, the optional ID qualifier and number, the address, city, state and zip, and a
 * telephone number. It mixes LINQ queries on the element with dynamic member access through
 * DynamicXmlParser. Each value is copied once into a property, and the properties have no further
 * logic.
 */
using System.Linq;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class Payer
    {
        #region [CONSTRUCTOR]
        public Payer(XElement loop1000AElement)
        {
            /*
             --------------------------------
            N1.01 Payer Identification Code: NM/98
            N1.02 Payer Name
            N1.03 ID Code Qualifier
            N1.04 Payer Identification Number
             ---------------------------------
            N3.01 First Line Address
            N3.02 Second Line Address (optional)
            ---------------------------------
            N4.01 City Name
            N4.02 State or Province Code
            N4.03 Postal Code
            ---------------------------------
            PER04 Communications Number
            */

            var payerData = loop1000AElement.Elements("N1")
                .Select(n1Element => new
                {
                    N101 = n1Element.Element("N101"),
                    N102 = n1Element.Element("N102"),
                    N103 = n1Element.Element("N103"),
                    N104 = n1Element.Element("N104")
                })
                .FirstOrDefault();

            // Member names such as N1 and N102 in the dynamic chains below are resolved at run
            // time, so a misspelled segment name compiles and only fails when the constructor
            // runs.
            dynamic payerLoop = new DynamicXmlParser(loop1000AElement);
            this.Name = payerLoop.N1.N102.ToString();

            // The check on N103 decides both ID values: when the qualifier is absent, IdQualifier
            // and Identification become empty strings instead of staying null.
            if (null != payerData.N103)
            {
                this.IdQualifier = payerData.N103.Value;
                this.Identification = payerData.N104.Value;
            }
            else
            {
                this.IdQualifier = string.Empty;
                this.Identification = string.Empty;
            }

            this.Address = payerLoop.N3.N301.ToString();
            this.City = payerLoop.N4.N401.ToString();
            this.State = payerLoop.N4.N402.ToString();
            this.Zip = payerLoop.N4.N403.ToString();

            // Only a PER segment whose PER03 is exactly "TE" is used, and the first one wins; a
            // PER with PER03 "FX" is skipped, for example.
            var perElement = loop1000AElement.Elements("PER").Where(p => p.Element("PER03").Value == "TE").FirstOrDefault();
            // When no telephone PER exists, Telephone is never assigned and stays null, unlike the
            // ID fields, which fall back to empty strings.
            if (null != perElement)
            {
                /* 
                ID QUALIFIER   
                ------------
                The code is EL     Electronic Mail
                FX     Facsimile
                TE     Telephone 
                */

                dynamic perSegment = new DynamicXmlParser(perElement);
                this.Telephone = perSegment.PER04.ToString();
            }
        }
        #endregion

        #region [FIELDS]
        /// <summary>
        /// Each property below only reads and writes its backing field, with no validation or
        /// conversion.
        /// </summary>
        private string mName;
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        private string mIdQualifier;
        public string IdQualifier
        {
            get { return this.mIdQualifier; }
            set { this.mIdQualifier = value; }
        }

        private string mIdentification;
        public string Identification
        {
            get { return this.mIdentification; }
            set { this.mIdentification = value; }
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
        #endregion
    }
}
