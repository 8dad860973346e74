/*
 * Checks the admin and anonymous endpoints against the collection's shared Service: patching
 * client order settings and their range check, the per-strategy subscription statistics, and
 * client log intake. A test that changes settings on the shared service puts them back, by a PATCH
 * back to 3 or by RestoreSettings, so the other tests in the collection are not affected. The
 * statistics test uses a Service of its own, named statistics, so the conditions it activates do
 * not mix with those of the shared one.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using PelneNo.Models.DTO;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class AdminTests(Service service)
{
    [Fact]
    public async Task AdminChangesClientOrderSettingsWithinTheirRanges()
    {
        var admin = service.ClientWith(service.Token("Admin"));

        var changed = await admin.PatchAsJsonAsync("api/clientOrderSettings", new { maxOrderMultiplier = 5, deactivateCronJobSettings = new { hour = 6 } });
        var settings = await changed.Content.ReadFromJsonAsync<GetClientOrderSettingsDto>();
        // Only hour was sent, yet minute reads 30, so the PATCH merges into the stored settings
        // instead of replacing the whole deactivateCronJobSettings object.
        Assert.Equal((5, 6, 30), (settings!.MaxOrderMultiplier, settings.DeactivateCronJobSettings.Hour, settings.DeactivateCronJobSettings.Minute));
        // The client here has no token, so this also shows the stored change can be read without
        // the admin token.
        var read = await service.CreateClient().GetFromJsonAsync<GetClientOrderSettingsDto>("api/clientOrderSettings");
        Assert.Equal(5, read!.MaxOrderMultiplier);

        // MinOrderMultiplier has to be negative, so 2 is refused with 400 and a message naming the
        // rule.
        var outOfRange = await admin.PatchAsJsonAsync("api/clientOrderSettings", new { minOrderMultiplier = 2 });
        Assert.Equal(HttpStatusCode.BadRequest, outOfRange.StatusCode);
        Assert.Contains("MinOrderMultiplier must be a negative integer", await outOfRange.Content.ReadAsStringAsync());

        // Writes 3 back so the shared service is not left at 5 for later tests; the response is
        // not checked.
        await admin.PatchAsJsonAsync("api/clientOrderSettings", new { maxOrderMultiplier = 3 });
    }

    [Fact]
    public async Task StatisticsCountValidSubscriptionsHereAndValidConditionsOfStrategiesTheCenterKnows()
    {
        var fresh = new Service("statistics");
        await fresh.ActivateInDatabaseAsync("A123456789", 1, DateTime.UtcNow);
        await fresh.ActivateInDatabaseAsync("B223456789", 1, DateTime.UtcNow);
        // Strategy 2 gets one condition, which is then marked invalid, so it counts as a
        // subscription but not as activated.
        var invalid = await fresh.ActivateInDatabaseAsync("A123456789", 2, DateTime.UtcNow);
        await fresh.InDatabaseAsync(database => database.TradingCondition.Where(c => c.Id == invalid).ExecuteUpdateAsync(c => c.SetProperty(t => t.Valid, false)));

        var statistics = await fresh.ClientWith(fresh.Token("Admin")).GetFromJsonAsync<List<GetStrategySubscriptionStatisticDto>>("api/strategies");
        // Runs before the assertion, so the shared service's settings are restored even when the
        // assertion fails.
        service.RestoreSettings();

        // Order sorts the (id, subscriptions, activated) tuples, so the response order does not
        // matter. Strategy 1 has two IDs with both conditions valid; strategy 2 has one
        // subscription and no valid condition.
        Assert.Equal([(1, 2, 2), (2, 1, 0)], statistics!.Select(s => (s.Strategy.Id, s.SubscriptionCount, s.ActivatedCount)).Order());
    }

    [Fact]
    public async Task ClientLogsAreTakenAnonymouslyAndNeedAMessage()
    {
        // No token is set, so anonymous clients may post logs.
        var logged = await service.CreateClient().PostAsJsonAsync("api/logs", new { message = "ERR page failed" });
        Assert.Equal(HttpStatusCode.OK, logged.StatusCode);

        var empty = await service.CreateClient().PostAsJsonAsync("api/logs", new { });
        Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
        var problem = await empty.Content.ReadFromJsonAsync<ProblemDetails>();
        Assert.Equal(400, problem!.Status);
        // Checks only that the error body names the missing message field, ignoring case.
        Assert.Contains("message", await empty.Content.ReadAsStringAsync(), StringComparison.OrdinalIgnoreCase);
    }
}
