using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace x12.EraParser.Era
{
    /// <summary>
    /// One BaseAdjustment per reason, amount and quantity triple of each CAS segment found directly
    /// under the loop element, in document order; an element with no CAS children gives an empty list.
    /// </summary>
    public class BaseAdjustments : List<BaseAdjustment>
    {
        public BaseAdjustments() {
           
        }
        public BaseAdjustments(XElement loopElement) {
            Process(loopElement);
        }
        private void Process(XElement loopElement) {
            // A CAS carries up to six triples, at CAS02, CAS05, ... CAS17; each one present is read
            // as CAS02 to CAS04 below, under the segment's CAS01 group code.
            var elements = from el in loopElement.Elements("CAS")
                           from i in new[] { 2, 5, 8, 11, 14, 17 }
                           where !string.IsNullOrEmpty((string)el.Element("CAS" + i.ToString("00")))
                           select new
                           {
                               CAS01 = el.Element("CAS01"),
                               CAS02 = el.Element("CAS" + i.ToString("00")),
                               CAS03 = el.Element("CAS" + (i + 1).ToString("00")),
                               CAS04 = el.Element("CAS" + (i + 2).ToString("00"))
                           };
            foreach (var adjustment in elements)
            {
                BaseAdjustment baseAdjustment = new BaseAdjustment();
                // CAS01, CAS02 and CAS03 are read without null checks, while CAS04 is optional.
                baseAdjustment.AdjustmentGroupCode = adjustment.CAS01.Value;
                baseAdjustment.ReasonCode = adjustment.CAS02.Value;
                baseAdjustment.AdjustmentAmount = EraHelper.GetAmount(adjustment.CAS03.Value);
                // A missing CAS04 sets the quantity to 0.
                baseAdjustment.AdjustmentQuantity = adjustment.CAS04 != null ? EraHelper.GetInt(adjustment.CAS04.Value) : 0;
                Add(baseAdjustment);
            }            
        }
    }
}
