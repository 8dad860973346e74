using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Coravel.Invocable;
using Coravel.Scheduling.Schedule;
using Coravel.Scheduling.Schedule.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using PelneNo.Configurations;
using PelneNo.Helpers;
using PelneNo.Models.Database;
using PelneNo.Models.PO;
using PelneNo.Models.POJO;
using PelneNo.Services;
using StandIns;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelneNo.Tests;

/// <summary>
/// The service as Program wires it, on its own SQLite files in a temporary folder. Settings reach
/// Program through environment variables, which it reads before anything else.
/// </summary>
public sealed class Service : WebApplicationFactory<Program>
{
    private static readonly string Root = Directory.CreateDirectory(
        Path.Combine(Path.GetTempPath(), "pelneno-tests", Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>
    /// The stand-in servers, started once for every service, with one e-commerce database.
    /// </summary>
    private static readonly Lazy<WebApplication> StandIns = new(() =>
    {
        var servers = Servers.Build([$"--ECommerceDb={Root}/eCommerce.db"]);
        servers.StartAsync().GetAwaiter().GetResult();
        return servers;
    });

    /// <summary>
    /// The service's clock runs from Wednesday 03:00 UTC of this week, outside every FOMS maintenance
    /// window, whatever day and hour the tests run.
    /// </summary>
    static Service()
    {
        // A new database starts with no deactivation schedule, so no real-time run ends the tests'
        // conditions; a restart reads the mode from the database.
        Environment.SetEnvironmentVariable("ClientOrderSettings__DeactivateCronJob__Mode", "0");
        var now = DateTime.UtcNow;
        var offset = now.Date.AddDays(DayOfWeek.Wednesday - now.DayOfWeek).AddHours(3) - now;
        DateTimeWrapper.UtcNow = () => DateTime.UtcNow + offset;
    }

    public Service() : this("main") { }

    /// <param name="settings">Settings of this host alone, from the environment while it starts.</param>
    internal Service(string folder, params (string Key, string Value)[] settings)
    {
        Folder = Path.Combine(Root, folder);
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("DatabaseProvider", "Sqlite");
        Environment.SetEnvironmentVariable("ConnectionStrings__OrderPlacement", $"Data Source={Folder}/orderPlacement.db");
        Environment.SetEnvironmentVariable("ConnectionStrings__ECommerce", $"Data Source={Root}/eCommerce.db");
        foreach (var (key, value) in settings)
        {
            Environment.SetEnvironmentVariable(key, value);
        }
        _ = StandIns.Value;
        _ = Services;
        foreach (var (key, _) in settings)
        {
            Environment.SetEnvironmentVariable(key, null);
        }
    }

    public string Folder { get; }

    /// <summary>
    /// Test connections have no remote address; a request names the one it comes from in
    /// X-Remote-Address.
    /// </summary>
    protected override void ConfigureWebHost(IWebHostBuilder builder)
        => builder.ConfigureServices(services => services.AddSingleton<IStartupFilter, RemoteAddressFilter>());

    private sealed class RemoteAddressFilter : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            app.Use((context, nextMiddleware) =>
            {
                if (context.Request.Headers.TryGetValue("X-Remote-Address", out var address))
                {
                    context.Connection.RemoteIpAddress = IPAddress.Parse(address.ToString());
                }
                return nextMiddleware(context);
            });
            next(app);
        };
    }

    /// <summary>
    /// Puts this service's start-up settings back into ConfigurationHelper, which every host in the
    /// process shares, after a test started another host.
    /// </summary>
    public void RestoreSettings()
        => ConfigurationHelper.Initialize(Services.GetRequiredService<IConfiguration>(), NullLogger.Instance);

    /// <summary>
    /// Waits for the contract lists that the start-up jobs load from the quote server.
    /// </summary>
    public Task ContractListsLoadedAsync()
    {
        var contractInfos = Services.GetRequiredService<ContractInfoService>();
        return EventuallyAsync(() => contractInfos.GetContractInfoBySymbolRoot("TXF") is not null && contractInfos.GetContractInfoBySymbolRoot("NQ") is not null);
    }

    /// <summary>
    /// Waits up to ten seconds for what the service does after it answered.
    /// </summary>
    public static async Task EventuallyAsync(Func<bool> done)
    {
        for (var tries = 0; !done(); tries++)
        {
            Assert.True(tries < 100, "not done within ten seconds");
            await Task.Delay(100);
        }
    }

    /// <summary>
    /// Runs what this service's schedule holds for that Taipei minute, with its settings in
    /// ConfigurationHelper and the clock a few seconds into the minute.
    /// </summary>
    public async Task RunScheduleAtAsync(DateTime taipeiTime)
    {
        var utc = DateTime.SpecifyKind(taipeiTime.AddHours(-8), DateTimeKind.Utc);
        var clock = DateTimeWrapper.UtcNow;
        DateTimeWrapper.UtcNow = () => utc.AddSeconds(5);
        RestoreSettings();
        try
        {
            await ((Scheduler)Services.GetRequiredService<IScheduler>()).RunAtAsync(utc);
        }
        finally
        {
            DateTimeWrapper.UtcNow = clock;
        }
    }

    /// <summary>
    /// Runs a job as the scheduler does: resolved in a scope of its own.
    /// </summary>
    public async Task RunAsync<TJob>() where TJob : IInvocable
    {
        using var scope = Services.CreateScope();
        await scope.ServiceProvider.GetRequiredService<TJob>().Invoke();
    }

    /// <summary>
    /// A valid condition written straight into the database, with its client, activated at the
    /// given UTC time.
    /// </summary>
    public Task<long> ActivateInDatabaseAsync(string idNumber, int strategyId, DateTime activated) => InDatabaseAsync(async database =>
    {
        if (!await database.Client.AnyAsync(c => c.IDNumber == idNumber))
        {
            database.Client.Add(new Client { IDNumber = idNumber });
        }
        var condition = new TradingCondition
        {
            StrategyId = strategyId, IDNumber = idNumber, BranchCode = "888", AccountNumber = "1234567", IpAddress = "10.0.0.8",
            ActivateDatetime = activated, Valid = true, SymbolRoot = "MXF", ContractMonth = "000000", OrderMultiplier = 1,
        };
        database.TradingCondition.Add(condition);
        await database.SaveChangesAsync();
        return condition.Id;
    });

    public Task<bool> IsValidAsync(long conditionId)
        => InDatabaseAsync(database => database.TradingCondition.Where(c => c.Id == conditionId).Select(c => c.Valid).SingleAsync());

    /// <summary>
    /// Works on the service's database directly, as another writer would.
    /// </summary>
    public async Task<T> InDatabaseAsync<T>(Func<OrderPlacementDbContext, Task<T>> work)
    {
        using var scope = Services.CreateScope();
        return await work(scope.ServiceProvider.GetRequiredService<OrderPlacementDbContext>());
    }

    public HttpClient ClientWith(string? token)
    {
        var client = CreateClient();
        if (token is not null)
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        return client;
    }

    /// <summary>
    /// Signs in through the middle platform: login for a trust sequence, then the check for a token.
    /// </summary>
    public async Task<string> SignInAsync(string idNumber = "A123456789", string password = "pass1234")
    {
        var login = await CreateClient().PostAsJsonAsync("api/kgicli/sso/login", new { account = idNumber, password, clientIp = "10.0.0.8" });
        var trust = await login.Content.ReadFromJsonAsync<SsoTrustGetResponse>();
        var check = await CreateClient().PostAsJsonAsync("api/kgicli/sso/check",
            new { idNumber, clientIp = "10.0.0.8", originServer = trust!.OriginServer, trustSequence = trust.TrustSequence });
        return (await check.Content.ReadFromJsonAsync<JwtToken>())!.AccessToken;
    }

    /// <summary>
    /// A token signed with the service's key, as the sign-in of admins (outside this service) issues.
    /// </summary>
    public string Token(string role, string idNumber = "A123456789", params string[] brokerageAccounts)
    {
        var configuration = (IConfiguration)Services.GetService(typeof(IConfiguration))!;
        var claims = new List<Claim> { new(ClaimTypes.Name, idNumber), new(ClaimTypes.Role, role), new("IpAddress", "127.0.0.1") };
        claims.AddRange(brokerageAccounts.Select(account => new Claim("brokerageAccount", account)));
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),
            Issuer = configuration["Jwt:Issuer"],
            Audience = configuration["Jwt:Audience"],
            Expires = DateTime.UtcNow.AddHours(1),
            SigningCredentials = new SigningCredentials(
                new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!)), SecurityAlgorithms.HmacSha256),
        });
    }
}

[CollectionDefinition(nameof(Service))]
public sealed class ServiceCollection : ICollectionFixture<Service>;
