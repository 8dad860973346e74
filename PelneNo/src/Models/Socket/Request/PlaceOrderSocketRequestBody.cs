/*
 * Builds the fixed-width text record for a new futures order and encodes it for the socket. The
 * order method, class, time in force and other codes are static constants, so every record carries
 * the same values for them, with blank or zero-filled optional fields. Only branch, account,
 * exchange, side, symbol, contract month, quantity and client info vary per instance. ToString
 * concatenates all fields in wire order and ToBytes encodes that string; Exchange, SymbolRoot and
 * ClientInfo pass through PaddingString, while the other settable values go in as given.
 */
using System.Text;
using PelneNo.Models.Socket.Common;

namespace PelneNo.Models.Socket.Request;

public class PlaceOrderSocketRequestBody : BaseSocketRequestBody
{
    /// <summary>
    /// 0：新單 2：修改 3：取消
    /// </summary>
    private static readonly string OrderMethod = "0";

    /// <summary>
    /// 新單：「O」 平倉「C」
    /// </summary>
    private static readonly string TransType = "O";

    /// <summary>
    /// 此欄位若自動化交易帶空白，則系統將帶入個人報單連線之上游通道代號，若自動化交易帶交易通道代號，則系統予以帶入使用。K01：二線、K02：元大、K03：宇邦、K04：富易、K05：昱通、K06：板信、K07：日盛、K08：IRESS
    /// </summary>
    private static readonly PaddingString UpStreamGateWay = new("", 6, ' ');

    /// <summary>
    /// Four blanks fill a reserved slot between gateway and upstream account; removing it would
    /// shift every later field.
    /// </summary>
    private static readonly PaddingString KeepColumn = new("", 4, ' ');

    /// <summary>
    /// 此欄位若自動化交易帶空白，則系統將帶入個人報單連線之上游通道代號，若自動化交易帶交易通道代號，則系統予以帶入使用。
    /// </summary>
    private static readonly PaddingString UpStreamAccount = new("", 20, ' ');

    /// <summary>
    /// 下單平台
    /// 預設空白：TG, KGIONE,K01, WEBTRADE有設定值會依據設定值
    /// 元大寶富：KBF，元大股份：KBF，
    /// 群益金鼎：KCC，富易：KFE，
    /// 群益期貨：KFT，宇邦：KFU，
    /// 鉅亨：EVTAVIK，一般資訊：KIS，
    /// 松谷：KLY，合利：KMC，
    /// 寶來證期：KPD，尚達：KPD，
    /// 中信期貨：KSA，大昌/惠隆：KSC，
    /// 第一金：KSC，百一：KSC，
    /// 華期(東海)：KSC，寶來證期：KSC，
    /// 金英國際：KSC，景文：KSC，
    /// 華南期貨：KSC，富隆：KSC，
    /// 華南永昌：KSC，亞洲證券：KSC，
    /// 亞洲期貨：KSC，直達投資：KSC，
    /// 金邦投顧：KSC，泰昌期貨：KSC，
    /// 統一期貨：KSC，南方期貨：KSC，
    /// 台新期貨：KSC，新鳳凰：KSC，
    /// 德信期貨：KSC，國票：KSC，
    /// 期信：KSC，金鑫或富泰隆：KSC，
    /// 京華：KSC，敦陽：KSC，
    /// 環華：KSC，富隆：KSC，
    /// 富達：KSC，大華：KSC，
    /// 財富專家投顧：KSC，大易投顧：KSC，
    /// 大和：KSC，新華信：KSC，
    /// 本身公司單：KTG，
    /// 安富利：KTG，直爽：KYF。
    /// </summary>
    private static readonly PaddingString OriginalOrderPlatform = new("", 3, ' ');

    /// <summary>
    /// 此欄位用於不同系統使用，如公司內部的CT、企金、富邦之BNF-DB、TWS，帶空白時系統將以下單條碼來代表報單系統代號
    /// </summary>
    private static readonly string SystemType = " ";

    /// <summary>
    ///  YYYYMMDD
    /// </summary>
    private static readonly PaddingString ValidTradingDate = new("", 8, ' ');

    /// <summary>
    /// Blank fields like this one and the next still occupy their full width, which keeps every
    /// later offset fixed.
    /// </summary>
    private static readonly PaddingString OriginalNetId = new("", 16, ' ');

    private static readonly PaddingString OriginalUpstreamOrderId = new("", 20, ' ');

    /// <summary>
    /// F：期貨
    /// </summary>
    private static readonly string ProductType = "F";

    /// <summary>
    /// An empty value with fill '0' renders as thirteen zeros.
    /// </summary>
    private static readonly PaddingString SettlementPrice = new("", 13, '0');

    /// <summary>
    /// 選擇權：call「C」 put「P」 期貨為「F」
    /// </summary>
    private static readonly string CallOrPut = "F";

    /// <summary>
    /// Both prices are empty and never set, so every record carries thirteen zeros for each.
    /// </summary>
    private static readonly PaddingString OrderPrice = new("", 13, '0');
    private static readonly PaddingString StopLossPrice = new("", 13, '0');

    /// <summary>
    /// 市價「1」 停損市價「3」 限價「2」 停損限價「4」
    /// </summary>
    private static readonly string OrderClass = "1";

    /// <summary>
    /// ROD：「R」 IOC「I」 FOK「F」
    /// </summary>
    private static readonly string TimeInForce = "R";

    /// <summary>
    /// 自動「 」 新倉「O」 平倉「C」
    /// </summary>
    private static readonly string PositionType = " ";

    /// <summary>
    /// 當沖「Y」 非當沖「N」
    /// </summary>
    private static readonly string DayTrade = "N";

    /// <summary>
    /// Date and time go out as blanks of their full width.
    /// </summary>
    private static readonly PaddingString OrderDate = new("", 8, ' ');
    private static readonly PaddingString OrderTime = new("", 6, ' ');
    private static readonly string CheckSignature = "Y";
    private static readonly PaddingString SalesPersonId = new("", 6, ' ');
    private static readonly PaddingString TraderType = new("", 7, ' ');
    private static readonly PaddingString OrderPlatform = new("", 3, ' ');

    /// <summary>
    /// 直: K 富易: F 統一: S 隆自動化: G 隆自動化群發商品: G 盤下單: D
    /// </summary>
    private static readonly string OrderSource = " ";
    private static readonly PaddingString NetId = new("", 16, ' ');
    private static readonly string TradingSession = "0";
    private static readonly string TradingLimitation = "0";
    private static readonly PaddingString ConnectedBranchCode = new("", 7, ' ');
    private static readonly PaddingString ConnectedAccountNumber = new("", 7, ' ');
    private static readonly PaddingString KeepColumn2 = new("", 3, ' ');

    /// <summary>
    /// Branch code and account number are inserted without padding, so callers must supply them at
    /// the exact width the record expects.
    /// </summary>
    public string BranchCode { get; set; }
    public string AccountNumber { get; set; }

    /// <summary>
    /// Reading Exchange, SymbolRoot or ClientInfo before it is set throws NullReferenceException,
    /// and ToString reads all three.
    /// </summary>
    public string Exchange
    {
        get => _exchange.ToString();
        // The width check runs on read, not here: an over-long value is accepted now and throws
        // ArgumentException when the record is built.
        set => _exchange = new PaddingString(value, 8, ' ');
    }

    /// <summary>
    /// BuySell and ContractMonth are also inserted exactly as given.
    /// </summary>
    public string BuySell { get; set; }

    public string SymbolRoot
    {
        get => _symbolRoot.ToString();
        set => _symbolRoot = new PaddingString(value, 20, ' ');
    }

    public string ContractMonth { get; set; }

    public string OrderQty
    {
        // Left-pads with zeros to four characters, e.g. "7" becomes "0007"; a longer value is not
        // cut and widens the record, and an unset quantity throws.
        get => _orderQty.PadLeft(4, '0');
        set => _orderQty = value;
    }

    public string ClientInfo
    {
        get => _clientInfo.ToString();
        set => _clientInfo = new PaddingString(value, 15, ' ');
    }

    private PaddingString _exchange;
    private PaddingString _symbolRoot;
    private string _orderQty;
    private PaddingString _clientInfo;

    /// <summary>
    /// Uses the same getters as ToString, so it throws if Exchange, SymbolRoot or OrderQty is unset
    /// or too long.
    /// </summary>
    public string ToLog() => $"{Exchange} {SymbolRoot}-{ContractMonth} {BranchCode}-{AccountNumber} {BuySell} {OrderQty}";


    /// <summary>
    /// Field order here is the wire layout; reordering or dropping any interpolation shifts every
    /// following field. Static PaddingString fields render through their own ToString, e.g.
    /// SettlementPrice becomes thirteen zeros.
    /// </summary>
    public override string ToString() => $"{OrderMethod}{BranchCode}{AccountNumber}{TransType}{Exchange}{UpStreamGateWay}{KeepColumn}{UpStreamAccount}{OriginalOrderPlatform}{SystemType}{ValidTradingDate}{OriginalNetId}{OriginalUpstreamOrderId}{BuySell}{SymbolRoot}{ProductType}{ContractMonth}{SettlementPrice}{CallOrPut}{OrderQty}{OrderPrice}{StopLossPrice}{OrderClass}{TimeInForce}{PositionType}{DayTrade}{OrderDate}{OrderTime}{ClientInfo}{CheckSignature}{SalesPersonId}{TraderType}{OrderPlatform}{OrderSource}{NetId}{TradingSession}{TradingLimitation}{ConnectedBranchCode}{ConnectedAccountNumber}{KeepColumn2}";

    /// <summary>
    /// UTF-8 uses one byte per character only for ASCII, so non-ASCII text makes a field longer in
    /// bytes than its padded character width.
    /// </summary>
    public override byte[] ToBytes() => Encoding.UTF8.GetBytes(ToString());
}
