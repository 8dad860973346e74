/*
 * Acknowledgement for a placed order: exactly 39 bytes, split by position into date, time,
 * platform, source, net id and a five-byte status; any other length throws ArgumentException.
 */
using static PelneNo.Helpers.SocketMessageHelper;

namespace PelneNo.Models.Socket.Response;

public class PlaceOrderSocketResponseBody : BaseSocketResponseBody
{
    public string OrderDate { get; private set; }
    public string OrderTime { get; private set; }
    public string OrderPlatform { get; private set; }
    public string OrderSource { get; private set; }
    public string NetId { get; private set; }
    public string OrderStatus { get; private set; }

    protected override void Deserialize(byte[] bytes)
    {
        if (bytes.Length != 39)
        {
            throw new ArgumentException("PlaceOrder response body should be 39 bytes");
        }

        // Widths 8, 6, 3, 1 and 16 match the request's OrderDate, OrderTime, OrderPlatform,
        // OrderSource and NetId fields.
        OrderDate = ConvertBytesToUtf8String(bytes[..8]);
        OrderTime = ConvertBytesToUtf8String(bytes[8..14]);
        OrderPlatform = ConvertBytesToUtf8String(bytes[14..17]);
        OrderSource = ConvertBytesToUtf8String(bytes[17..18]);
        NetId = ConvertBytesToUtf8String(bytes[18..34]);
        OrderStatus = ConvertBytesToUtf8String(bytes[34..]);
    }
}
