using System;
using System.Globalization;

namespace x12.EraParser.Era
{
    /// <summary>
    /// Reads X12 dates (CCYYMMDD) and numbers with the invariant culture.
    /// </summary>
    public static class EraHelper
    {
        public static bool GetDate(string text, out DateTime date)
        {
            return DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        /// <summary>
        /// Null where the text is not a CCYYMMDD date.
        /// </summary>
        public static DateTime? GetNullableDate(string text)
        {
            DateTime date;
            return GetDate(text, out date) ? date : (DateTime?)null;
        }

        /// <summary>
        /// 0 where the text is not a number.
        /// </summary>
        public static decimal GetAmount(string text)
        {
            decimal amount;
            return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount) ? amount : 0;
        }

        /// <summary>
        /// 0 where the text is not a whole number.
        /// </summary>
        public static int GetInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
