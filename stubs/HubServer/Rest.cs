// Hub stand-in: the blob REST endpoints (upload, download).
namespace HubServer;

public static class Rest
{
    public static void Map(WebApplication app)
    {
        var store = app.Services.GetRequiredService<HubStore>();
        app.MapPost("/blob/{siteId}/upload", async (HttpRequest request) =>
        {
            if (store.UserFromAuthorization(request.Headers.Authorization) == null)
            {
                return Results.Unauthorized();
            }
            var blobId = request.Headers["Nexus-Blobid"].ToString();
            if (blobId == "")
            {
                return Results.BadRequest("Nexus-Blobid missing");
            }
            using var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            store.Blobs[blobId] = body.ToArray();
            return Results.Ok();
        });
        app.MapGet("/blob/{siteId}/download", (HttpRequest request) =>
        {
            if (store.UserFromAuthorization(request.Headers.Authorization) == null)
            {
                return Results.Unauthorized();
            }
            return store.Blobs.TryGetValue(request.Headers["Nexus-Blobid"].ToString(), out var data)
                ? Results.Bytes(data, "application/octet-stream")
                : Results.NotFound();
        });
    }
}
