/*
 * Defines the input for creating a trading condition and the custom check on its order multiplier.
 * Data-annotation validation applies the required and format rules to each property. The
 * multiplier attribute compares the value with minimum and maximum values read from
 * ConfigurationHelper before it rejects zero.
 */
using System.ComponentModel.DataAnnotations;
using PelneNo.Configurations;

namespace PelneNo.Models.DTO
{
    /// <summary>
    /// Record to facilitate data transfer object for creating trading condition
    /// </summary>
    public sealed record CreateTradingConditionDto
    {
        [Required(ErrorMessage = "需要帶入進場策略代號")]
        public required int StrategyId { get; set; }

        /// <summary>
        /// 期貨帳號
        /// </summary>
        [Required(ErrorMessage = "需要帶入期貨帳號")]
        [RegularExpression(
            @"^\d{1,3}-\d{1,7}$",
            ErrorMessage = "期貨帳號格式不正確，正確格式範例( 123-1234567 )"
        )]
        public required string BrokerageAccount { get; set; }

        /// <summary>
        /// 身分證字號
        /// </summary>
        public string? IDNumber { get; set; }

        [Required(ErrorMessage = "伺服器IP")]
        public required string IpAddress { get; set; }

        /// <summary>
        /// 商品屬性
        /// </summary>
        [Required(ErrorMessage = "商品屬性")]
        public required string SymbolRoot { get; set; }

        /// <summary>
        /// 期貨年月規則碼。
        /// 可以使用月份代碼: A-L代表1-12月，W1、W2、W3、W4、W5代表週選1-5週; SP代表指數標準標的，SPM代表指數迷你標的
        /// </summary>
        [Required(ErrorMessage = "期貨年月規則碼")]
        public required string ContractMonth { get; set; }

        /// <summary>
        /// 下單倍數
        /// </summary>
        [Required(ErrorMessage = "下單倍數")]
        [RangeAndExcludeZero]
        public required int OrderMultiplier { get; set; }

        /// <summary>
        /// 身份驗證加密簽名碼
        /// </summary>
        [Required(ErrorMessage = "身份驗證加密簽名碼")]
        public required string Signature { get; set; }

        /// <summary>
        /// 憑證sequence
        /// </summary>
        [Required(ErrorMessage = "憑證sequence")]
        public required string CertSeq { get; set; }

        /// <summary>
        /// 裝置類別
        /// </summary>
        public string? DeviceType { get; set; }
    }

    /// <summary>
    /// Applied to OrderMultiplier; it inspects only int values, so null or any other type passes
    /// untouched.
    /// </summary>
    public class RangeAndExcludeZeroAttribute : ValidationAttribute
    {
        /// <summary>
        /// Returns the first rule that fails, with the range checked before zero, and otherwise
        /// success.
        /// </summary>
        protected override ValidationResult? IsValid(
            object? value,
            ValidationContext validationContext
        )
        {
            if (value is int intValue)
            {
                // Both bounds are inclusive: with a minimum of 1 and a maximum of 10, a value of
                // 10 passes and 11 fails.
                if (
                    intValue < ConfigurationHelper.MinOrderMultiplier
                    || intValue > ConfigurationHelper.MaxOrderMultiplier
                )
                {
                    // A message set on the attribute replaces this default text, which names the
                    // configured bounds.
                    return new ValidationResult(
                        ErrorMessage
                            ?? $"下單倍數需介於 {ConfigurationHelper.MinOrderMultiplier} 和 {ConfigurationHelper.MaxOrderMultiplier}之間"
                    );
                }
                // Only values inside the range get here, so zero is caught here only when the
                // configured range spans it, for example a minimum of -5 and a maximum of 5.
                if (intValue == 0)
                {
                    return new ValidationResult(ErrorMessage ?? $"下單倍數不可為0");
                }
            }

            // Also reached for any value that is not an int.
            return ValidationResult.Success;
        }
    }
}
