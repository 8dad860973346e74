using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    /// <summary>
    /// A strategy's position change in one contract, from the previous to the current position,
    /// with the fill price and notice time.
    /// </summary>
    public sealed record GetPositionChangeDto
    {
        /// <summary>
        /// 商品代號
        /// </summary>
        [Required]
        public string Symbol { get; set; }

        /// <summary>
        /// 舊部位
        /// </summary>
        [Required]
        public int PreviousPosition { get; set; }

        /// <summary>
        /// 新部位
        /// </summary>
        [Required]
        public int CurrentPosition { get; set; }

        /// <summary>
        /// 進出場價格
        /// </summary>
        [Required]
        public decimal Price { get; set; }

        /// <summary>
        /// 通知時間
        /// </summary>
        [Required]
        public DateTime Datetime { get; set; }
    }
}
