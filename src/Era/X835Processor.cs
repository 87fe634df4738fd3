using OopFactory.X12.Parsing.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    /// <summary>
    /// Accumulates every transaction from every interchange it is given into one
    /// RemittanceFileContent, so calling Process again adds to the same content rather than
    /// replacing it.
    /// </summary>
    public class X835Processor
    {
        public int PracticeId { get; set; }

        public RemittanceFileContent RemittanceFileContent
        {
            get { return _remittanceFileContent; }
        }


        Interchange _interchange = null;
        string _xmlInterchange = string.Empty;
        string _fileName = string.Empty;
        int _fileId = -1;
        RemittanceFileContent _remittanceFileContent = new RemittanceFileContent();
        
        public X835Processor(string fileName, int fileId)
        {
            this._fileName = fileName;
            this._fileId = fileId;
        }

        /// <summary>
        /// Interchanges are processed in list order and their transactions appended in that order;
        /// the result counts the transactions this call added.
        /// </summary>
        public ProcessorResult Process(List<Interchange> interchangeList)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            int transactionsBefore = _remittanceFileContent.Transactions.Count;
            foreach(var interchange in interchangeList)
            {
                Process(interchange);
            }
            return GetResult(transactionsBefore, stopwatch);
        }
        
        public ProcessorResult Process(Interchange interchange)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            int transactionsBefore = _remittanceFileContent.Transactions.Count;
            _interchange = interchange;
            // The interchange is serialized to XML so the rest of the processing can walk it with
            // LINQ to XML by element names and LoopId attributes.
            _xmlInterchange = _interchange.Serialize(false);
            InternalProcess();
            return GetResult(transactionsBefore, stopwatch);
        }

        private ProcessorResult GetResult(int transactionsBefore, Stopwatch stopwatch)
        {
            ProcessorResult result = new ProcessorResult();
            result.NumberOfRecords = _remittanceFileContent.Transactions.Count - transactionsBefore;
            result.NumberOfSeconds = stopwatch.Elapsed.TotalSeconds;
            result.FileId = _fileId;
            result.PracticeId = PracticeId;
            return result;
        }
        private void InternalProcess()
        {

            var xDoc = XDocument.Parse(this._xmlInterchange);

            // we are really not doing much at the interchange level.
            var interchangeElement = xDoc.Element("Interchange");
            // Same at the function group level
            var functionGroupElements = interchangeElement.Elements("FunctionGroup");

            // The transactions of every function group are read, in order.
            var transactionsElements = functionGroupElements.Elements("Transaction");
            // For each transaction we handle the following elements
            foreach (var transactionElement in transactionsElements)
            {
                ProcessTransaction(transactionElement);
            }
        }

        private void ProcessTransaction(XElement transactionElement)
        {

            // (Mandatory) Typically a single transaction (ST/SE) for the X835
            // This element contains elements relevant to the Payer and the Payee
            // The transaction also contains claims payments for a provider
            RemittanceTransaction remittanceTransaction = new RemittanceTransaction(transactionElement);
            // The transaction is added to the file content before its check, payer, payee and
            // claims are filled, so it is listed even if a later step throws.
            this._remittanceFileContent.Transactions.Add(remittanceTransaction);
            
            // mandatory
            Check check = HandleCheckTransaction(transactionElement);
            remittanceTransaction.Check = check;

            // Optional at the transaction level
            remittanceTransaction.ProviderAdjustments = HandleProviderLevelAdjustment(transactionElement);
            
            var loopElements = from s in transactionElement.Elements("Loop")
                               select s;

            // Get various elements now ..
            // The X835 has up to 4 main entities. 
            // Payer
            // Payee
            // Patient
            // ClaimPayment(s)
            //      ServicePayment(s)
            foreach (var loopElement in loopElements)
            {
                // A Loop element without a LoopId attribute throws here; loop ids other than
                // 1000A, 1000B and 2000 are ignored.
                string loopId = loopElement.Attribute("LoopId").Value;
                Debug.WriteLine(loopId);
                
                switch (loopId)
                {
                    // 1000A
                    case "1000A":
                        remittanceTransaction.Payer = HandlePayerIdentification(loopElement);
                        break;

                    // 1000B
                    case "1000B":
                        remittanceTransaction.Payee = HandlePayeeIdentification(loopElement);
                        break;
                    
                    // 2000
                    // HL, LX 
                    case "2000":
                        // The payee is passed as it stands at this point, so a 1000B loop must
                        // appear before 2000 for it to be set; each 2000 loop adds its own Header.
                        remittanceTransaction.Headers.Add(HandleClaimPaymentInformation(loopElement,remittanceTransaction.Payee)); 
                        break;
                }
            }
        }

        private Check HandleCheckTransaction(XElement transactionElement)
        {
            Check check = new Check(transactionElement);
            return check;
        }

        private Payer HandlePayerIdentification(XElement loop1000AElement)
        {
            Payer payer = new Payer(loop1000AElement);
            return payer;
        }

        private Payee HandlePayeeIdentification(XElement loop1000BElement)
        {
            Payee payee = new Payee(loop1000BElement);
            return payee;
        }

        private ServicePaymentInformation HandleServicePaymentInformation(IEnumerable<XElement> loop2110Elements)
        {
            ServicePaymentInformation servicePaymentInformation = new ServicePaymentInformation(loop2110Elements);
            return servicePaymentInformation;
        }

        private Header HandleClaimPaymentInformation(XElement loop2000Element, Payee payee)
        {
            Debug.Assert(null != payee);
            Header header = new Header(loop2000Element);

            // PracticeId is overwritten for every 2000 loop and currently always ends up as -1.
            PracticeId = GetPracticeId(payee);


            // This element represents a single patient claim payment information.
            // 2100 CLP, STC, NM1, PER, AMT, DTM
            // 2110 SVC, DTM, SVD, CAS, LQ, REF, AMT, QTY
            var loops2100Element = from s in loop2000Element.Elements("Loop")
                                   where (s.Attribute("LoopId").Value == "2100")
                                   select s;

            int loopCountItem = 0;
            foreach (var curLoop2100Element in loops2100Element)
            {
                loopCountItem++;

                // All 2110 loops of this claim are handed over together, keeping the service lines
                // grouped under their own 2100 claim.
                var loop2110Element = from s in curLoop2100Element.Elements("Loop")
                                      where (s.Attribute("LoopId").Value == "2110")
                                      select s;
                ServicePaymentInformation servicePaymentInformation = this.HandleServicePaymentInformation(loop2110Element);


                // 2100Loop.NM1(QC)
                // Patient Name
                var nm1QC = from nm1 in curLoop2100Element.Elements("NM1")
                            where (nm1.Element("NM101").Value == "QC")
                            select nm1;

                // Only the first QC name is used; when none exists, null is passed on to Patient.
                var patientNM1 = nm1QC.FirstOrDefault();
                Patient patient = new Patient(patientNM1);


                // 2100Loop.NM1*82
                // Rendering Provider Information

                var nm1RenderingProvider = from nm1 in curLoop2100Element.Elements("NM1")
                                           where (nm1.Element("NM101").Value == "82")
                                           select nm1;
                // Only the first rendering provider (82) is used; when none exists, null is passed
                // on to Provider.
                var nm1ProviderElement = nm1RenderingProvider.FirstOrDefault();
                Provider provider = new Provider(nm1ProviderElement);

                // 2100.DTM - Date of Service Billed
                DateTime? dos = null;
                // Qualifier 232 gives the claim statement start date; when present it takes
                // priority over any service line date.
                var dtm232Element = (from dtm in curLoop2100Element.Elements("DTM")
                                     where (dtm.Element("DTM01").Value == "232")
                                     select dtm).FirstOrDefault();

                if (null == dtm232Element)
                {
                    // Use the date of service if the claim is not available
                    Debug.WriteLine("Something is not quite right: START DATE IS NOT FOUND");

                    // We use the first of the ServicePayments collection because theoretically they can each have 
                    // a different date, but the X12 dictates that the service dates are always the same within a batch.
                    // A claim with no service lines keeps a null date.
                    dos = servicePaymentInformation.ServicePayments.FirstOrDefault()?.DateOfService;
                }
                else
                {
                    dynamic dtm232 = new DynamicXmlParser(dtm232Element);
                    dos = EraHelper.GetNullableDate(dtm232.DTM02.ToString());
                }

                // DTM Date for claim
                DateTime? dateOfService = null;
                // Qualifier 050 gives the claim received date; when it is missing the claim date
                // falls back to the start date chosen above, so both may be the same value or both
                // null.
                var dtm050Element = (from dtm1 in curLoop2100Element.Elements("DTM")
                                     where (dtm1.Element("DTM01").Value == "050")
                                     select dtm1).FirstOrDefault();
                if (null == dtm050Element)
                {
                    // Use the date of service if the claim is not available
                    Debug.WriteLine("Something is not quite right: CLAIM DATE IS NOT FOUND");
                    dateOfService = dos;
                }
                else
                {
                    dynamic dtm050 = new DynamicXmlParser(dtm050Element);
                    dateOfService = EraHelper.GetNullableDate(dtm050.DTM02.ToString());
                }


                ClaimPayment claimPayment = new ClaimPayment(curLoop2100Element);
                claimPayment.DOS = dos;
                claimPayment.ClaimDate = dateOfService;
                claimPayment.Patient = patient;
                claimPayment.RenderingProvider = provider;
                // The claim shares the same list instance built for its service lines rather than
                // a copy.
                claimPayment.ServicePayments = servicePaymentInformation.ServicePayments;
                header.ClaimPayments.Add(claimPayment);
            }
            header.NumberOfClaims = loopCountItem;

            return header;
        }

        /// <summary>
        /// Returns an empty list, never null, when the transaction has no PLB segments.
        /// </summary>
        private List<ProviderAdjustment> HandleProviderLevelAdjustment(XElement transactionElement)
        {
            List<ProviderAdjustment> providerAdjustments = new List<ProviderAdjustment>();
            // get the PLB Segments for this transaction ...
            var plbElements = transactionElement.Elements("PLB");
            foreach (var plbElement in plbElements)
            {
                var providerAdjustment = new ProviderAdjustment(plbElement);
                providerAdjustments.Add(providerAdjustment);
            }
            return providerAdjustments;
        }

        /// <summary>
        /// Placeholder lookup that ignores the payee and always returns -1.
        /// </summary>
        private int GetPracticeId(Payee payee)
        {
            int id = -1;
            return id;
        }
    }
}
