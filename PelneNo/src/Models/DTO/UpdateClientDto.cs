/*
 * Request body carrying a new LineNotifyToken value for a client.
 */
namespace PelneNo.Models.DTO;

public record UpdateClientDto
{
    public string LineNotifyToken { get; set; }
}
