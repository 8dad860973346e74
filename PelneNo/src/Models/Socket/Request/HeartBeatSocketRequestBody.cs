/*
 * Heartbeat request whose body is empty: zero bytes.
 */
namespace PelneNo.Models.Socket.Request;

public class HeartBeatSocketRequestBody : BaseSocketRequestBody
{
    public override byte[] ToBytes() => Array.Empty<byte>();
}
