/*
 * Covers the jobs and endpoints that depend on the quote server, the strategy center and the shop
 * database. They include contract lists loaded at start, strategies and subscriptions as clients
 * and admins see them, and hot contracts and settlement rules posted out. Conditions are
 * deactivated when their subscription ends, and jobs fail when the dependencies are unreachable.
 * Tests that need contract data first wait for the lists loaded at start. Jobs are run directly
 * through the fixture rather than by the schedule, and outbound calls are checked through the
 * lists Servers collects.
 */
using System.Data.Common;
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using PelneNo.Helpers;
using PelneNo.Jobs;
using PelneNo.Models.DTO;
using PelneNo.Models.POJO;
using StandIns;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class StrategyCenterTests(Service service)
{
    [Fact]
    public async Task ContractListsLoadAtStart()
    {
        await service.ContractListsLoadedAsync();
        var client = service.CreateClient();

        // Info is looked up by symbol root; the hot contract comes back as a year-month string.
        var txf = await client.GetFromJsonAsync<ContractInfo>("api/instruments/TXF/info");
        Assert.Equal(("TAIFEX", "臺股期貨", "202612"), (txf!.Exchange, txf.DisplayName, txf.HotContract));
        var nq = await client.GetFromJsonAsync<ContractInfo>("api/instruments/NQ/info");
        Assert.Equal(("CME", "那斯達克100"), (nq!.Exchange, nq.DisplayName));

        var unknown = await client.GetAsync("api/instruments/ZZZ/info");
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
        Assert.Equal("ContractInfo.NotFound", (await unknown.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);

        var instruments = await client.GetFromJsonAsync<List<GetInstrumentDto>>("api/instruments");
        // This is checked after the lists have loaded, so MXF's display name matches its contract
        // info.
        Assert.Equal("小型臺指", instruments!.Single(i => i.SymbolRoot == "MXF").DisplayName);
    }

    [Fact]
    public async Task ClientSeesTheStrategiesItSubscribesToAndTheirSettings()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());

        var strategies = await client.GetFromJsonAsync<List<GetStrategyWithPositionChangeDto>>("api/client/strategies");
        // The default client follows strategies 1 and 2; the IDs are sorted because the endpoint's
        // order is not part of the check.
        Assert.Equal([1, 2], strategies!.Select(s => s.Strategy.Id).Order());
        Assert.Equal("臺股期貨", strategies!.Single(s => s.Strategy.Id == 1).Strategy.SymbolRootDisplayName);

        var settings = await client.GetFromJsonAsync<List<GetConditionSettingDto>>("api/client/settings");
        var trend = settings!.Single(s => s.Strategy.Id == 1);
        Assert.Equal(("王小明", 1), (trend.Subscription.ClientName, trend.PositionChange.CurrentPosition));
        // Tradable roots keep the instrument's own order, TXF before MXF, rather than sorting
        // alphabetically.
        Assert.Equal(["TXF", "MXF"], trend.TradableSymbolRoots.Select(c => c.SymbolRoot));
    }

    [Fact]
    public async Task AdminListsAStrategysSubscribersOnThePlatform()
    {
        var admin = service.ClientWith(service.Token("Admin"));

        var trend = await admin.GetFromJsonAsync<List<GetStrategySubscriptionDetailDto>>("api/strategies/1/subscriptions");
        // Strategy 1 has both test clients as subscribers, and strategy 2 only the default one.
        Assert.Equal(["A123456789", "B223456789"], trend!.Select(s => s.Subscription.IDNumber).Order());
        var swing = await admin.GetFromJsonAsync<List<GetStrategySubscriptionDetailDto>>("api/strategies/2/subscriptions");
        Assert.Equal(["A123456789"], swing!.Select(s => s.Subscription.IDNumber));
    }

    [Fact]
    public async Task HotContractsOfTheInstrumentsGoToTheStrategyCenter()
    {
        await service.ContractListsLoadedAsync();

        // The expected entries use the roots TX and MTX, not TXF and MXF, each with the same hot
        // month.
        await service.RunAsync<UpdateInstrumentHotContractJob>();

        Assert.Contains(("TX", "202612"), Servers.HotMonths);
        Assert.Contains(("MTX", "202612"), Servers.HotMonths);
        Assert.Contains(("NQ", "202612"), Servers.HotMonths);
    }

    [Fact]
    public async Task ContractsSettlingTodayGetOneSettlementRuleEach()
    {
        await service.ContractListsLoadedAsync();
        var posted = Servers.SettlementRules.Count;
        var clock = DateTimeWrapper.UtcNow;
        // The clock is pinned to a fixed UTC instant on the settlement day, 14:05 in Taipei; the
        // job runs twice so the check can show that a rule is not posted again.
        DateTimeWrapper.UtcNow = () => new DateTime(2026, 12, 16, 6, 5, 0, DateTimeKind.Utc);
        try
        {
            await service.RunAsync<ScheduleSettlementRuleJob>();
            await service.RunAsync<ScheduleSettlementRuleJob>();
        }
        finally
        {
            // This is restored in finally, so a failing run cannot leave the pinned clock for
            // later tests in the same process.
            DateTimeWrapper.UtcNow = clock;
        }

        // Only rules posted by these two runs are read. Two entries in total mean each contract
        // got exactly one rule despite the second run.
        var rules = Servers.SettlementRules.Skip(posted).Select(r => (
            r.GetProperty("symbolRoot").GetString(),
            r.GetProperty("contractMonth").GetString(),
            r.GetProperty("settlementPrice").GetDecimal())).ToList();
        Assert.Equal([("MTX", "202612", 23150m), ("TX", "202612", 23150m)], rules.Order());
    }

    [Fact]
    public async Task ConditionsWhoseSubscriptionEndedAreDeactivatedAndTheClientIsTold()
    {
        // The client has no subscription to strategy 3 but is subscribed to strategy 1; both
        // conditions are written straight to the database.
        var ended = await service.ActivateInDatabaseAsync("A123456789", 3, DateTimeWrapper.Now);
        var subscribed = await service.ActivateInDatabaseAsync("A123456789", 1, DateTimeWrapper.Now);

        await service.RunAsync<CheckSubscriptionValidityJob>();

        Assert.False(await service.IsValidAsync(ended));
        Assert.True(await service.IsValidAsync(subscribed));
        Assert.Contains(Servers.Pushes, p => p.IdNumber == "A123456789" && p.Title == "策略訂閱到期通知" && p.Content.Contains("小台當沖"));
        // The still-valid condition is switched off directly, so later tests can activate strategy
        // 1 again without a conflict.
        await service.InDatabaseAsync(database => database.TradingCondition.Where(c => c.Id == subscribed).ExecuteUpdateAsync(c => c.SetProperty(t => t.Valid, false)));
    }

    [Fact]
    public async Task WithTheShopDatabaseOrTheStrategyCenterDownTheJobsFailAndChangeNothing()
    {
        // A second host points the shop database at a file that does not exist and both
        // strategy-center URLs at local port 9. Its start-up overwrites the shared settings, hence
        // the restore on the next line.
        var down = new Service("outage", ("ConnectionStrings__ECommerce", $"Data Source={service.Folder}/none.db"),
            ("StrategyCenter__Url", "http://127.0.0.1:9/"), ("StrategyCenter__FallBackUrl", "http://127.0.0.1:9/"));
        service.RestoreSettings();
        var condition = await down.ActivateInDatabaseAsync("A123456789", 1, DateTimeWrapper.Now);
        await down.ContractListsLoadedAsync();

        // The subscription check throws a database error and the condition stays valid, so a
        // failed read deactivates nothing.
        await Assert.ThrowsAnyAsync<DbException>(down.RunAsync<CheckSubscriptionValidityJob>);
        Assert.True(await down.IsValidAsync(condition));

        var clock = DateTimeWrapper.UtcNow;
        DateTimeWrapper.UtcNow = () => new DateTime(2026, 12, 16, 6, 5, 0, DateTimeKind.Utc);
        try
        {
            await Assert.ThrowsAsync<HttpRequestException>(down.RunAsync<ScheduleSettlementRuleJob>);
        }
        finally
        {
            DateTimeWrapper.UtcNow = clock;
        }
    }
}
