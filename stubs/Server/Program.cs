// Stand-in for the game's leaderboard and cross-promotion servers: a small web program on 127.0.0.1.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:PORT
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Server;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
WebApplication app = builder.Build();

Leaderboard leaderboard = new Leaderboard();
CrossPromotion cross = new CrossPromotion();

// Leaderboard: the paths GameConfigs' LoginLeaderBoardUrl, UpdateUserDataUrl and GetEachSongRankingUrl end with.
app.MapPost("/login", async (HttpRequest request) => Answer(leaderboard.Sync(await ReadJson(request))));
app.MapPost("/updateUserData", async (HttpRequest request) => Answer(leaderboard.Sync(await ReadJson(request))));
app.MapPost("/getEachSongRanking", async (HttpRequest request) => Answer(leaderboard.Ranking(await ReadJson(request))));

// Cross promotion: the setting (crossSettingLink), its media, and the reports sent to server_link.
app.MapGet("/cross/setting", (HttpRequest request) => Answer(cross.Setting(BaseUrl(request), request.Query["type"], request.Query["items"])));
app.MapGet("/cross/image/{name}.png", (string name) => Results.Bytes(CrossPromotion.BlankPng, "image/png"));
app.MapGet("/cross/video/{name}.mp4", (string name) => Results.Bytes(CrossPromotion.BlankVideo, "video/mp4"));
app.MapPost("/cross/addInstalled", async (HttpRequest request) => Answer(cross.AddInstalled(await ReadText(request))));
app.MapPost("/cross/addInteraction", async (HttpRequest request) => Answer(cross.AddInteraction(await ReadText(request))));
app.MapGet("/reports", () => Answer(cross.Reports()));

app.Run();

static async Task<string> ReadText(HttpRequest request)
{
    using (StreamReader reader = new StreamReader(request.Body))
    {
        return await reader.ReadToEndAsync();
    }
}

static async Task<JsonNode> ReadJson(HttpRequest request)
{
    return JsonNode.Parse(await ReadText(request));
}

static string BaseUrl(HttpRequest request)
{
    return request.Scheme + "://" + request.Host.Value + "/";
}

static IResult Answer(JsonNode body)
{
    return Results.Text(body.ToJsonString(), "application/json");
}
