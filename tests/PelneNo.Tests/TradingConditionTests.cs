/*
 * Activates, lists and deactivates trading conditions through the client API. Each request body is
 * signed with a fresh self-signed certificate. The tests cover the one-per-strategy rule,
 * ownership on delete, each reason a condition is refused, and how the list endpoint filters by
 * time and sorts. Conditions created here are deactivated before a test ends, so later tests can
 * activate the same strategy again.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using PelneNo.Helpers;
using PelneNo.Models.DTO;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class TradingConditionTests(Service service)
{
    /// <summary>
    /// A condition body signed as the client's bank certificate signs it: a CMS signature over the
    /// fields the service joins, by a certificate whose subject holds the ID number.
    /// </summary>
    internal static object Condition(int strategyId, string symbolRoot, string account = "888-1234567",
        int multiplier = 1, string signerId = "A123456789")
    {
        // The same fixed month goes into both the signed text and the body, so the two agree.
        const string contractMonth = "000000";
        // The signed text joins strategy, root, month, multiplier, account and IP with commas, in
        // this order. For example, strategy 1, MXF and multiplier -2 give
        // 1,MXF,000000,-2,888-1234567,10.0.0.8. The signature verifies only if the service joins
        // the same fields the same way.
        var text = $"{strategyId},{symbolRoot},{contractMonth},{multiplier},{account},10.0.0.8";
        using var rsa = RSA.Create(2048);
        // The certificate is valid from one day back to thirty days ahead, so it holds at the real
        // current time. Its CN is the signer ID, which the refusal row for B223456789 shows is
        // compared with the signed-in client's ID.
        using var certificate = new CertificateRequest($"CN={signerId}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
        // With detached: true the signed text stays out of the encoded message, so the body
        // carries only the signature, the certificate serial and the plain fields.
        var cms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(text)), detached: true);
        cms.ComputeSignature(new CmsSigner(certificate));
        return new
        {
            strategyId, brokerageAccount = account, ipAddress = "10.0.0.8", symbolRoot, contractMonth,
            orderMultiplier = multiplier, signature = Convert.ToBase64String(cms.Encode()), certSeq = certificate.SerialNumber,
        };
    }

    [Fact]
    public async Task ClientActivatesAndDeactivatesAConditionOnce()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());

        // -2 lies within the default multiplier bounds of -3 to 3.
        var created = await client.PostAsJsonAsync("api/client/tradingConditions", Condition(1, "MXF", multiplier: -2));
        var condition = await created.Content.ReadFromJsonAsync<GetTradingConditionDto>();
        Assert.Equal((true, "888", "1234567", "MXF", -2), (condition!.Valid, condition.BranchCode, condition.AccountNumber, condition.SymbolRoot, condition.OrderMultiplier));

        // A second activation for the same strategy is refused even with another root, so a client
        // holds one valid condition per strategy.
        var second = await client.PostAsJsonAsync("api/client/tradingConditions", Condition(1, "TXF"));
        Assert.Equal(HttpStatusCode.Conflict, second.StatusCode);
        Assert.Equal("TradingCondition.AlreadyExists", (await second.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);

        // A different client deleting this ID gets 404, as if the condition did not exist.
        var someoneElse = await service.ClientWith(await service.SignInAsync("B223456789", "pass5678")).DeleteAsync($"api/client/tradingConditions/{condition.Id}");
        Assert.Equal(HttpStatusCode.NotFound, someoneElse.StatusCode);

        var deactivated = await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
        Assert.False((await deactivated.Content.ReadFromJsonAsync<GetTradingConditionDto>())!.Valid);
        // Deactivating an already deactivated condition is a conflict, not a repeated success.
        var again = await client.DeleteAsync($"api/client/tradingConditions/{condition.Id}");
        Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
        Assert.Equal("TradingCondition.AlreadyDeactivated", (await again.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);
    }

    /// <summary>
    /// Each row changes one input from a valid default. The cases are an account not in the token,
    /// multiplier 4 above the maximum 3, multiplier 0, strategy 3 without a subscription, unknown
    /// strategy 9, NQ on strategy 1, and a certificate for another ID. The expected text is
    /// searched for in the raw body, since it may sit in either the title or the detail.
    /// </summary>
    [Theory]
    [InlineData(HttpStatusCode.NotFound, "Client.NotFoundBrokerageAccount", 1, "MXF", "888-9999999", 1, "A123456789")]
    [InlineData(HttpStatusCode.BadRequest, "下單倍數需介於", 1, "MXF", "888-1234567", 4, "A123456789")]
    [InlineData(HttpStatusCode.BadRequest, "下單倍數不可為0", 1, "MXF", "888-1234567", 0, "A123456789")]
    [InlineData(HttpStatusCode.NotFound, "Subscription.NotFound", 3, "MXF", "888-1234567", 1, "A123456789")]
    [InlineData(HttpStatusCode.NotFound, "Strategy.NotFound", 9, "MXF", "888-1234567", 1, "A123456789")]
    [InlineData(HttpStatusCode.BadRequest, "TradingCondition.InvalidSymbolRootAndContractMonth", 1, "NQ", "888-1234567", 1, "A123456789")]
    [InlineData(HttpStatusCode.BadRequest, "憑證不屬於此身分證字號", 1, "MXF", "888-1234567", 1, "B223456789")]
    public async Task RefusalsReachTheClientAsProblems(HttpStatusCode status, string problem, int strategyId, string symbolRoot,
        string account, int multiplier, string signerId)
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());

        var refused = await client.PostAsJsonAsync("api/client/tradingConditions",
            Condition(strategyId, symbolRoot, account, multiplier, signerId));

        Assert.Equal(status, refused.StatusCode);
        Assert.Contains(problem, await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AMalformedAccountIsRefused()
    {
        // The token is built directly so its account claim can be malformed, which sign-in here
        // does not produce.
        var client = service.ClientWith(service.Token("Client", "A123456789", "8888-123"));
        var refused = await client.PostAsJsonAsync("api/client/tradingConditions", Condition(1, "MXF", account: "8888-123"));
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("期貨帳號格式不正確", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ClientListsItsConditionsWithinBoundsAndInOrder()
    {
        await service.ContractListsLoadedAsync();
        var client = service.ClientWith(await service.SignInAsync());
        // Seven fractional digits keep the bound at or below the first condition's activation
        // time.
        var start = DateTimeWrapper.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff");
        var first = await (await client.PostAsJsonAsync("api/client/tradingConditions", Condition(2, "NQ"))).Content.ReadFromJsonAsync<GetTradingConditionDto>();
        await client.DeleteAsync($"api/client/tradingConditions/{first!.Id}");
        var second = await (await client.PostAsJsonAsync("api/client/tradingConditions", Condition(2, "NQ"))).Content.ReadFromJsonAsync<GetTradingConditionDto>();

        async Task<List<long>> ListAsync(string query) =>
            (await client.GetFromJsonAsync<List<GetTradingConditionDto>>($"api/client/tradingConditions?{query}"))!.Select(c => c.Id).ToList();
        // The default order is newest first, sortOrder=asc reverses it, onlyValid drops the
        // deactivated first condition, and an upper bound at start excludes the first condition.
        Assert.Equal([second!.Id, first.Id], await ListAsync($"datetime[gte]={start}"));
        Assert.Equal([first.Id, second.Id], await ListAsync($"datetime[gte]={start}&sortOrder=asc"));
        Assert.Equal([second.Id], await ListAsync($"datetime[gte]={start}&onlyValid=true"));
        Assert.DoesNotContain(first.Id, await ListAsync($"datetime[lte]={start}"));
        Assert.Equal("那指波段", (await client.GetFromJsonAsync<List<GetTradingConditionDto>>("api/client/tradingConditions"))!.First().StrategyDisplayName);

        // Deactivated so that strategy 2 can be activated again by later tests.
        await client.DeleteAsync($"api/client/tradingConditions/{second.Id}");
    }
}
