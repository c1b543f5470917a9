// Stand-in for the cloud table service (Azure Mobile Services style REST tables) behind the game's leaderboard.
// GET /tables/{table}?$filter=<field> gt|lt <number>&$orderby=<field> asc|desc&$top=N lists rows;
// POST /tables/{table} stores a JSON object under a new string id. Rows live in memory only.
// Start: dotnet run --project stubs/LeaderboardServer -- --urls http://127.0.0.1:5080
using System.Globalization;
using System.Text.Json;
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
    string? fField = null, fOp = null; double fValue = 0;
    if (!string.IsNullOrWhiteSpace(filter))
    {
        var p = filter.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length != 3 || (p[1] != "gt" && p[1] != "lt") ||
            !double.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            return Results.BadRequest(new { error = "$filter must be '<field> gt|lt <number>'" });
        (fField, fOp) = (p[0], p[1]);
    }
    string? oField = null; var desc = false;
    if (!string.IsNullOrWhiteSpace(orderby))
    {
        var p = orderby.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length is < 1 or > 2 || (p.Length == 2 && p[1] != "asc" && p[1] != "desc"))
            return Results.BadRequest(new { error = "$orderby must be '<field> [asc|desc]'" });
        (oField, desc) = (p[0], p.Length == 2 && p[1] == "desc");
    }
    int? topN = null;
    if (!string.IsNullOrWhiteSpace(top))
    {
        if (!int.TryParse(top, NumberStyles.None, CultureInfo.InvariantCulture, out var n))
            return Results.BadRequest(new { error = "$top must be a non-negative integer" });
        topN = n;
    }

    lock (gate)
    {
        IEnumerable<JsonObject> rows = tables.TryGetValue(table, out var list) ? list : [];
        if (fField != null)
            rows = rows.Where(r => Number(r[fField]) is double v && (fOp == "gt" ? v > fValue : v < fValue));
        if (oField != null)
        {
            var cmp = Comparer<JsonObject>.Create((a, b) => CompareField(a[oField], b[oField]));
            rows = desc ? rows.OrderDescending(cmp) : rows.Order(cmp);
        }
        if (topN is int t) rows = rows.Take(t);
        return Results.Content(new JsonArray(rows.Select(r => r.DeepClone()).ToArray()).ToJsonString(), "application/json");
    }
});

app.MapPost("/tables/{table}", async (string table, HttpRequest req) =>
{
    JsonObject? row;
    try { row = await JsonNode.ParseAsync(req.Body) as JsonObject; }
    catch (JsonException) { row = null; }
    if (row == null)
        return Results.BadRequest(new { error = "body must be a JSON object" });

    var id = Guid.NewGuid().ToString();
    row["id"] = id;
    string json;
    lock (gate)
    {
        if (!tables.TryGetValue(table, out var list)) tables[table] = list = new List<JsonObject>();
        list.Add(row);
        json = row.ToJsonString();
    }
    req.HttpContext.Response.Headers.Location = $"/tables/{table}/{id}";
    return Results.Content(json, "application/json", statusCode: StatusCodes.Status201Created);
});

app.Run();

// Numeric value of a field, or null when absent / not a number.
static double? Number(JsonNode? n) =>
    n is JsonValue v && v.GetValueKind() == JsonValueKind.Number && v.TryGetValue<double>(out var d) ? d : null;

// Numbers compare numerically, everything else as strings; missing fields sort first (last when desc).
static int CompareField(JsonNode? a, JsonNode? b)
{
    if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
    if (Number(a) is double x && Number(b) is double y) return x.CompareTo(y);
    var sa = a is JsonValue va && va.GetValueKind() == JsonValueKind.String ? va.GetValue<string>() : a.ToJsonString();
    var sb = b is JsonValue vb && vb.GetValueKind() == JsonValueKind.String ? vb.GetValue<string>() : b.ToJsonString();
    return string.CompareOrdinal(sa, sb);
}
