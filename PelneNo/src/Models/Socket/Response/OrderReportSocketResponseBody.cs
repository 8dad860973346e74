/*
 * Parses an order report reply from fixed byte offsets into string fields, then maps it into an
 * OrderLog for a given strategy and trading condition. Deserialize takes every field by position,
 * and some byte ranges are read into no property. ToOrderLog combines the parsed fields, turns
 * single-letter codes into display text, and picks a success or failure status from ErrorCode.
 */
using PelneNo.Helpers;
using PelneNo.Models.PO;
using static PelneNo.Helpers.SocketMessageHelper;

namespace PelneNo.Models.Socket.Response;

public class OrderReportSocketResponseBody : BaseSocketResponseBody
{
    public string ResponseCode { get; private set; }
    public string BranchCode { get; set; }
    public string AccountNumber { get; set; }
    public string Exchange { get; set; }
    public string OrderPlatform { get; set; }
    public string OrderSource { get; set; }
    public string As400OrderNo { get; set; }
    public string ExchangeOrderNo { get; set; }
    public string UpStreamGateWay { get; set; }
    public string UpStreamAccount { get; set; }
    public string OriginalNetId { get; set; }
    public string SalesPersonId { get; set; }
    public string ValidTradingDate { get; set; }
    public string ReportTime { get; set; }
    public string BuySell { get; set; }
    public string SymbolRoot { get; set; }
    public string ContractMonth { get; set; }
    public string PositionType { get; set; }
    public string OrderType { get; set; }
    public string TimeInForce { get; set; }
    public string NetId { get; set; }
    public string OrderPrice { get; set; }
    public string OrderQty { get; set; }
    public string ErrorCode { get; set; }
    public string ErrorMessage { get; set; }

    protected override void Deserialize(byte[] bytes)
    {
        // At least 238 bytes are required: the fixed fields end at offset 237, and ErrorMessage,
        // the open-ended tail from 237, then has at least one byte.
        if (bytes.Length <= 237)
        {
            throw new ArgumentException("PlaceOrder response body should be longer than 237 bytes");
        }

        // Ranges are start-inclusive and end-exclusive, e.g. bytes[1..8] is seven bytes at offsets
        // 1 to 7.
        ResponseCode = ConvertBytesToUtf8String(bytes[..1]);
        BranchCode = ConvertBytesToUtf8String(bytes[1..8]);
        AccountNumber = ConvertBytesToUtf8String(bytes[8..18]);
        Exchange = ConvertBytesToUtf8String(bytes[18..26]);
        OrderPlatform = ConvertBytesToUtf8String(bytes[26..29]);
        OrderSource = ConvertBytesToUtf8String(bytes[29..30]);
        As400OrderNo = ConvertBytesToUtf8String(bytes[30..40]);
        ExchangeOrderNo = ConvertBytesToUtf8String(bytes[40..60]);
        UpStreamGateWay = ConvertBytesToUtf8String(bytes[60..66]);
        // Bytes 66 to 69 are not read; UpStreamAccount starts at 70.
        UpStreamAccount = ConvertBytesToUtf8String(bytes[70..90]);
        OriginalNetId = ConvertBytesToUtf8String(bytes[90..106]);
        SalesPersonId = ConvertBytesToUtf8String(bytes[106..112]);
        ValidTradingDate = ConvertBytesToUtf8String(bytes[112..120]);
        ReportTime = ConvertBytesToUtf8String(bytes[120..126]);
        BuySell = ConvertBytesToUtf8String(bytes[126..127]);
        SymbolRoot = ConvertBytesToUtf8String(bytes[127..147]);
        ContractMonth = ConvertBytesToUtf8String(bytes[147..153]);
        // Bytes 153 to 166 and byte 168 are not kept; position type and order type are single
        // bytes at 167 and 169.
        PositionType = ConvertBytesToUtf8String(bytes[167..168]);
        OrderType = ConvertBytesToUtf8String(bytes[169..170]);
        TimeInForce = ConvertBytesToUtf8String(bytes[170..171]);
        NetId = ConvertBytesToUtf8String(bytes[178..194]);
        // Price and quantity go through the numeric helper with 6 and 0 as its second argument;
        // the bytes between and after them up to 232 are not read.
        OrderPrice = ConvertBytesToNumberString(bytes[194..207], 6);
        OrderQty = ConvertBytesToNumberString(bytes[220..224], 0);
        ErrorCode = ConvertBytesToUtf8String(bytes[232..237]);
        ErrorMessage = ConvertBytesToUtf8String(bytes[237..]);
    }

    public OrderLog ToOrderLog(int strategyId, long conditionId)
    {
        // ErrorCode "0" or blank text counts as success; anything else yields failure text
        // followed by ErrorMessage, and the same text fills both OrderStatus and Status.
        var status = (ErrorCode == "0" || string.IsNullOrWhiteSpace(ErrorCode)) ? "委託成功" : ("委託失敗: " + ErrorMessage);

        // BrokerageAccount keeps the last three characters of BranchCode and Symbol the last four
        // of ContractMonth, e.g. "ABCDEF" gives "CDEF"; shorter values throw
        // ArgumentOutOfRangeException. A blank OrderQty becomes 0, while non-numeric text makes
        // int.Parse throw.
        var orderLog = new OrderLog
        {
            TradingConditionId = conditionId,
            StrategyId = strategyId,
            OrderSource = OrderSource,
            OrderNumber = As400OrderNo,
            OrderSerialNumber = NetId,
            BrokerageAccount = $"{BranchCode[^3..]}-{AccountNumber}",
            Symbol = $"{SymbolRoot}-{ContractMonth[^4..]}",
            BuySell = BuySell,
            OrderPrice = OrderPrice,
            OrderQty = string.IsNullOrWhiteSpace(OrderQty) ? 0 : int.Parse(OrderQty),
            TimeInForce = ConvertTimeInForce(TimeInForce),
            PositionType = ConvertPositionType(PositionType),
            OrderType = ConvertOrderType(OrderType),
            OrderDatetime = CombineDatetimeString(ReportTime),
            RecordDatetime = DateTimeWrapper.Now,
            ContractMonth = ContractMonth,
            OrderStatus = status,
            Status = status,
            ErrorCode = ErrorCode,
            ErrorMessage = ErrorMessage
        };

        return orderLog;
    }

    /// <summary>
    /// Unrecognized time-in-force codes pass through unchanged, unlike the two mappings below,
    /// which fall back to a fixed label.
    /// </summary>
    private static string ConvertTimeInForce(string timeInForce) => timeInForce switch
    {
        "I" => "IOC",
        "F" => "FOK",
        "R" => "ROD",
        _ => timeInForce
    };

    /// <summary>
    /// Any code other than O or C, including a blank, maps to the automatic label.
    /// </summary>
    private static string ConvertPositionType(string positionType) => positionType switch
    {
        "O" => "新倉",
        "C" => "平倉",
        _ => "自動"
    };

    /// <summary>
    /// Codes outside 1 to 4 map to the unknown label.
    /// </summary>
    private static string ConvertOrderType(string orderType) => orderType switch
    {
        "1" => "市價",
        "2" => "限價",
        "3" => "停損市價",
        "4" => "停損限價",
        _ => "未知"
    };
}
