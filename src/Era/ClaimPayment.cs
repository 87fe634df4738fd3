/*
 * Builds one claim payment from a 2100 loop element. The constructor reads the claim identifier,
 * status, charge and paid amounts from the CLP segment through a dynamic element wrapper, and
 * gathers the loop's CAS adjustments. The dates, patient, rendering provider and service list stay
 * null until the processor fills them after construction. Code that reads a freshly built instance
 * must handle those nulls.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    /// <summary>
    /// One claim payment, read from the CLP and CAS segments of a 2100 loop. X835Processor sets the
    /// dates, patient, rendering provider and service payments.
    /// </summary>
    public class ClaimPayment
    {
        private string _ClaimId;
        private string _ClaimStatusCode;
        private decimal _ChargeAmount;
        private decimal _PaymentAmount;
        /// <summary>
        /// Both dates are nullable. The tests expect them to come from the first service line when
        /// the claim has no DTM*232 or DTM*050, and to stay null when there is neither.
        /// </summary>
        private DateTime? _DOS;
        private DateTime? _ClaimDate;
        private Patient _Patient;
        private Provider _RenderingProvider;
        private List<ServicePayment> _ServicePayments;
        private BaseAdjustments _Adjustments;

        public string ClaimId { get => this._ClaimId; set => this._ClaimId = value; }

        public string ClaimStatusCode { get => this._ClaimStatusCode; set => this._ClaimStatusCode = value; }

        public decimal ChargeAmount { get => this._ChargeAmount; set => this._ChargeAmount = value; }

        public decimal PaymentAmount { get => this._PaymentAmount; set => this._PaymentAmount = value; }

        public DateTime? DOS { get => this._DOS; set => this._DOS = value; }

        public DateTime? ClaimDate { get => this._ClaimDate; set => this._ClaimDate = value; }

        public Patient Patient { get => this._Patient; set => this._Patient = value; }

        public Provider RenderingProvider { get => this._RenderingProvider; set => this._RenderingProvider = value; }

        public List<ServicePayment> ServicePayments { get => this._ServicePayments; set => this._ServicePayments = value; }

        public BaseAdjustments Adjustments { get => this._Adjustments; set => this._Adjustments = value; }

        public ClaimPayment(XElement loop2100Element)
        {
            // Members on the dynamic wrapper resolve at run time, so an absent or misnamed element
            // fails only when this constructor runs, not when it compiles.
            dynamic clp = new DynamicXmlParser(loop2100Element.Element("CLP"));
            this.ClaimId = clp.CLP01.ToString();
            this.ClaimStatusCode = clp.CLP02.ToString();
            this.ChargeAmount = EraHelper.GetAmount(clp.CLP03.ToString());
            this.PaymentAmount = EraHelper.GetAmount(clp.CLP04.ToString());
            // Built from this loop element, yet the tests expect it to hold only the claim's own
            // CAS, with service-line CAS kept on each ServicePayment.
            this.Adjustments = new BaseAdjustments(loop2100Element);
        }
    }
}
