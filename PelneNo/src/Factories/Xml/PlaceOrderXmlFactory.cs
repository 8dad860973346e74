/*
 * Builds the order request from the stored trading condition plus the contract month, side,
 * quantity and task id given per call. The condition's ID number and IP address appear both in the
 * client info and in the task body.
 */
using PelneNo.Models.PO;
using PelneNo.Models.Xml.Request;

namespace PelneNo.Factories.Xml;

/// <summary>
/// 國內期貨下單(OrdFO)的 XML 請求：依交易條件的帳號下市價單，UDERTAG 帶任務代號以對應主動回報
/// </summary>
public static class PlaceOrderXmlFactory
{
    public static PlaceOrderXmlRequest Create(TradingCondition tradingCondition, string contractMonth, string buySell, int quantity, string taskId)
    {
        // Price is 0, and the strike, call/put and order-number fields are zero or empty.
        // SymbolRoot must already be set, since ! only silences the null warning.
        return new PlaceOrderXmlRequest
        {
            ClientInfo = new ClientInfo
            {
                Param = [tradingCondition.IDNumber, "U", tradingCondition.IpAddress]
            },
            Task = new PlaceOrderTaskXmlBody
            {
                ClientIp = tradingCondition.IpAddress,
                BranchCode = tradingCondition.BranchCode,
                OrderNo = string.Empty,
                AccountNumber = tradingCondition.AccountNumber,
                OrderOof = string.Empty,
                Symbol1 = tradingCondition.SymbolRoot!,
                CallPutFlag1 = string.Empty,
                SettlementMonth1 = contractMonth,
                StrikePrice1 = "0",
                PriceKind = "2",
                BsCode1 = buySell,
                OrderPrice1 = 0,
                OrderQty1 = quantity,
                UserDefineTag = taskId,
                IDNumber = tradingCondition.IDNumber,
            }
        };
    }
}
