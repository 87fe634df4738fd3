/*
 * Holds a list of remittance transactions, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace x12.EraParser.Era
{
    public class RemittanceFileContent
    {
        #region Properties
        public List<RemittanceTransaction> Transactions { get; set; }
        #endregion

        #region Constructors
        public RemittanceFileContent()
        {
            // Initialised here so Transactions is not null unless a caller later assigns null.
            this.Transactions = new List<RemittanceTransaction>();
        }
        #endregion
    }
}
