namespace PelneNo.Models.DTO;

public record HealthCheckEntryDto
{
    /// <summary>
    /// Status and Tags are non-nullable, so model validation treats them as required, unlike Error.
    /// </summary>
    public string Status { get; set; }

    public IEnumerable<string> Tags { get; set; }

    public TimeSpan Duration { get; set; }

    // Error must be a nullable string, otherwise it will report
    // "Model state is not valid: The Error field is required."
    public string? Error { get; set; }
}
