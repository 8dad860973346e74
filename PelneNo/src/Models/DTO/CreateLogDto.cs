using System.ComponentModel.DataAnnotations;

namespace PelneNo.Models.DTO
{
    /// <summary>
    /// Record to facilitate data transfer object for creating log entry
    /// </summary>
    public record CreateLogDto
    {
        /// <summary>
        /// Validation rejects a null message with the given error text.
        /// </summary>
        [Required(ErrorMessage = "Message is mandatory")]
        public required string Message { get; set; }
    }
}
