/*
 * Exercises the instruments endpoints over HTTP against the shared Service host. An admin token
 * creates, patches and deletes an instrument. A duplicate root or an unknown root comes back as
 * problem details whose title is the error code. Writes without a token, or with a Client role,
 * are refused. Each test builds its own HttpClient from the fixture, so only the database is
 * shared between tests.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc;
using PelneNo.Models.DTO;

namespace PelneNo.Tests;

/// <summary>
/// Shares one Service instance with every class in this collection, so an instrument left behind
/// here would be seen by the other test classes.
/// </summary>
[Collection(nameof(Service))]
public class InstrumentTests(Service service)
{
    [Fact]
    public async Task AdminCreatesUpdatesAndDeletesAnInstrument()
    {
        var admin = service.ClientWith(service.Token("Admin"));

        // EXF is not among the seeded roots, so the create succeeds; the test deletes it again so
        // the shared database ends as it began.
        var created = await admin.PostAsJsonAsync("api/instruments", new { symbolRoot = "EXF", tradableSymbolRoots = new[] { "EXF" } });
        Assert.Equal(HttpStatusCode.OK, created.StatusCode);
        var listed = await admin.GetFromJsonAsync<List<GetInstrumentDto>>("api/instruments");
        Assert.Contains(listed!, i => i.SymbolRoot == "EXF");

        // The response must list exactly EXF then TXF, in the order sent.
        var updated = await admin.PatchAsJsonAsync("api/instruments/EXF", new { tradableSymbolRoots = new[] { "EXF", "TXF" } });
        Assert.Equal(["EXF", "TXF"], (await updated.Content.ReadFromJsonAsync<GetInstrumentDto>())!.TradableSymbolRoots);

        var deleted = await admin.DeleteAsync("api/instruments/EXF");
        Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
        listed = await admin.GetFromJsonAsync<List<GetInstrumentDto>>("api/instruments");
        Assert.DoesNotContain(listed!, i => i.SymbolRoot == "EXF");
    }

    [Fact]
    public async Task DuplicateAndUnknownSymbolRootsAreRefusedAsProblems()
    {
        var admin = service.ClientWith(service.Token("Admin"));

        // TXF is already in the database, so a second create answers 409 with the error code as
        // the problem title.
        var duplicate = await admin.PostAsJsonAsync("api/instruments", new { symbolRoot = "TXF", tradableSymbolRoots = new[] { "TXF" } });
        Assert.Equal(HttpStatusCode.Conflict, duplicate.StatusCode);
        Assert.Equal("Instrument.AlreadyExists", (await duplicate.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);

        // ZZZ is never created, so both the update and the delete must answer 404 with the same
        // problem title.
        var unknownUpdate = await admin.PatchAsJsonAsync("api/instruments/ZZZ", new { tradableSymbolRoots = new[] { "ZZZ" } });
        var unknownDelete = await admin.DeleteAsync("api/instruments/ZZZ");
        foreach (var response in new[] { unknownUpdate, unknownDelete })
        {
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Equal("Instrument.NotFound", (await response.Content.ReadFromJsonAsync<ProblemDetails>())!.Title);
        }
    }

    [Fact]
    public async Task WritesNeedAnAdminToken()
    {
        var body = new { symbolRoot = "EXF", tradableSymbolRoots = new[] { "EXF" } };

        // With no bearer header the answer is 401, while a valid token without the Admin role gets
        // 403; the 403 body is still problem details naming the request path.
        var anonymous = await service.CreateClient().PostAsJsonAsync("api/instruments", body);
        Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);

        var client = await service.ClientWith(service.Token("Client")).PostAsJsonAsync("api/instruments", body);
        Assert.Equal(HttpStatusCode.Forbidden, client.StatusCode);
        var problem = await client.Content.ReadFromJsonAsync<ProblemDetails>();
        Assert.Equal(403, problem!.Status);
        Assert.Equal("/api/instruments", problem.Instance);
    }
}
