using System.Collections.Generic;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    /// <summary>
    /// One ST/SE transaction of the 835: its check, payer, payee, claim headers (one per 2000 loop)
    /// and provider-level adjustments. X835Processor fills the members after construction.
    /// </summary>
    public class RemittanceTransaction
    {
        private Check _Check;
        private List<ProviderAdjustment> _ProviderAdjustments;
        private Payer _Payer;
        private Payee _Payee;
        private List<Header> _Headers;

        public Check Check { get => this._Check; set => this._Check = value; }

        public List<ProviderAdjustment> ProviderAdjustments { get => this._ProviderAdjustments; set => this._ProviderAdjustments = value; }

        public Payer Payer { get => this._Payer; set => this._Payer = value; }

        public Payee Payee { get => this._Payee; set => this._Payee = value; }

        public List<Header> Headers { get => this._Headers; set => this._Headers = value; }

        public RemittanceTransaction(XElement transactionElement)
        {
            this.Headers = new List<Header>();
        }
    }
}
