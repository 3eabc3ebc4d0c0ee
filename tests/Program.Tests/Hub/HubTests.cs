/*
 * Runs a hub server and SDK instances against it, covering sign-in, browsing the seeded hierarchy
 * and adding to a folder. It also checks pushing and pulling files, folders and blobs between two
 * SDK folders, tracking a linked file's local and remote changes, and the applet bridge. The last
 * test covers refusals: no sign-in, no session, an unknown entity and a hub that is not running.
 * Every test gets its own HubRun, so projects, files and blobs never leak from one test to
 * another.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrabeNix;
using BrabeNix.BlobTransfer;
using BrabeNix.NexusBackendComms;
using BrabeNix.ProjectContent;
using Hub.Api.Mm.V1;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Hub
{
    public class HubTests
    {
        [Fact]
        public async Task SignsInConnectsAttachesAndDetaches()
        {
            await using var hub = await HubRun.StartAsync();
            var (_, sdk) = await hub.SdkAsync("a");

            var status = sdk.GetStatus();
            Assert.True(status.IsConnected && status.IsProjectAttached);
            // The names come from the HubRun seed: site Site, workspace Work, project Proj.
            Assert.Equal(("Site", "Work", "Proj"), (status.Tenancy.Name, status.Workspace.Name, status.Project.Name));

            // Unlinking the project also leaves the SDK disconnected, not just detached.
            await sdk.UnlinkProjectAsync();
            status = sdk.GetStatus();
            Assert.False(status.IsConnected || status.IsProjectAttached);
        }

        [Fact]
        public async Task BrowsesTenanciesWorkspacesProjectsAndFolders()
        {
            await using var hub = await HubRun.StartAsync();
            var (_, sdk) = await hub.SdkAsync("a");

            // Assert.Single also checks that the seed gives exactly one tenancy and exactly one
            // workspace in it.
            var workspace = Assert.Single(await sdk.GetWorkspacesAsync(Assert.Single(await sdk.GetTenanciesAsync()).Id));
            var project = Assert.Single(await sdk.GetProjectsAsync(workspace.Id));
            // The root folder of the project holds one entry: the seeded Maps folder.
            var entry = Assert.Single((await sdk.GetFolderContentAsync((await sdk.GetProjectRootFolderAsync(project.Id)).Id)).Entries);
            Assert.Equal(("Proj", HubRun.Folder, "Maps"), (project.Name, entry.EntityId, entry.Name));
            var described = await sdk.DescribeObjectsAsync(new[] { Guid.Parse(HubRun.Folder), project.Id });
            Assert.Equal("Maps", Assert.Single(described.Folders).Name);
        }

        [Fact]
        public async Task AddsAnEntityToAFolderOnceAndRefusesADuplicateName()
        {
            await using var hub = await HubRun.StartAsync();
            var (_, sdk) = await hub.SdkAsync("a");
            var (folder, entity) = (Guid.Parse(HubRun.Folder), Guid.NewGuid());
            Assert.True(await sdk.AddToFolderAsync(folder, entity, "Plan"));
            // Adding the same entity a second time, even under another name, answers false instead
            // of throwing.
            Assert.False(await sdk.AddToFolderAsync(folder, entity, "Other"));
            // A new entity whose name differs from Plan only by case is refused with an exception,
            // so names clash regardless of case.
            await Assert.ThrowsAnyAsync<Exception>(() => sdk.AddToFolderAsync(folder, Guid.NewGuid(), "plan"));
            var added = Assert.Single((await sdk.GetFolderContentAsync(folder, true)).Entries);
            // Only the first add shows in the folder, under its first name.
            Assert.Equal((entity.ToString(), "Plan"), (added.EntityId, added.Name));
        }

        [Fact]
        public async Task PushedFileAndStagedFolderArriveInAnotherProject()
        {
            await using var hub = await HubRun.StartAsync();
            var (pa, a) = await hub.SdkAsync("a");
            var (pb, b) = await hub.SdkAsync("b");
            hub.Write("a", "plan.txt", "plan", 1);
            hub.Write("a", "docs/note.txt", "note", 1);

            // The version id from the push must match the version that b pulls with the entity id
            // alone.
            var (entityId, versionId) = await a.PushAsync("plan.txt", ObjectType.File, null);
            Assert.Equal(versionId, await b.PullAsync("plan.txt", entityId));
            Assert.Equal("plan", File.ReadAllText(Path.Combine(hub.Root, "b", "data", "plan.txt")));

            // Folders go up through the stage (no content service pushes one) and come down as a tree.
            var content = pa.GetRequiredService<IProjectContentService>();
            // Staging the docs folder gives two staged entries, the folder and the one file under
            // it.
            await content.StageProjectEntryAsync("docs");
            Assert.Equal(2, (await content.GetStagedEntriesAsync()).Count());
            await content.PublishStageAsync();
            var folder = (await content.GetEntriesTrackedReferencesAsync())["docs"];
            // Linking b's docs path to the published folder entity pulls the whole tree, including
            // note.txt.
            await pb.GetRequiredService<IProjectContentService>().AssociateEntityAsync("docs", new Reference { EntityId = folder.EntityId });
            Assert.Equal("note", File.ReadAllText(Path.Combine(hub.Root, "b", "data", "docs", "note.txt")));
        }

        [Fact]
        public async Task LinkShowsModifiedThenAnUpdateFromElsewhere()
        {
            await using var hub = await HubRun.StartAsync();
            var (pa, a) = await hub.SdkAsync("a");
            var (_, b) = await hub.SdkAsync("b");
            var content = pa.GetRequiredService<IProjectContentService>();
            // The file is dated three hours before the fixed instant.
            var file = hub.Write("a", "plan.txt", "one", 3);
            await content.StageProjectEntryAsync("plan.txt");
            await content.PublishStageAsync();
            await content.DropStageAsync(); // as the applet does after publishing
            Assert.Empty(await content.GetStagedEntriesAsync());
            await a.RefreshEntityLinksAsync();
            // After publishing and a refresh, the one linked entry is up to date.
            Assert.Equal(SynchronisedEntryStatus.UpToDate, Assert.Single(a.GetSynchronisedEntries()).Status);

            // Moving only the write time forward by an hour, with the content unchanged, is enough
            // for the entry to read as modified.
            File.SetLastWriteTimeUtc(file, File.GetLastWriteTimeUtc(file).AddHours(1));
            await a.RefreshEntityLinksAsync();
            Assert.Equal("modified", await content.GetModificationStatusAsync("plan.txt"));

            hub.Write("b", "plan.txt", "two", 0);
            var entityId = Guid.Parse((await content.GetEntriesTrackedReferencesAsync())["plan.txt"].EntityId);
            // b pushes new content as a new version of a's entity, passing the entity id a got
            // when it published.
            await b.PushAsync("plan.txt", ObjectType.File, null, entityId);
            await a.RefreshEntityLinksAsync();
            // After a refresh, a sees that a newer remote version exists.
            Assert.Equal("update_available", await content.GetUpdateStatusAsync("plan.txt"));
            await a.UpdateEntryAsync("plan.txt");
            // UpdateEntryAsync overwrites a's local file with the version b pushed.
            Assert.Equal("two", File.ReadAllText(file));
        }

        [Fact]
        public async Task BlobsPushedAreBlobsPulledOverRestAndGrpc()
        {
            await using var hub = await HubRun.StartAsync();
            var (provider, _) = await hub.SdkAsync("a");
            // 300,000 bytes that cycle through the values 0 to 255.
            var data = Enumerable.Range(0, 300_000).Select(i => (byte)i).ToArray();
            // The same round trip runs through the blob transfer service and through the comms
            // service cast to the same interface.
            foreach (var transfer in new[] { provider.GetRequiredService<IBlobTransferService>(), (IBlobTransferService)provider.GetRequiredService<INexusCommsService>() })
            {
                var blobId = Guid.NewGuid().ToString();
                int pushed = 0, pulledChunks = 0;
                // The callbacks only count progress calls; each must run at least once, as checked
                // below.
                await transfer.PushBlobAsync(blobId, new MemoryStream(data), null, _ => { pushed++; return false; });
                var pulled = new MemoryStream();
                await transfer.PullBlobAsync(blobId, pulled, _ => { pulledChunks++; return false; });
                Assert.Equal(data, pulled.ToArray());
                Assert.True(pushed > 0 && pulledChunks > 0);
            }
        }

        [Fact]
        public async Task AppletBridgeListsAppletsHandsOutTheTokenAndPublishesTheStage()
        {
            await using var hub = await HubRun.StartAsync();
            var (pa, a) = await hub.SdkAsync("a");
            var host = await a.GetDataHubHostAsync();

            var applets = await host.ListWebAppletsAsync();
            // The blob download applet points at the hub's blob endpoint for the seeded site.
            Assert.Equal($"{hub.Url}/blob/{HubRun.Site}/", applets["blob-rest-download"]);
            Assert.EndsWith($"/{HubRun.Site}/{HubRun.Workspace}/{HubRun.Project}", applets["homepage"]);
            // The token comes back as JSON, and its accessToken field must not be empty.
            Assert.NotEmpty(JObject.Parse(await host.GetAccessTokenAsync("{}"))["accessToken"].ToString());

            hub.Write("a", "plan.txt", "plan", 1);
            await host.StageProjectEntryAsync("plan.txt");
            Assert.Contains("plan.txt", await host.ListStageAsync());
            // The staged file is published through the bridge, after which it shows up as a
            // tracked file entity.
            Assert.True(await host.PublishStageAsync());
            var published = (await pa.GetRequiredService<IProjectContentService>().GetEntriesTrackedReferencesAsync())["plan.txt"];
            Assert.Single((await a.DescribeObjectsAsync(new[] { Guid.Parse(published.EntityId) })).Files);
        }

        [Fact]
        public async Task RefusesWithoutSignInSessionKnownEntityOrRunningHub()
        {
            await using var hub = await HubRun.StartAsync();
            // Not signed in: the SDK starts but does not connect.
            var (signedOut, _) = await hub.SdkAsync("n", attach: false, signIn: false);
            // A signed-out SDK starts, but attaching reports that it is not connected.
            Assert.False((await HubCommand.AttachAsync(signedOut, hub.Session())).IsConnected);

            // No session: nothing is attached and the applets fall back to the attach screen.
            var (_, detached) = await hub.SdkAsync("d", attach: false);
            Assert.False(detached.GetStatus().IsProjectAttached);
            // With no project attached, the project applet URL falls back to the attach-project
            // page.
            Assert.Contains("/applets/attach-project/", await detached.GetAppletUrlAsync("project"));

            // An unknown entity id.
            var (_, attached) = await hub.SdkAsync("a");
            // Pulling an entity id the hub does not know throws InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => attached.PullAsync("x.txt", Guid.NewGuid()));

            // A hub that is not running: connect fails and the status says so.
            var (down, _) = await hub.SdkAsync("s", attach: false);
            // Binding to port 0 and stopping again yields a loopback port with nothing listening
            // on it.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            free.Stop();
            // Attaching to that port fails, and the status reports that it is not connected.
            Assert.False((await HubCommand.AttachAsync(down, hub.Session($"https://{free.LocalEndpoint}"))).IsConnected);
            // Nor is a staged entry published there: the publish throws.
            hub.Write("s", "plan.txt", "plan", 1);
            var stage = down.GetRequiredService<IProjectContentService>();
            await stage.StageProjectEntryAsync("plan.txt");
            // Staging works offline, but publishing needs the hub, so the publish throws.
            await Assert.ThrowsAnyAsync<Exception>(() => stage.PublishStageAsync());
        }
    }
}
