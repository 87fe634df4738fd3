/*
 * Holds one claim adjustment (group code, reason, amount and quantity) and turns its group code
 * into readable text.
 */
namespace x12.EraParser.Era
{
    public class BaseAdjustment
    {
        /// <summary>
        /// Lists the five group codes that GetAdjustGroupCodeDescription recognises, plus NotSet.
        /// </summary>
        public enum ClaimAdjustmentGroupCode 
        {
            /// <summary>
            /// Contractual Obligations
            /// </summary>
            CO,
            /// <summary>
            /// Correction and Reversals
            /// </summary>
            CR,
            /// <summary>
            /// Other adjustments
            /// </summary>
            OA,
            /// <summary>
            /// Payor Initiated Reductions
            /// </summary>
            PI,
            /// <summary>
            /// Patient Responsibility
            /// </summary>
            PR,
            NotSet
        }

        /// <summary>
        /// Kept as raw CAS01 text rather than as the enum, so any string can appear here.
        /// </summary>
        public string AdjustmentGroupCode { get; set; }
        public string ReasonCode { get; set; }
        public decimal AdjustmentAmount { get; set; }
        /// <summary>
        /// Zero when the CAS triple carries no quantity element.
        /// </summary>
        public int AdjustmentQuantity { get; set; }

        /// <summary>
        /// Matching is exact and case-sensitive: "PR" gives "Patient Responsibility", while "pr",
        /// null or an unknown code hits no case and returns an empty string.
        /// </summary>
        public string GetAdjustGroupCodeDescription()
        {
            string desc = string.Empty;
            switch (AdjustmentGroupCode)
            {
                case "CO":
                    desc = "Contractual Obligations";
                    break;
                case "CR":
                    desc = "Correction and Reversals";
                    break;
                case "OA":
                    desc = "Other adjustments";
                    break;
                case "PI":
                    desc = "Payor Initiated Reductions";
                    break;
                case "PR":
                    desc = "Patient Responsibility";
                    break;
            }
            return desc;
        }
    }
}
