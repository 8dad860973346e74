// Stand-in servers for what the service reaches over the network and these machines lack: the quote
// server (contract XML files on port 8080), the strategy center API (answers from
// Data/strategies.json, records hot-month and settlement posts), the notify API (checks the
// sequence/tokenID headers against its key and prints each push), the VA server (verifies a CMS
// signature over the text, signed by the certificate of the given serial number whose subject holds
// the ID number), FOMS (Foms.cs) and the e-commerce database (a
// SQLite file with viw_order, made from Data/eCommerce.seed.sql when missing). Ports and the key are
// in servers.json beside this file; command-line arguments override them.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace StandIns;

public static class Servers
{
    /// <summary>
    /// Pushes the notify API accepted, oldest first.
    /// </summary>
    public static readonly ConcurrentQueue<Push> Pushes = new();

    /// <summary>
    /// Hot contract months the strategy center was sent, as (symbol root, month).
    /// </summary>
    public static readonly ConcurrentQueue<(string SymbolRoot, string ContractMonth)> HotMonths = new();

    /// <summary>
    /// Settlement rules the strategy center was sent, as posted.
    /// </summary>
    public static readonly ConcurrentQueue<JsonElement> SettlementRules = new();

    private static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

    public static Task Main(string[] args) => Build(args).RunAsync();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var settings = builder.Configuration;
        settings.AddJsonFile("servers.json").AddCommandLine(args);
        ECommerceDatabase.EnsureCreated(settings["ECommerceDb"]!);

        var app = builder.Build();
        string Listen(string portSetting)
        {
            var port = settings[portSetting];
            app.Urls.Add($"http://127.0.0.1:{port}");
            return $"*:{port}";
        }

        var quote = Listen("QuotePort");
        app.MapGet("/Quote/{file}", (string file) =>
        {
            var path = Path.Combine(DataFolder, "Quote", Path.GetFileName(file));
            return File.Exists(path) ? Results.File(path, "application/xml") : Results.NotFound();
        }).RequireHost(quote);

        var strategyCenter = Listen("StrategyCenterPort");
        app.MapGet("/api/strategies/position", (string strategyIds) =>
        {
            var ids = strategyIds.Split(',').Select(int.Parse).ToHashSet();
            var strategies = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "strategies.json")))!.AsArray();
            var found = strategies.Where(s => ids.Contains((int)s!["strategy"]!["id"]!)).Select(s => s!.DeepClone());
            return Results.Content(new JsonArray([.. found]).ToJsonString(), "application/json");
        }).RequireHost(strategyCenter);
        app.MapPatch("/api/instruments/{symbolRoot}", (string symbolRoot, JsonElement body) =>
        {
            var month = body.GetProperty("currentContractMonth").GetString()!;
            HotMonths.Enqueue((symbolRoot, month));
            Console.WriteLine($"[strategy center] hot month {symbolRoot} {month}");
            return Results.Ok();
        }).RequireHost(strategyCenter);
        app.MapPost("/api/contractSettlementRules", (JsonElement body) =>
        {
            SettlementRules.Enqueue(body);
            Console.WriteLine($"[strategy center] settlement rule {body}");
            return Results.Ok();
        }).RequireHost(strategyCenter);

        var notify = Listen("NotifyPort");
        var notifyKey = settings["NotifyApiKey"]!;
        app.MapPost("/backend/PushServerPrivateSend", (HttpRequest request, JsonElement body) =>
        {
            var sequence = request.Headers["sequence"].ToString();
            if (request.Headers["tokenID"].ToString() != NotifyToken(sequence, notifyKey))
            {
                return Results.Unauthorized();
            }
            var data = body.GetProperty("data");
            var push = new Push(data.GetProperty("IDNumber").GetString()!, data.GetProperty("Title1").GetString()!, data.GetProperty("Front3").GetString()!);
            Pushes.Enqueue(push);
            Console.WriteLine($"[notify] {push.IdNumber} {push.Title}\n{push.Content}");
            return Results.Ok();
        }).RequireHost(notify);

        Foms.Start(int.Parse(settings["FomsPlaceOrderPort"]!), int.Parse(settings["FomsOrderReportPort"]!));

        var va = Listen("VaPort");
        app.MapPost("/", (JsonElement body) =>
        {
            var (valid, message) = VerifySignature(
                body.GetProperty("signature").GetString()!,
                body.GetProperty("originalText").GetString()!,
                body.GetProperty("idNumber").GetString()!,
                body.GetProperty("certSeq").GetString()!);
            Console.WriteLine($"[va] {body.GetProperty("idNumber")} {message}");
            return Results.Ok(new { valid, message });
        }).RequireHost(va);

        return app;
    }

    /// <summary>
    /// Accepts a base64 CMS signature, attached or detached, over the UTF-8 text, whose signer
    /// certificate has the serial number certSeq and a subject holding the ID number.
    /// </summary>
    private static (bool, string) VerifySignature(string signature, string originalText, string idNumber, string certSeq)
    {
        var text = Encoding.UTF8.GetBytes(originalText);
        var cms = new SignedCms(new ContentInfo(text), detached: true);
        try
        {
            cms.Decode(Convert.FromBase64String(signature));
        }
        catch (Exception exception) when (exception is FormatException or CryptographicException)
        {
            return (false, "簽章格式錯誤");
        }

        if (!cms.ContentInfo.Content.SequenceEqual(text))
        {
            return (false, "簽章內容與原文不符");
        }
        try
        {
            cms.CheckSignature(verifySignatureOnly: true);
        }
        catch (CryptographicException)
        {
            return (false, "簽章驗證失敗");
        }

        var certificate = cms.SignerInfos[0].Certificate!;
        if (!certificate.SerialNumber.TrimStart('0').Equals(certSeq.TrimStart('0'), StringComparison.OrdinalIgnoreCase))
        {
            return (false, "憑證序號不符");
        }
        return certificate.Subject.Contains(idNumber, StringComparison.OrdinalIgnoreCase)
            ? (true, "驗證成功")
            : (false, "憑證不屬於此身分證字號");
    }

    /// <summary>
    /// The token a caller holding the key sends with the sequence: the key's length, the key and
    /// the sequence interleaved character by character, the sequence's length, in base64.
    /// </summary>
    private static string NotifyToken(string sequence, string key)
    {
        var interleaved = new StringBuilder();
        for (var i = 0; i < Math.Max(key.Length, sequence.Length); i++)
        {
            if (i < key.Length) interleaved.Append(key[i]);
            if (i < sequence.Length) interleaved.Append(sequence[i]);
        }
        var text = $"{key.Length:D2}{interleaved}{sequence.Length:D2}";
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }
}

public sealed record Push(string IdNumber, string Title, string Content);

public static class ECommerceDatabase
{
    /// <summary>
    /// Creates the SQLite file from the seed when it does not exist yet.
    /// </summary>
    public static void EnsureCreated(string path)
    {
        if (File.Exists(path))
        {
            return;
        }
        using var connection = new SqliteConnection($"Data Source={path}");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "eCommerce.seed.sql"));
        command.ExecuteNonQuery();
    }
}
