/*
 * Checks the two-step sign-in through the middle platform and the client record it leads to. Login
 * yields a trust sequence, and the check exchanges it for a JWT whose claims carry the ID number,
 * the accounts and the client IP. A wrong password is refused, and so is a trust sequence
 * presented for a different ID number. A signed-in client reads and patches its own record.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.JsonWebTokens;
using PelneNo.Models.DTO;
using PelneNo.Models.POJO;

namespace PelneNo.Tests;

[Collection(nameof(Service))]
public class SignInTests(Service service)
{
    [Fact]
    public async Task TheTrustSequenceFromLoginGivesATokenWithTheClientsAccounts()
    {
        var token = new JsonWebToken(await service.SignInAsync());

        // The name claim is matched by suffix, so the long URI form of ClaimTypes.Name also
        // matches.
        Assert.Equal("A123456789", token.Claims.Single(c => c.Type.EndsWith("/name")).Value);
        // Each account is its own brokerageAccount claim, written as branch-account, and the two
        // must appear in this order.
        Assert.Equal(["888-1234567", "888-7654321"], token.Claims.Where(c => c.Type == "brokerageAccount").Select(c => c.Value));
        Assert.Equal("10.0.0.8", token.GetClaim("IpAddress").Value);
    }

    [Fact]
    public async Task AWrongPasswordAndAnotherClientsTrustSequenceAreRefused()
    {
        var wrongPassword = await service.CreateClient().PostAsJsonAsync("api/kgicli/sso/login", new { account = "A123456789", password = "nope", clientIp = "10.0.0.8" });
        Assert.Equal(HttpStatusCode.Unauthorized, wrongPassword.StatusCode);
        Assert.Equal("密碼錯誤", (await wrongPassword.Content.ReadFromJsonAsync<ProblemDetails>())!.Detail);

        // A trust sequence issued for B223456789 is then sent with A123456789's ID number, so the
        // check must tie the sequence to the ID it was issued for.
        var login = await service.CreateClient().PostAsJsonAsync("api/kgicli/sso/login", new { account = "B223456789", password = "pass5678", clientIp = "10.0.0.9" });
        var trust = await login.Content.ReadFromJsonAsync<SsoTrustGetResponse>();
        var otherId = await service.CreateClient().PostAsJsonAsync("api/kgicli/sso/check",
            new { idNumber = "A123456789", clientIp = "10.0.0.9", originServer = trust!.OriginServer, trustSequence = trust.TrustSequence });
        Assert.Equal(HttpStatusCode.Unauthorized, otherId.StatusCode);
        Assert.Equal("Sso.InvalidTrustSequence", (await otherId.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);
    }

    [Fact]
    public async Task TheSignedInClientGetsAndUpdatesItsOwnRecord()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await service.CreateClient().GetAsync("api/client")).StatusCode);

        var client = service.ClientWith(await service.SignInAsync("B223456789", "pass5678"));
        var created = await client.GetFromJsonAsync<GetClientDto>("api/client");
        // The record belongs to the signed-in ID, starts with no notify token and lists only that
        // client's one account.
        Assert.Equal(("B223456789", null), (created!.IDNumber, created.LineNotifyToken));
        Assert.Equal(["802-2345678"], created.BrokerageAccounts);

        // The token is sent with spaces around it; both the patch reply and a fresh read show it
        // trimmed, so the trimmed value is what is stored.
        var updated = await client.PatchAsJsonAsync("api/client", new { lineNotifyToken = " line-token " });
        Assert.Equal("line-token", (await updated.Content.ReadFromJsonAsync<GetClientDto>())!.LineNotifyToken);
        Assert.Equal("line-token", (await client.GetFromJsonAsync<GetClientDto>("api/client"))!.LineNotifyToken);
    }
}
