// Hub stand-in: the in-memory state: users, blobs and check-outs here; entities, event
// connections and drillhole states in their own files.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;

namespace HubServer;

public partial class HubStore
{
    private readonly object _lock = new();
    public Dictionary<string, SeedUser> Users { get; }
    public ConcurrentDictionary<string, byte[]> Blobs { get; } = new();
    public Dictionary<string, Hub.Api.Mm.V1.CheckOut.CheckOut> CheckOuts { get; } = new();

    public HubStore(Seed seed)
    {
        Users = seed.Users.ToDictionary(u => u.Id);
        SeedTree(seed);
    }

    /// <summary>
    /// The user named by a "Bearer header.payload.signature" token's payload ("sub"), or null
    /// when there is no token or the user is not in the seed.
    /// </summary>
    public SeedUser UserFromAuthorization(string authorization)
    {
        var parts = authorization?.StartsWith("Bearer ") == true ? authorization.Substring(7).Split('.') : null;
        if (parts == null || parts.Length < 2)
        {
            return null;
        }
        try
        {
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            using var json = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return Users.GetValueOrDefault(json.RootElement.GetProperty("sub").GetString() ?? "");
        }
        catch (Exception e) when (e is FormatException or JsonException or KeyNotFoundException)
        {
            return null;
        }
    }
}
