/*
 * Bundles a strategy with one position change record so both travel as one object.
 */
using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    public sealed record GetStrategyWithPositionChangeDto
    {
        [Required]
        public GetStrategyDto Strategy { get; set; }

        [Required]
        public GetPositionChangeDto PositionChange { get; set; }
    }
}
