// Hub stand-in: the hub back end the SDK talks to, which cannot be had here. It serves, over HTTPS
// with the certificate make-cert.sh makes, the gRPC services the SDK calls, the blob REST
// endpoints and applet discovery, over in-memory state seeded from the JSON file named by --seed.
// Start: dotnet run --project stubs/HubServer -- --seed stubs/HubServer/seed.json --urls https://127.0.0.1:5001
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;

namespace HubServer;

public static class Program
{
    public static async Task Main(string[] args)
    {
        await Build(args).RunAsync();
    }

    /// <summary>Builds the stand-in from its arguments: --seed (the seed file) and --urls (where it listens).</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var config = builder.Configuration;
        var certs = Path.Combine(AppContext.BaseDirectory, "certs");
        var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(certs, "hub.crt"), Path.Combine(certs, "hub.key"));
        builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));

        var seedFile = config["seed"] ?? throw new ArgumentException("--seed <file> is required");
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        builder.Services.AddSingleton(new HubStore(seed));
        builder.Services.AddGrpc(o => o.Interceptors.Add<UserInterceptor>());

        var app = builder.Build();
        app.MapGrpcService<SessionsService>();
        app.MapGrpcService<SitesService>();
        app.MapGrpcService<PublishService>();
        app.MapGrpcService<BranchesService>();
        app.MapGrpcService<BlobService>();
        app.MapGrpcService<UsersService>();
        app.MapGrpcService<CheckOutsService>();
        app.MapGrpcService<RolesService>();
        app.MapGrpcService<PermissionsService>();
        app.MapGrpcService<EntityConnections>();
        app.MapGrpcService<HolesService>();
        Rest.Map(app);
        return app;
    }
}
