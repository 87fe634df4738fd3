/*
 * Builds one ServicePayment per XML element passed to the constructor and keeps them, in input
 * order, in ServicePayments. The constructor stores the elements and runs Process at once, so the
 * list is already filled when the object exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    public class ServicePaymentInformation
    {
        #region Properties
        public List<ServicePayment> ServicePayments { get { return _servicePayments; } set { _servicePayments = value; } }
        #endregion

        #region Private Members
        private List<ServicePayment> _servicePayments = new List<ServicePayment>();
        private IEnumerable<XElement> _loop2110Elements = null;
        #endregion

        #region Constructors
        public ServicePaymentInformation(IEnumerable<XElement> loop2110Elements)
        {
            _loop2110Elements = loop2110Elements;

            // Process reads _loop2110Elements, so it must run after that field is set; a null
            // sequence throws here.
            Process();
        }
        #endregion

        #region Private Methods
        private void Process()
        {
            foreach (XElement loop2110Element in _loop2110Elements)
            {
                ServicePayment servicePayment = new ServicePayment(loop2110Element);
                ServicePayments.Add(servicePayment);
            }
        }
        #endregion
    }
}
