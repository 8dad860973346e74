/*
 * Posts trading signals from chosen remote addresses and follows them through to order logs,
 * execution logs and pushes. SendAsync sets X-Remote-Address, which the fixture turns into the
 * connection's address, so the safelist can be tested. Signal builds a body whose quantity and
 * side come from the two positions. OrderLogsAsync polls, because orders can appear after the
 * endpoint has answered. Each test activates its own conditions first and deactivates them at the
 * end.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.EntityFrameworkCore;
using PelneNo.Configurations;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.Models.POJO;
using StandIns;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class TradingSignalTests(Service service)
{
    /// <summary>
    /// Seeded from the current ticks and raised with Interlocked, so each signal built in a run
    /// gets an ID of its own.
    /// </summary>
    private static long _signalId = DateTime.UtcNow.Ticks;

    private async Task<HttpResponseMessage> SendAsync(string from, params object[] signals)
    {
        // The whole array is the JSON body, so one request can carry several signals.
        var request = new HttpRequestMessage(HttpMethod.Post, "api/tradingSignal") { Content = JsonContent.Create(signals) };
        request.Headers.Add("X-Remote-Address", from);
        return await service.CreateClient().SendAsync(request);
    }

    /// <summary>
    /// Quantity is the size of the position change, and the side follows its sign: 0 to 1 gives qty
    /// 1 and B, while 1 to 0 gives qty 1 and S. The fixed price lets later reads pick out these
    /// signals.
    /// </summary>
    private static object Signal(int strategyId, int previousPosition, int currentPosition, long? id = null) => new
    {
        id = id ?? Interlocked.Increment(ref _signalId), strategyId, symbol = "TXF", price = 23000.5m, datetime = DateTimeWrapper.Now,
        qty = Math.Abs(currentPosition - previousPosition), bs = currentPosition > previousPosition ? "B" : "S", positionType = "O",
        previousPosition, currentPosition,
    };

    private async Task<GetTradingConditionDto> ActivateAsync(HttpClient client, int strategyId, string symbolRoot, int multiplier, string account = "888-1234567", string idNumber = "A123456789")
    {
        var created = await client.PostAsJsonAsync("api/client/tradingConditions",
            TradingConditionTests.Condition(strategyId, symbolRoot, account, multiplier: multiplier, signerId: idNumber));
        return (await created.Content.ReadFromJsonAsync<GetTradingConditionDto>())!;
    }

    private static async Task<List<GetOrderLogDto>> OrderLogsAsync(HttpClient client, long conditionId, int count)
    {
        // Makes up to 51 reads about 100 ms apart, then returns whatever it has, so callers assert
        // the count themselves; a count of 0 returns after one read.
        for (var tries = 0; ; tries++)
        {
            var orderLogs = (await client.GetFromJsonAsync<List<GetOrderLogDto>>("api/client/orderLogs"))!
                .Where(o => o.TradingConditionId == conditionId).ToList();
            if (orderLogs.Count >= count || tries == 50) return orderLogs;
            await Task.Delay(100);
        }
    }

    [Fact]
    public async Task SignalsAreTakenOnlyFromTheSafelist()
    {
        // Strategy 3 with no position change, so only the address decides between 403 and 200.
        Assert.Equal(HttpStatusCode.Forbidden, (await SendAsync("10.1.2.3", Signal(3, 0, 0))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await SendAsync("127.0.0.1", Signal(3, 0, 0))).StatusCode);
    }

    [Fact]
    public async Task ADomesticSignalIsStoredOnceAndOrdersThroughTheMiddlePlatform()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());
        // Both clients follow strategy 1 on different roots, accounts and multipliers, so one
        // signal must produce one order for each condition.
        var condition = await ActivateAsync(client, 1, "MXF", 2);
        var otherClient = service.ClientWith(await service.SignInAsync("B223456789", "pass5678"));
        var otherCondition = await ActivateAsync(otherClient, 1, "TXF", 1, "802-2345678", "B223456789");
        var pushes = Servers.Pushes.Count;

        var signalId = Interlocked.Increment(ref _signalId);
        // The same signal ID is sent twice; both posts answer 200, but only one signal row and one
        // order per condition may result.
        Assert.Equal(HttpStatusCode.OK, (await SendAsync("127.0.0.1", Signal(1, 0, 1, signalId))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await SendAsync("127.0.0.1", Signal(1, 0, 1, signalId))).StatusCode);

        var orderLog = Assert.Single(await OrderLogsAsync(client, condition.Id, 1));
        // A position change of 1 with multiplier 2 gives an order quantity of 2 on MXF in the hot
        // month, as a market order.
        Assert.Equal(("MXF", "小型臺指12", "B", 2, "202612", "888-1234567", "委託成功", "市價"),
            (orderLog.Symbol, orderLog.SymbolChineseName, orderLog.BuySell, orderLog.OrderQty, orderLog.ContractMonth, orderLog.BrokerageAccount, orderLog.Status, orderLog.OrderType));
        Assert.Equal("802-2345678", Assert.Single(await OrderLogsAsync(otherClient, otherCondition.Id, 1)).BrokerageAccount);
        Assert.Equal("台指趨勢", orderLog.StrategyDisplayName);
        // The execution log shows the whole quantity dealt and nothing left undealt.
        var execution = await service.InDatabaseAsync(database => database.Set<ExecutionLog>().SingleAsync(e => e.TradingConditionId == condition.Id));
        Assert.Equal((2, 0), (execution.DealtQty, execution.UnDealtQty));
        Assert.Equal(1, await service.InDatabaseAsync(database => database.TradingSignal.CountAsync(s => s.Id == signalId)));
        // Only pushes after the count taken before sending are read. The order report push arrives
        // later, so it is awaited, and the signal push must appear once despite the duplicate
        // post.
        List<string> Notices() => Servers.Pushes.Skip(pushes).Where(p => p.IdNumber == "A123456789").Select(p => p.Title).ToList();
        await Service.EventuallyAsync(() => Notices().Contains("委託回報通知"));
        Assert.Equal(1, Notices().Count(title => title == "策略訊號觸發通知"));

        await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
        await otherClient.DeleteAsync($"api/client/tradingConditions/{otherCondition.Id}");
    }

    [Fact]
    public async Task AnOverseasSignalOrdersThroughFoms()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());
        var condition = await ActivateAsync(client, 2, "NQ", 3);

        // Position 1 to 0 is a sell of 1; with multiplier 3 the order quantity is 3, on the symbol
        // form NQ-2612.
        await SendAsync("127.0.0.1", Signal(2, 1, 0));

        // FOMS reports the order before its place-order reply, then again when the exchange has
        // taken it; both are kept, at their Taipei report times read as UTC whatever the host's zone.
        var orderLogs = await OrderLogsAsync(client, condition.Id, 2);
        // Two distinct report times mean two order logs kept for the one order.
        Assert.Equal(2, orderLogs.Select(o => o.OrderDatetime).Distinct().Count());
        var orderLog = orderLogs[0];
        Assert.Equal(("NQ-2612", "S", 3, "888-1234567", "委託成功"),
            (orderLog.Symbol, orderLog.BuySell, orderLog.OrderQty, orderLog.BrokerageAccount, orderLog.Status));
        // The time is compared with the real clock, not the shifted DateTimeWrapper one, and must
        // fall within the last minute.
        Assert.InRange(DateTimeOffset.Parse(orderLog.OrderDatetime), DateTimeOffset.UtcNow.AddMinutes(-1), DateTimeOffset.UtcNow);
        await Service.EventuallyAsync(() => Servers.Pushes.Any(p => p.IdNumber == "A123456789" && p.Title == "委託回報通知" && p.Content.Contains("NQ-2612")));

        await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
    }

    [Fact]
    public void AReportValueThatLooksLikeATagIsReadAsAValue()
    {
        // The expected fields are what FromMessage must give for this message: an empty
        // DealTypeMessage, and the other three taken as values even where a token could be read as
        // a tag.
        var report = OrderExecutionReport.FromMessage("1000\t#\n900 1000 929 931 202612 940 950 942 2 951 委託成功 998 #1@7#")!;

        Assert.Equal(("", "202612", "950", "2"), (report.DealTypeMessage, report.ContractMonth, report.OrderPrice, report.OrderQty));
    }

    [Fact]
    public async Task AnAccountAtTheDailyLimitIsToldAndGetsNoOrder()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());
        var condition = await ActivateAsync(client, 1, "TXF", 1, "888-7654321");
        await service.InDatabaseAsync(database =>
        {
            // Fills the account's daily quota with order logs an hour old, exactly
            // MaxDailyOrderLimit of them, so the next signal would go past it.
            database.OrderLog.AddRange(Enumerable.Range(0, ConfigurationHelper.MaxDailyOrderLimit).Select(i => new OrderLog
            {
                TradingConditionId = condition.Id, StrategyId = 1, OrderSource = "E", OrderNumber = $"L{i}", OrderSerialNumber = $"L{condition.Id}-{i}",
                BrokerageAccount = "888-7654321", Symbol = "TXF", BuySell = "B", OrderPrice = "0", OrderQty = 1, TimeInForce = "F",
                PositionType = "自動", OrderType = "市價", OrderDatetime = "-", RecordDatetime = DateTimeWrapper.Now.AddHours(-1),
                ContractMonth = "202612", OrderStatus = "委託成功", Status = "委託成功", ErrorCode = "", ErrorMessage = "",
            }));
            return database.SaveChangesAsync();
        });

        int Failures() => Servers.Pushes.Count(p => p.IdNumber == "A123456789" && p.Title == "跟單失敗通知");
        var failures = Failures();
        // The failure push is checked with no wait, so it must already be there when the endpoint
        // answers.
        await SendAsync("127.0.0.1", Signal(1, 0, 1));

        Assert.Equal(failures + 1, Failures());
        // The half-second wait gives any wrongly placed order time to appear; OrderLogsAsync with
        // a count of 0 then reads once.
        await Task.Delay(500);
        Assert.Equal(ConfigurationHelper.MaxDailyOrderLimit, (await OrderLogsAsync(client, condition.Id, 0)).Count);

        await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
    }

    [Fact]
    public async Task ClientListsItsOrderLogsAndSignalsWithinBoundsAndInOrder()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());
        var condition = await ActivateAsync(client, 1, "MXF", 1);
        var start = DateTimeWrapper.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff");
        // Three IDs are reserved up front; the second post carries two signals at once, one for
        // each strategy.
        long first = Interlocked.Increment(ref _signalId), second = Interlocked.Increment(ref _signalId), swing = Interlocked.Increment(ref _signalId);
        await SendAsync("127.0.0.1", Signal(1, 0, 1, first));
        // Waiting for each order log keeps the buy strictly before the sell in time.
        await OrderLogsAsync(client, condition.Id, 1);
        await SendAsync("127.0.0.1", Signal(1, 1, 0, second), Signal(2, 0, 1, swing));
        await OrderLogsAsync(client, condition.Id, 2);

        var descending = (await client.GetFromJsonAsync<List<GetOrderLogDto>>($"api/client/orderLogs?datetime[gte]={start}"))!;
        // Newest first gives S then B, asc gives B then S, and an upper bound at start excludes
        // both.
        Assert.Equal(["S", "B"], descending.Where(o => o.TradingConditionId == condition.Id).Select(o => o.BuySell));
        var ascending = (await client.GetFromJsonAsync<List<GetOrderLogDto>>($"api/client/orderLogs?datetime[gte]={start}&sortOrder=asc"))!;
        Assert.Equal(["B", "S"], ascending.Where(o => o.TradingConditionId == condition.Id).Select(o => o.BuySell));
        var before = (await client.GetFromJsonAsync<List<GetOrderLogDto>>($"api/client/orderLogs?datetime[lte]={start}"))!;
        Assert.DoesNotContain(before, o => o.TradingConditionId == condition.Id);

        // Signals are picked out by the fixed test price and reduced to their strategy IDs.
        async Task<List<int>> SignalsAsync(HttpClient reader, string query) =>
            (await reader.GetFromJsonAsync<List<GetTradingSignalDto>>($"api/client/tradingSignals?{query}"))!
                .Where(s => s.Price == 23000.5m).Select(s => s.StrategyId).ToList();
        Assert.Equal([1, 1, 2], (await SignalsAsync(client, $"datetime[gte]={start}&sortOrder=asc")).Order());
        Assert.Equal(1, (await SignalsAsync(client, $"datetime[gte]={start}&sortOrder=asc")).First());
        // Equal lower and upper bounds at start match nothing, since every signal here came after
        // it.
        Assert.Empty(await SignalsAsync(client, $"datetime[lte]={start}&datetime[gte]={start}"));
        var other = service.ClientWith(await service.SignInAsync("B223456789", "pass5678"));
        // The other client subscribes only to strategy 1, so strategy 2's signal is hidden from
        // it.
        Assert.DoesNotContain(2, await SignalsAsync(other, $"datetime[gte]={start}"));
        Assert.Equal("台指趨勢", (await client.GetFromJsonAsync<List<GetTradingSignalDto>>("api/client/tradingSignals"))!.First(s => s.StrategyId == 1).StrategyDisplayName);

        await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
    }
}
