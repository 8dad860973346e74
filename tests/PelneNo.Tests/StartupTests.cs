/*
 * Starts extra hosts, each on a database folder of its own, to check first-start migration and
 * seeding. A setting changed through the API must be read back by a second host on the same
 * database. The health endpoint must report both the database and the service.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using PelneNo.Configurations;
using PelneNo.Models.DTO;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class StartupTests(Service service)
{
    [Fact]
    public async Task NewDatabaseIsMigratedAndSeededAndARestartReadsSettingsFromIt()
    {
        // A new folder means an empty database, so the three seeded instruments and the default
        // order settings must appear.
        var first = new Service("restart");
        var instruments = await first.CreateClient().GetFromJsonAsync<List<GetInstrumentDto>>("api/instruments");
        Assert.Equal(["MXF", "NQ", "TXF"], instruments!.Select(i => i.SymbolRoot).Order());
        var settings = await first.CreateClient().GetFromJsonAsync<GetClientOrderSettingsDto>("api/clientOrderSettings");
        Assert.Equal((3, -3, 20, 1), (settings!.MaxOrderMultiplier, settings.MinOrderMultiplier, settings.MaxDailyOrderLimit, settings.DeactivateCronJobSettings.Mode));

        var patch = await first.ClientWith(first.Token("Admin")).PatchAsJsonAsync("api/clientOrderSettings", new { maxDailyOrderLimit = 7 });
        Assert.Equal(HttpStatusCode.OK, patch.StatusCode);

        // The first host stays up: its in-process middle-platform client keeps its subscription.
        var restarted = new Service("restart");
        // Starting the second host rewrites the process-wide ConfigurationHelper, which is why the
        // shared fixture's settings are restored at the end.
        Assert.Equal(7, ConfigurationHelper.MaxDailyOrderLimit);
        Assert.Equal(7, restarted.Services.GetRequiredService<IConfiguration>().GetValue<int>("ClientOrderSettings:MaxDailyOrderLimit"));
        service.RestoreSettings();
    }

    [Fact]
    public async Task HealthReportsTheDatabaseAndTheService()
    {
        var health = await service.CreateClient().GetFromJsonAsync<JsonElement>("api/health");
        Assert.Equal("Healthy", health.GetProperty("OrderPlacementDbContext").GetProperty("status").GetString());
        Assert.Equal("Healthy", health.GetProperty("OrderPlacementService").GetProperty("status").GetString());
    }
}
