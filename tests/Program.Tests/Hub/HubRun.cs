/*
 * Starts the hub server on a free loopback port for one test, seeded from a JSON file written into
 * a fresh temp folder. It then registers, starts and optionally attaches SDK instances, each in
 * its own subfolder of that temp folder. It keeps every service provider it creates, so
 * DisposeAsync can dispose them before stopping the server. StartAsync must run before SdkAsync or
 * Session, because Url reads the bound address of the running server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrabeNix;
using BrabeNix.NexusSession;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Program.Tests.Hub
{
    // The hub stand-in on a free loopback port, seeded from a temp file, and SDKs registered as
    // examples/Example registers them, each in its own folder.
    sealed class HubRun : IAsyncDisposable
    {
        /// <summary>
        /// Fixed ids written into the seed and used again for sessions and asserts, so tests can
        /// refer to the seeded site, workspace, project, folder and user by constant.
        /// </summary>
        public const string User = "8d0c7d3e-5a1b-4c4e-9f0a-2b6f3c1d9e01", Site = "1f6e2a90-0c55-4b7e-8d2a-4a1c0e7b3f10",
            Workspace = "2a7f3b01-1d66-4c8f-9e3b-5b2d1f8c4a20", Project = "3b804c12-2e77-4d90-8f4c-6c3e2a9d5b30",
            Folder = "4c915d23-3f88-4ea1-904d-7d4f3bae6c40";
        /// <summary>
        /// A new temp folder for each run. The seed file and every SDK's folder live under it.
        /// </summary>
        public string Root { get; } = Directory.CreateTempSubdirectory("hub").FullName;
        /// <summary>
        /// The address the server actually bound to; the port 0 in --urls is resolved only once the
        /// server has started.
        /// </summary>
        public string Url => _app.Urls.First();
        private WebApplication _app;
        private readonly List<ServiceProvider> _providers = new();

        public static async Task<HubRun> StartAsync(string users = null, params string[] args)
        {
            var run = new HubRun();
            var seed = Path.Combine(run.Root, "seed.json");
            // Without a users list, the seed holds only User, with no name or grants. There is
            // always one site holding one workspace, one project and one folder named Maps.
            File.WriteAllText(seed, $$"""
                {"users":{{users ?? "[{\"id\":\"" + User + "\"}]"}},"sites":[{"id":"{{Site}}","name":"Site","workspaces":[{"id":"{{Workspace}}","name":"Work",
                "projects":[{"id":"{{Project}}","name":"Proj","folders":[{"id":"{{Folder}}","name":"Maps"}]}]}]}]}
                """);
            // Port 0 lets the system pick a free port. The caller's arguments are appended after
            // these defaults.
            run._app = HubServer.Program.Build(new[] { "--seed", seed, "--urls", "https://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning" }.Concat(args).ToArray());
            await run._app.StartAsync();
            return run;
        }

        public SessionParams Session(string url = null) =>
            new() { ConnectionPoint = url ?? Url, SiteId = Site, WorkspaceId = Workspace, ProjectId = Project };

        /// <summary>
        /// Registers an SDK in its own subfolder, signs in when asked, and attaches the seeded
        /// project unless attach is false. The provider is kept so it is disposed with the run.
        /// </summary>
        public async Task<(ServiceProvider Provider, IBrabeNixService Sdk)> SdkAsync(string name, bool attach = true, bool signIn = true, string user = User)
        {
            var provider = HubCommand.Register(Url, user, Path.Combine(Root, name));
            _providers.Add(provider);
            var sdk = await HubCommand.StartAsync(provider, signIn);
            if (attach)
            {
                await HubCommand.AttachAsync(provider, Session());
            }
            return (provider, sdk);
        }

        // Writes a project file of an SDK folder, with a fixed age in hours.
        public string Write(string name, string path, string text, int hoursAgo)
        {
            var file = Path.Combine(Root, name, "data", path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            // Dates the file from a fixed instant rather than the clock, so hoursAgo = 3 always
            // gives the same write time, three hours before that instant.
            File.SetLastWriteTimeUtc(file, new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc).AddHours(-hoursAgo));
            return file;
        }

        /// <summary>
        /// Disposes the providers first, because they hold connections to the server that is
        /// disposed last.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            foreach (var provider in _providers)
            {
                await provider.DisposeAsync();
            }
            await _app.DisposeAsync();
        }
    }
}
