// Stand-in for the cloud table service (Azure Mobile Services style REST tables) behind the game's leaderboard.
// GET /tables/{table}?$filter=<field> gt|lt <number>&$orderby=<field> asc|desc&$top=N lists rows;
// POST /tables/{table} stores a JSON object under a new string id. Rows live in memory only.
// Start: dotnet run --project stubs/LeaderboardServer -- --urls http://127.0.0.1:5080
using System.Globalization;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");

var app = builder.Build();
var tables = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
var gate = new object();

app.MapGet("/tables/{table}", (string table, HttpRequest req) =>
{
    string? filter = req.Query["$filter"], orderby = req.Query["$orderby"], top = req.Query["$top"];
    lock (gate)
    {
        IEnumerable<JsonObject> rows = tables.TryGetValue(table, out var list) ? list : [];
        if (!string.IsNullOrEmpty(filter))
        {
            var p = filter.Split(' ');
            double limit = double.Parse(p[2], CultureInfo.InvariantCulture);
            rows = rows.Where(r => p[1] == "gt" ? Number(r, p[0]) > limit : Number(r, p[0]) < limit);
        }
        if (!string.IsNullOrEmpty(orderby))
        {
            var p = orderby.Split(' ');
            rows = p[1] == "desc" ? rows.OrderByDescending(r => Number(r, p[0])) : rows.OrderBy(r => Number(r, p[0]));
        }
        if (!string.IsNullOrEmpty(top)) rows = rows.Take(int.Parse(top, CultureInfo.InvariantCulture));
        return Results.Content(new JsonArray(rows.Select(r => r.DeepClone()).ToArray()).ToJsonString(), "application/json");
    }
});

app.MapPost("/tables/{table}", async (string table, HttpRequest req) =>
{
    var row = (JsonObject)(await JsonNode.ParseAsync(req.Body))!;
    row["id"] = Guid.NewGuid().ToString();
    lock (gate)
    {
        if (!tables.TryGetValue(table, out var list)) tables[table] = list = new List<JsonObject>();
        list.Add(row);
        return Results.Content(row.ToJsonString(), "application/json", statusCode: StatusCodes.Status201Created);
    }
});

app.Run();

// A row's number field.
static double Number(JsonObject row, string field) => row[field]!.GetValue<double>();
