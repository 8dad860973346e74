/*
 * Sets up and starts the web service. It registers the Big5 encoding, picks the database provider,
 * and registers contexts, services, HTTP clients, jobs and JWT authentication. It then builds the
 * app, adds middleware and runs the startup steps before serving. Scoped services such as
 * UnitOfWork live per request or job scope, while the singletons, among them ContractInfoService
 * and the connection managers, are shared by every request and job.
 */
using System.Text;
using Coravel;
using Mapster;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.IdentityModel.Tokens;
using PelneNo.ActionFilters;
using PelneNo.Configurations;
using PelneNo.Extensions;
using PelneNo.Helpers;
using PelneNo.Jobs;
using PelneNo.LordeRel;
using PelneNo.Middlewares;
using PelneNo.Models;
using PelneNo.Models.Database;
using PelneNo.Services;
using PelneNo.Services.Notify;
using PelneNo.SocketClients;
using PelneNo.UoW;
using Serilog;
using SqlServer;

// Big5 (code page 950) for the XML sent to the middle platform
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;

// 資料庫：SqlServer，或無 SQL Server 時的 SQLite 替身
var databaseProvider = configuration["DatabaseProvider"];
// The ! only silences the null warning; a missing connection string is not caught here.
var orderPlacementConnectionString = configuration.GetConnectionString("OrderPlacement")!;
var eCommerceConnectionString = configuration.GetConnectionString("ECommerce")!;
// Any DatabaseProvider value other than Sqlite, including none, selects SQL Server; both contexts
// and the settings source call this.
void UseDatabase(DbContextOptionsBuilder options, string connectionString)
{
    if (databaseProvider == "Sqlite")
        options.UseSqlServerOnSqlite(connectionString);
    else
        options.UseSqlServer(connectionString);
}

// appSetting 資料表的設定值覆蓋 json 檔
configuration.AddDatabaseConfiguration(options => UseDatabase(options, orderPlacementConnectionString));

builder.Host.UseSerilog((context, logger) => logger.ReadFrom.Configuration(context.Configuration).WriteTo.Console());

builder.Services.AddDbContext<OrderPlacementDbContext>(options =>
{
    UseDatabase(options, orderPlacementConnectionString);
    // The snapshot was written for an older model; the migrations are the schema's source.
    options.ConfigureWarnings(warnings => warnings.Ignore(RelationalEventId.PendingModelChangesWarning));
});
// The e-commerce context uses the same provider choice with its own connection string.
builder.Services.AddDbContext<ECommerceDbContext>(options => UseDatabase(options, eCommerceConnectionString));
// Scoped, so it shares one DbContext instance of each kind with the scoped services resolved in
// the same scope.
builder.Services.AddScoped<UnitOfWork>();

builder.Services.AddScoped<AdminService>();
builder.Services.AddScoped<AppSettingService>();
builder.Services.AddScoped<ClientService>();
builder.Services.AddScoped<InstrumentService>();
builder.Services.AddScoped<OrderLogService>();
builder.Services.AddScoped<StrategyCenterService>();
builder.Services.AddScoped<TradingConditionService>();
builder.Services.AddScoped<TradingSignalService>();
builder.Services.AddScoped<INotifyService, ENotifyService>();
// Singletons are created once; they must not take scoped services such as UnitOfWork through their
// constructors, since a single instance would outlive the scope.
builder.Services.AddSingleton<ContractInfoService>();
builder.Services.AddSingleton<XmlHelper>();
builder.Services.AddSingleton<JwtProvider>();
builder.Services.AddSingleton<VAService>();

// 中台與海期 FOMS 連線
builder.Services.AddSingleton<SsoTrustEvtavikCliManager>();
builder.Services.AddSingleton<PlaceOrderEvtavikCliManager>();
builder.Services.AddSingleton<SubscribeTopicEvtavikCliManager>();
// A factory is needed because the FOMS address and ports come from configuration. GetValue<int>
// gives 0 for a missing port, and the root provider is passed in.
builder.Services.AddSingleton(services => new SocketManager(
    services.GetRequiredService<ILogger<SocketManager>>(),
    services,
    services.GetRequiredService<ContractInfoService>(),
    configuration["FOMS:Ip"]!,
    configuration.GetValue<int>("FOMS:PlaceOrderPort"),
    configuration.GetValue<int>("FOMS:OrderReportPort")));

builder.Services.AddScoped(services => new IpAddressFilterAttribute(
    configuration["IpSafelist"]!,
    services.GetRequiredService<ILogger<IpAddressFilterAttribute>>()));

builder.Services.AddHttpClient();
// The base address is built when a named client is first created, so a missing URL throws then
// rather than at startup.
builder.Services.AddHttpClient("StrategyCenter", client => client.BaseAddress = new Uri(configuration["StrategyCenter:Url"]!));
builder.Services.AddHttpClient("StrategyCenterFallBack", client => client.BaseAddress = new Uri(configuration["StrategyCenter:FallBackUrl"]!));
builder.Services.AddHttpClient("NotifyApi", client => client.BaseAddress = new Uri($"http://{configuration["Notify:ServerIp"]}/"));
builder.Services.AddMemoryCache();

// Registers every Mapster configuration found in the assembly that holds MappingConfig into the
// global settings.
TypeAdapterConfig.GlobalSettings.Scan(typeof(MappingConfig).Assembly);
builder.Services.AddMapster();

// Only the OrderPlacement database is checked; the e-commerce context is not.
builder.Services.AddHealthChecks().AddDbContextCheck<OrderPlacementDbContext>();

builder.Services.AddScheduler();
// Transient, so each invocation resolves a fresh job instance with its own dependencies.
builder.Services.AddTransient<UpdateInstrumentHotContractJob>();
builder.Services.AddTransient<RefreshTaiwanContractInfosJob>();
builder.Services.AddTransient<RefreshOverseaContractInfosJob>();
builder.Services.AddTransient<ScheduleSettlementRuleJob>();
builder.Services.AddTransient<CheckSubscriptionValidityJob>();
builder.Services.AddTransient<DeactivateAllTradingConditionsJob>();
builder.Services.AddTransient<NotifyExpiringTradingConditionsJob>();
builder.Services.AddTransient<DeactivateExpiredTradingConditionsJob>();

// Issuer, audience and key match what JwtProvider signs with, so its tokens pass; lifetime is
// checked by default.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = configuration["Jwt:Issuer"],
        ValidAudience = configuration["Jwt:Audience"],
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!)),
    });
// Roles come from the role claim; JwtProvider issues Client, so its tokens satisfy
// RequireClientRole only.
builder.Services.AddAuthorizationBuilder()
    .AddPolicy("RequireClientRole", policy => policy.RequireRole("Client"))
    .AddPolicy("RequireAdminRole", policy => policy.RequireRole("Admin"));

// Only the DTOs' own attributes validate: the queries' BindNever IdNumber and a null notify token pass.
builder.Services.AddControllers(options => options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true);

var app = builder.Build();

app.UseCustomForbiddenResponse();
// Authentication must run before authorization so the policies see the user's claims.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

// These steps run in order after the pipeline is configured and before Run, which blocks until
// shutdown.
app.CreateDbIfNotExists()
    .InitialConfigurationHelper()
    .ConfigureCoravelJob()
    .InitialSingletonService();

app.Run();
