using System.Collections.Generic;

namespace PelneNo.Helpers
{
    public static class SymbolHelper
    {
        private static readonly Dictionary<string, string> MonthCodeMap = new()
        {
            { "01", "A" }, { "02", "B" }, { "03", "C" }, { "04", "D" }, { "05", "E" }, { "06", "F" },
            { "07", "G" }, { "08", "H" }, { "09", "I" }, { "10", "J" }, { "11", "K" }, { "12", "L" }
        };

        /// <summary>
        /// Converts symbol_root and contract_month to Taiwan format.
        /// </summary>
        /// <param name="symbolRoot">The symbol root, e.g., TXF.</param>
        /// <param name="contractMonth">The contract month in YYYYMM format, e.g., 202304.</param>
        /// <returns>The Taiwan format symbol, e.g., TXFD3.</returns>
        public static string ConvertToTaiwanFormat(string symbolRoot, string contractMonth)
        {
            if (!IsValidContractMonth(contractMonth))
            {
                throw new ArgumentException("Invalid contract month format. Expected format: YYYYMM.");
            }

            // The month letter is followed by the last digit of the year, e.g. TXF and 202304 give
            // TXFD3.
            return symbolRoot + GetMonthCode(contractMonth) + contractMonth[3];
        }

        /// <summary>
        /// Convert symbol root between strategy center and exchange
        /// </summary>
        /// <param name="symbolRoot"></param>
        /// <returns></returns>
        public static string ConvertToExchangeSymbolRoot(string symbolRoot)
        {
            // Unknown roots pass through unchanged; this map is the inverse of
            // ConvertToStrategyCenterSymbolRoot.
            return symbolRoot switch
            {
                "TX" => "TXF",
                "MTX" => "MXF",
                "TE" => "EXF",
                "TF" => "FXF",
                _ => symbolRoot,
            };
        }

        /// <summary>
        /// Convert symbol root between strategy center and exchange
        /// </summary>
        /// <param name="symbolRoot"></param>
        /// <returns></returns>
        public static string ConvertToStrategyCenterSymbolRoot(string symbolRoot)
        {
            // Unknown roots pass through unchanged; this map is the inverse of
            // ConvertToExchangeSymbolRoot.
            return symbolRoot switch
            {
                "TXF" => "TX",
                "MXF" => "MTX",
                "EXF" => "TE",
                "FXF" => "TF",
                _ => symbolRoot,
            };
        }

        /// <summary>
        /// Gets the month code for a given YYYYMM string.
        /// </summary>
        private static string GetMonthCode(string contractMonth)
        {
            // IsValidContractMonth has already ensured six digits, so this slice always exists.
            var monthPart = contractMonth[^2..]; // Extract last 2 characters for MM
            // A month outside 01 to 12, such as "13" or "00", passes the digit check but fails
            // here.
            if (!MonthCodeMap.TryGetValue(monthPart, out var monthCode))
            {
                throw new ArgumentException($"Invalid month code: {monthPart}");
            }
            return monthCode;
        }

        /// <summary>
        /// Validates the contract month format (YYYYMM).
        /// </summary>
        private static bool IsValidContractMonth(string contractMonth)
        {
            return contractMonth.Length == 6 && contractMonth.All(char.IsDigit);
        }
    }
}
