using System;
using System.Xml.Linq;

namespace x12.EraParser.Era
{
    /*
        1000 Provider Adjustments - The PLB segments identify adjustments to the provider's account that are
        not directly related to an individual claim or service. Examples of provider level adjustments include
        the prior year interim rate settlement, capital cost pass-through payments, or other negative or
        positive provider payment transactions.
    */
    public class ProviderAdjustment
    {
        string _providerIdentifier;
        DateTime? _fiscalPeriodDate;
        string _adjustmentRreasonCode;
        string _adjustmentIdentifier;
        double _adjustmentAmount;

        // Provider Identifier. Identifies the provider for the summary
        public string ProviderIdentifier
        {
            get { return _providerIdentifier; }
            set { _providerIdentifier = value; }
        }

        // Fiscal Period Date. The month, day, and year of the last day of the provider's fiscal period. Format CCYYMMDD.
        public DateTime? FiscalPeriodDate
        {
            get { return _fiscalPeriodDate; }
            set { _fiscalPeriodDate = value; }
        }

        // Adjustment Reason Code. Indicates the reason for the provider level adjustment.
        public string AdjustmentRreasonCode
        {
            get { return _adjustmentRreasonCode; }
            set { _adjustmentRreasonCode = value; }
        }

        // Adjustment Identifier. Reference information that is negotiated between the health plan and provider
        // to further identify the nature of the original provider level adjustment reason.
        public string AdjustmentIdentifier
        {
            get { return _adjustmentIdentifier; }
            set { _adjustmentIdentifier = value; }
        }

        // Adjustment Amount. The monetary adjustment for the service.
        public double AdjustmentAmount
        {
            get { return _adjustmentAmount; }
            set { _adjustmentAmount = value; }
        }

        /*
        Segment PLB
        Pos 010
        Rep 1/n
        Req O
        Provider Adjustment

        This segment identifies adjustments to the provider's account that are not related to claims or service
        lines. Examples of provider level adjustment include the prior year interim rate settlement including
        capital cost pass-through payments, and Payer provided negative provider payment transactions such
        as the prior year outlier payment settlement.


        Pos.   Id.  Element Name                                Req. Type   Min/Max   Usage
               PLB  Provider Adjustment                          M    1      /1        Must use
        010         Provider Identifier                           M    AN     1/50      Must use
        020         Fiscal Period Date                            M    DT     8/8       Must use
        030        Adjustment Reason Code                         M    ID     2/2       Must use
        040        Adjustment Identifier                          M    AN     1/50      Must use
        050        Adjustment Amount                              M    R      1/48      Must use
        */
        public ProviderAdjustment(XElement plbElement)
        {
            // Member names such as PLB02 or PLB0301 are bound at runtime through dynamic, so a
            // misspelled element name still compiles.
            dynamic plbSegment = new DynamicXmlParser(plbElement);

            // The dynamic result of ToString is converted to string when assigned, at runtime.
            ProviderIdentifier = plbSegment.PLB01.ToString();
            FiscalPeriodDate = EraHelper.GetNullableDate(plbSegment.PLB02.ToString());
            // The reason code and the identifier are read as the first and second components of
            // the composite PLB03, not as separate elements. The table above lists them at
            // separate positions, so match these paths to the data, not to the table.
            AdjustmentRreasonCode = plbSegment.PLB03.PLB0301.ToString();
            AdjustmentIdentifier = plbSegment.PLB03.PLB0302.ToString();
            // The amount comes from PLB04, one position earlier than the table above lists it.
            // Because the call is dynamic, the cast to double is checked only at runtime.
            AdjustmentAmount = (double)EraHelper.GetAmount(plbSegment.PLB04.ToString());
        }
    }
}
