/*
 * Heartbeat reply that must be exactly 15 bytes, all decoded as text into Data; any other length
 * throws ArgumentException.
 */
using static PelneNo.Helpers.SocketMessageHelper;

namespace PelneNo.Models.Socket.Response;

public class HeartBeatSocketResponseBody : BaseSocketResponseBody
{
    public string Data { get; private set; }

    protected override void Deserialize(byte[] bytes)
    {
        if (bytes.Length != 15)
        {
            throw new ArgumentException("HeartBeat response body should be 15 bytes");
        }

        Data = ConvertBytesToUtf8String(bytes[..15]);
    }
}
