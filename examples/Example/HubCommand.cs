using BrabeNix;
using BrabeNix.Authentication;
using BrabeNix.Authentication.StandIn;
using BrabeNix.DependencyInjection;
using BrabeNix.NexusSession;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// `hub &lt;hub url&gt; &lt;user id&gt; &lt;site id&gt; &lt;workspace id&gt; &lt;project id&gt; &lt;file&gt;`: signs in
/// through the sign-in stand-in, attaches the project on the hub, lists the workspace's projects
/// and pushes the file.
/// </summary>
public static class HubCommand
{
    public static async Task RunAsync(string[] args)
    {
        var (hubUrl, userId, siteId, workspaceId, projectId, file) = (args[0], args[1], args[2], args[3], args[4], args[5]);
        var folder = Path.Combine(Path.GetTempPath(), "hub-example");
        await using var provider = Register(hubUrl, userId, folder);
        var sdk = await StartAsync(provider);
        var status = await AttachAsync(provider, new SessionParams { ConnectionPoint = hubUrl, SiteId = siteId, WorkspaceId = workspaceId, ProjectId = projectId });
        if (!status.IsConnected)
        {
            Console.WriteLine($"could not connect to the hub at {hubUrl}");
            return;
        }

        foreach (var project in await sdk.GetProjectsAsync(Guid.Parse(workspaceId)))
        {
            Console.WriteLine($"project {project.Id} {project.Name}");
        }
        var name = Path.GetFileName(file);
        File.Copy(file, Path.Combine(folder, "data", name), true);
        var (entityId, versionId) = await sdk.PushAsync(name, ObjectType.File, null);
        Console.WriteLine($"pushed {name}: entity {entityId}, version {versionId}");
    }

    /// <summary>
    /// Registers the SDK as a host does: storage folders under <paramref name="folder"/>, applet
    /// discovery at the hub, SQLite entity links, notifications, Excel drillhole
    /// workbooks (config/drillholes), SQLite app-specific datasets and the sign-in stand-in for
    /// <paramref name="userId"/>.
    /// </summary>
    public static ServiceProvider Register(string hubUrl, string userId, string folder)
    {
        var services = new ServiceCollection();
        services.UseStorageConfiguration(Path.Combine(folder, "config"), Path.Combine(folder, "data"), Path.Combine(folder, "temp"));
        foreach (var path in new[] { "config", "data", "temp", Path.Combine("config", "drillholes") })
        {
            Directory.CreateDirectory(Path.Combine(folder, path));
        }
        services.UseLocalDataHubEnvironment(hubUrl);
        services.AddSingleton<IAuthenticationService>(new StandInAuthenticationService(
            new StandInAuthenticationSettings { UserId = userId, Username = "Example user" }));
        // The Excel reader needs the legacy code pages, which .NET (not .NET Framework) leaves to the host.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        services.UseBrabeNix().WithSqliteProjectContentService(Path.Combine(folder, "config", "links.db"))
            .WithNotificationsService().WithExcelDrillholeEntryServices()
            .WithSqliteAppSpecificEntryServices(Path.Combine(folder, "config", "appdata.db"));
        return services.BuildServiceProvider();
    }

    /// <summary>Signs in (unless told not to), then starts every startable service of the SDK.</summary>
    public static async Task<IBrabeNixService> StartAsync(IServiceProvider provider, bool signIn = true)
    {
        var authentication = provider.GetRequiredService<IAuthenticationService>();
        await authentication.StartAsync();
        if (signIn)
        {
            await authentication.LoginAsync();
        }
        foreach (var startable in provider.GetServices<IStartable>())
        {
            await startable.StartAsync();
        }
        return provider.GetRequiredService<IBrabeNixService>();
    }

    /// <summary>Sets the session and waits until the SDK has connected and attached it.</summary>
    public static async Task<BrabeNixStatus> AttachAsync(IServiceProvider provider, SessionParams session)
    {
        var sdk = provider.GetRequiredService<IBrabeNixService>();
        var sessionService = provider.GetRequiredService<ISessionService>();
        // An unchanged session raises no event: the SDK attached it when it started.
        if (sessionService.SessionParams.Equals(session))
        {
            return sdk.GetStatus();
        }
        var attached = new TaskCompletionSource<BrabeNixStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
        EventHandler<NexusStatusChangedEventArgs> handler = (_, e) =>
        {
            if (e.BrabeNixStatus.Project != null || !e.BrabeNixStatus.IsConnected)
            {
                attached.TrySetResult(e.BrabeNixStatus);
            }
        };
        sdk.IntegrationStatusChanged += handler;
        sessionService.SetSessionParams(session);
        var status = await attached.Task.WaitAsync(TimeSpan.FromSeconds(30));
        sdk.IntegrationStatusChanged -= handler;
        return status;
    }
}
