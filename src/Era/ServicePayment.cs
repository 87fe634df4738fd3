/*
 * Builds one service line from a 2110 loop element: the procedure code and the charge and paid
 * amounts come from SVC, the date of service from the first DTM with qualifier 472, and the
 * adjustments from the loop's CAS segments. ClaimPayment holds these lines in its ServicePayments
 * list, and the tests expect the first line's date to stand in for claim dates a claim lacks.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    /// <summary>
    /// One service line, read from the SVC, DTM*472 and CAS segments of a 2110 loop.
    /// </summary>
    public class ServicePayment
    {
        private string _ProcedureCode;
        private decimal _ChargeAmount;
        private decimal _PaymentAmount;
        private DateTime? _DateOfService;
        private BaseAdjustments _Adjustments;

        public string ProcedureCode { get => this._ProcedureCode; set => this._ProcedureCode = value; }

        public decimal ChargeAmount { get => this._ChargeAmount; set => this._ChargeAmount = value; }

        public decimal PaymentAmount { get => this._PaymentAmount; set => this._PaymentAmount = value; }

        /// <summary>
        /// Null when the loop has no DTM*472.
        /// </summary>
        public DateTime? DateOfService { get => this._DateOfService; set => this._DateOfService = value; }

        public BaseAdjustments Adjustments { get => this._Adjustments; set => this._Adjustments = value; }

        public ServicePayment(XElement loop2110Element)
        {
            // SVC01 is a composite: qualifier (HC) and procedure code.
            dynamic svc = new DynamicXmlParser(loop2110Element.Element("SVC"));
            // SVC0102 is the second component of the composite, so for HC:99213 the stored code is
            // 99213.
            this.ProcedureCode = svc.SVC01.SVC0102.ToString();
            this.ChargeAmount = EraHelper.GetAmount(svc.SVC02.ToString());
            this.PaymentAmount = EraHelper.GetAmount(svc.SVC03.ToString());

            // Only the first DTM with qualifier 472 counts and other qualifiers are skipped; every
            // DTM must carry a DTM01 child, since Value on a missing element throws.
            var dtm472Element = (from dtm in loop2110Element.Elements("DTM")
                                 where (dtm.Element("DTM01").Value == "472")
                                 select dtm).FirstOrDefault();
            if (null != dtm472Element)
            {
                dynamic dtm472 = new DynamicXmlParser(dtm472Element);
                this.DateOfService = EraHelper.GetNullableDate(dtm472.DTM02.ToString());
            }

            // Built from this loop alone, so each service line keeps its adjustments apart from
            // the claim's.
            this.Adjustments = new BaseAdjustments(loop2110Element);
        }
    }
}
