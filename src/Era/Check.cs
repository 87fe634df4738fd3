/*
 * Holds the payment details of one remittance transaction as plain read-write properties, each
 * backed by a private field. The constructor fills them in one pass. It wraps the transaction
 * element in a DynamicXmlParser and reads the BPR sub-elements by name, converting the date
 * through EraHelper.GetDate and the amount through float.Parse. It then reads the TRN reference.
 * Every property except Id is filled from the element, and Id is left for the caller to assign.
 */
namespace x12.EraParser.Era
{
    using System;
    using System.Globalization;
    using System.Xml.Linq;

    /// <summary>
    /// Payment details of one remittance transaction, read from its BPR and TRN segments.
    /// </summary>
    public class Check
    {
        /// <summary>
        /// The constructor never sets this, so it stays 0 until a caller assigns Id.
        /// </summary>
        private int id;
        private string transactionHandlingCode;
        /// <summary>
        /// Filled from BPR02 by float.Parse, so a value such as "1234.50" becomes 1234.5.
        /// </summary>
        private float totalPaymentAmount;
        private string creditDebitFlag;
        private string paymentMethodCode;
        private string paymentFormatCode;
        private string senderDfiIdQualifier;
        private string senderDfiIdNumber;
        private string senderBankAcctNumber;
        private string receiverDfiIdQualifier;
        private string receiverDfiIdNumber;
        private string receiverBankAcctNumber;
        /// <summary>
        /// Filled from BPR16 through the out parameter of EraHelper.GetDate, not parsed in this
        /// class.
        /// </summary>
        private DateTime effectiveDate;
        private string trnReferenceId;

        public int Id
        {
            get => this.id;
            set => this.id = value;
        }

        public string TransactionHandlingCode
        {
            get => this.transactionHandlingCode;
            set => this.transactionHandlingCode = value;
        }

        public float TotalPaymentAmount
        {
            get => this.totalPaymentAmount;
            set => this.totalPaymentAmount = value;
        }

        public string CreditDebitFlag
        {
            get => this.creditDebitFlag;
            set => this.creditDebitFlag = value;
        }

        public string PaymentMethodCode
        {
            get => this.paymentMethodCode;
            set => this.paymentMethodCode = value;
        }

        public string PaymentFormatCode
        {
            get => this.paymentFormatCode;
            set => this.paymentFormatCode = value;
        }

        public string SenderDfiIdQualifier
        {
            get => this.senderDfiIdQualifier;
            set => this.senderDfiIdQualifier = value;
        }

        public string SenderDfiIdNumber
        {
            get => this.senderDfiIdNumber;
            set => this.senderDfiIdNumber = value;
        }

        public string SenderBankAcctNumber
        {
            get => this.senderBankAcctNumber;
            set => this.senderBankAcctNumber = value;
        }

        public string ReceiverDfiIdQualifier
        {
            get => this.receiverDfiIdQualifier;
            set => this.receiverDfiIdQualifier = value;
        }

        public string ReceiverDfiIdNumber
        {
            get => this.receiverDfiIdNumber;
            set => this.receiverDfiIdNumber = value;
        }

        public string ReceiverBankAcctNumber
        {
            get => this.receiverBankAcctNumber;
            set => this.receiverBankAcctNumber = value;
        }

        public DateTime EffectiveDate
        {
            get => this.effectiveDate;
            set => this.effectiveDate = value;
        }

        public string TrnReferenceId
        {
            get => this.trnReferenceId;
            set => this.trnReferenceId = value;
        }

        /// <summary>
        /// Any exception is logged and thrown again, so a missing BPR or TRN element, or an amount
        /// that is not a number, gives no half-filled check.
        /// </summary>
        public Check(XElement transactionElement)
        {
            try
            {
                // Because root is dynamic, names such as BPR and BPR16 are resolved only at run
                // time. Any failure of that lookup therefore shows up as an exception inside this
                // try block, not as a compile error.
                dynamic root = new DynamicXmlParser(transactionElement);

                DateTime date;
                // The date is read before the other fields.
                EraHelper.GetDate(root.BPR.BPR16.ToString(), out date);
                EffectiveDate = date;

                // Only BPR01 to BPR07, BPR09, BPR12, BPR13, BPR15 and BPR16 are stored, and the
                // other BPR elements are not read.
                TransactionHandlingCode = root.BPR.BPR01.ToString();
                // Parsed with the invariant culture, so "1234.50" reads the same under any culture.
                TotalPaymentAmount = float.Parse(root.BPR.BPR02.ToString(), CultureInfo.InvariantCulture);
                CreditDebitFlag = root.BPR.BPR03.ToString();
                PaymentMethodCode = root.BPR.BPR04.ToString();
                PaymentFormatCode = root.BPR.BPR05.ToString();
                SenderDfiIdQualifier = root.BPR.BPR06.ToString();
                SenderDfiIdNumber = root.BPR.BPR07.ToString();
                SenderBankAcctNumber = root.BPR.BPR09.ToString();
                ReceiverDfiIdQualifier = root.BPR.BPR12.ToString();
                ReceiverDfiIdNumber = root.BPR.BPR13.ToString();
                ReceiverBankAcctNumber = root.BPR.BPR15.ToString();

                // Only TRN02 is taken from the TRN segment. It is read last, so it is reached only
                // when every BPR read above has succeeded.
                TrnReferenceId = root.TRN.TRN02.ToString();
            }
            catch (Exception ex)
            {
                LogManager.Log(ex);
                // A bare throw rethrows the same exception with its original stack trace, so after
                // logging the caller still sees where the read failed.
                throw;
            }
        }
    }
}
