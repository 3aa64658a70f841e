/*
 * Starts the real HTTP host in memory on its own SQLite file, with one configured user "clerk"
 * holding a single permission. It checks the request pipeline end to end: X-User authentication,
 * permission denial, the download-token flow, validation errors and not-found mapping, each read
 * from the JSON error body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Zaltavan.FM;

public class HostTests
{
    [Fact]
    public async Task Host_signs_in_authorizes_and_maps_errors()
    {
        var databasePath = Path.Combine(Path.GetTempPath(), $"zaltavan-fm-host-{Guid.NewGuid():N}.db");
        await using var factory = new WebApplicationFactory<FMHttpApiHostModule>().WithWebHostBuilder(builder => builder
            .UseSetting("ConnectionStrings:Default", $"Data Source={databasePath}")
            .UseSetting("Users:1:UserName", "clerk")
            .UseSetting("Users:1:Permissions:0", "FM.Statements"));
        var client = factory.CreateClient();

        async Task<HttpResponseMessage> Post(string path, string? user, object body)
        {
            // Every call is a POST to /api/fm/ plus the path, with a JSON body.
            var request = new HttpRequestMessage(HttpMethod.Post, "/api/fm/" + path) { Content = JsonContent.Create(body) };
            if (user != null)
            {
                // The user name travels in the X-User header, which is left out for anonymous
                // calls.
                request.Headers.Add("X-User", user);
            }

            return await client.SendAsync(request);
        }

        async Task<string> ErrorMessage(HttpResponseMessage response)
        {
            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            return json.RootElement.GetProperty("error").GetProperty("message").GetString()!;
        }

        // Both a missing header and an unknown user get 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await Post("PaymentMethod/GetList", null, new { })).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await Post("PaymentMethod/GetList", "stranger", new { })).StatusCode);

        // The clerk holds FM.Statements but not FM.Statements.AccountChecking, so the request is
        // refused with 403 and the message names the missing permission.
        var forbidden = await Post("Statement/UpdateResult", "clerk", new { id = Guid.NewGuid(), input = new { statementResult = 1 } });
        Assert.Equal(HttpStatusCode.Forbidden, forbidden.StatusCode);
        Assert.Contains("FM.Statements.AccountChecking", await ErrorMessage(forbidden));

        // An admin obtains a download token, which then authorizes the Excel download with no
        // X-User header.
        var token = await (await Post("Attachments/GetDownloadToken", "admin", new { })).Content.ReadFromJsonAsync<JsonElement>();
        var excel = await Post("Attachments/GetListAsExcelFile", null, new { input = new { downloadToken = token.GetProperty("token").GetString() } });
        Assert.Equal(HttpStatusCode.OK, excel.StatusCode);
        Assert.Equal("Attachments.xlsx", excel.Content.Headers.ContentDisposition!.FileName);
        // An unknown token gets 403.
        Assert.Equal(HttpStatusCode.Forbidden, (await Post("Attachments/GetListAsExcelFile", null, new { input = new { downloadToken = "wrong" } })).StatusCode);

        // A mapping create without an account book fails model validation with 400.
        var badRequest = await Post("AccountBookChargeItemMappings/Create", "admin", new { input = new { chargeItemId = Guid.NewGuid() } });
        Assert.Equal(HttpStatusCode.BadRequest, badRequest.StatusCode);
        Assert.Equal("The Account book field is required.", await ErrorMessage(badRequest));

        // An unknown id returns 404, with the entity name in the message.
        var notFound = await Post("PaymentMethod/Get", "admin", new { id = Guid.NewGuid() });
        Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
        Assert.Contains("PaymentMethod", await ErrorMessage(notFound));
    }
}
