/*
 * Runs the hub server and several SDK instances side by side, each with its own folder, and checks
 * what one user can see of another's work. Permissions come from the grants and roles in the
 * seeded users. Check-outs and check-ins made through one SDK show up through the other SDK and in
 * its notification stream. Drillhole workbooks and app-specific database rows are pushed from
 * folder a and pulled into folder b. The last test covers refusals and empty input. Every test
 * starts its own hub and disposes it, so no state is carried from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Channels;
using System.Threading.Tasks;
using BrabeNix;
using BrabeNix.Authentication;
using BrabeNix.CheckOuts;
using BrabeNix.EntryService.AppSpecific;
using BrabeNix.NexusSession;
using BrabeNix.PushNotifications;
using BrabeNix.UsersManager;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Hub.Api.Mm.V1.Permission.Permission.Types;

namespace Program.Tests.Hub
{
    /// <summary>
    /// Permissions, check-outs, users, live notifications, drillhole collections and app-specific
    /// datasets against the hub stand-in, two users sharing it: the tester (a tenant user granted
    /// read and write on the folder) and an administrator.
    /// </summary>
    public class CollaborationTests
    {
        /// <summary>
        /// Id of the second seeded user. It has the TenantAdmin role and no grants, so its access
        /// can only come from that role.
        /// </summary>
        const string Admin = "9e1d8e4f-6b2c-4d5f-a01b-3c7e4d2eaf02";
        /// <summary>
        /// The $$ raw string keeps single braces as literal JSON, and only the {{...}} parts are
        /// filled in. The tester is granted Read and Write on the folder only; nothing is granted
        /// on the project.
        /// </summary>
        static readonly string Users = $$"""
            [{"id":"{{HubRun.User}}","name":"Tester","role":"TenantUser","grants":[{"object":"{{HubRun.Folder}}","privilege":"Read"},
            {"object":"{{HubRun.Folder}}","privilege":"Write"}]},{"id":"{{Admin}}","name":"Admin","role":"TenantAdmin"}]
            """;

        /// <summary>
        /// Gives the extra command-line arguments to the hub after the seed and URL defaults.
        /// </summary>
        static Task<HubRun> Start(params string[] args) => HubRun.StartAsync(Users, args);

        [Fact]
        public async Task PermissionsComeFromTheUsersGrantsAndAnAdminHasAll()
        {
            await using var hub = await Start();
            var (_, sdk) = await hub.SdkAsync("a");
            string folder = HubRun.Folder, project = HubRun.Project;

            // Write was granted on the folder and Delete was not, so the two checks come out true
            // and false.
            Assert.True(await sdk.CheckObjectPermissionAsync(folder, Privilege.Write));
            Assert.False(await sdk.CheckObjectPermissionAsync(folder, Privilege.Delete));
            // The project has no grant of its own, so Read comes back false for it even though
            // Read is granted on the folder beneath it.
            Assert.Equal(new Dictionary<string, bool> { [folder] = true, [project] = false },
                await sdk.CheckObjectsPermissionsAsync(new[] { folder, project }, Privilege.Read));
            // Checking a named list of privileges and asking for everything the user holds must
            // agree, so the loop below runs the same asserts over both results.
            var checkedResults = await sdk.CheckObjectsPermissionsAsync(new[] { folder, project }, new[] { Privilege.Read, Privilege.Write });
            var byUser = await sdk.GetObjectsPermissionsAsync(new[] { folder, project });
            foreach (var results in new[] { checkedResults, byUser })
            {
                Assert.Equal("Read=True, Write=True, Delete=False, Manage=False", results[folder].ToString());
                Assert.True(results[project].HasNoPermissions);
            }
            // The admin holds no grants, yet gets full access and Delete on the project through
            // its TenantAdmin role.
            Assert.True((await sdk.GetObjectsPermissionsAsync(new[] { project }, Admin))[project].HasFullAccess);
            Assert.True(await sdk.CheckObjectPermissionAsync(project, Privilege.Delete, Admin));
        }

        [Fact]
        public async Task CheckOutIsSeenByAnotherUserWithItsHoldersDetails()
        {
            await using var hub = await Start();
            var (pa, _) = await hub.SdkAsync("a");
            // A second SDK in folder b, signed in as the admin, so the check-out is seen by a
            // different user.
            var (pb, _) = await hub.SdkAsync("b", user: Admin);
            var entity = Guid.Parse(HubRun.Folder);
            var mine = pa.GetRequiredService<ICheckOutService>();
            var theirs = pb.GetRequiredService<ICheckOutService>();

            var held = await mine.CheckOutEntityAsync(entity, "editing");
            // The holder gets its own display name and comment back and is allowed to check the
            // entity in.
            Assert.Equal(("Tester", "editing", true), (held.UserInfo.DisplayName, held.Comment, held.CanCheckIn));
            var seen = await theirs.GetCheckOutInfoAsync(entity);
            // The other user sees who holds the check-out but may neither check it in nor publish.
            Assert.Equal((entity, "Tester", false, false), (seen.EntityId, seen.UserInfo.DisplayName, seen.CanCheckIn, seen.CanPublish));

            Assert.Equal(entity, await mine.CheckInEntityAsync(entity));
            // Once the holder checks the entity in, no check-out info is left, and the lookup
            // returns null.
            Assert.Null(await theirs.GetCheckOutInfoAsync(entity));
        }

        [Fact]
        public async Task UsersAreLookedUpOnTheHub()
        {
            await using var hub = await Start();
            var (provider, _) = await hub.SdkAsync("a");
            // The users manager is built straight from the provider's authentication and session
            // services rather than taken from the provider, so the using statement disposes it.
            using var users = new GrpcUsersManager(provider.GetRequiredService<IAuthenticationService>(), provider.GetRequiredService<ISessionService>());

            Assert.Equal("Tester", (await users.GetCurrentUserAsync()).DisplayName);
            Assert.Equal("Admin", (await users.GetUserAsync(Admin)).DisplayName);
            // A random id the hub does not know is dropped from the answer, and the two known
            // users come back in the order they were asked for.
            Assert.Equal(new[] { HubRun.User, Admin }, (await users.GetUsersAsync(new[] { HubRun.User, Guid.NewGuid().ToString(), Admin })).Select(u => u.Id.Id));
        }

        [Fact]
        public async Task FollowedEntityEventsArriveAndADroppedStreamReconnects()
        {
            // The hub closes each notification stream after 5 seconds, so the test can watch a
            // dropped connection come back.
            await using var hub = await Start("--ConnectionLifetimeSeconds", "5");
            var (pa, _) = await hub.SdkAsync("a");
            var (pb, other) = await hub.SdkAsync("b", user: Admin);
            var notifications = pa.GetRequiredService<INotificationsService>();
            // Every handler below writes into this one unbounded channel, so events are read back
            // in the order they arrived.
            var events = Channel.CreateUnbounded<EventArgs>();
            notifications.HeartbeatReceived += (_, e) => events.Writer.TryWrite(e);
            notifications.ObjectsCheckedOut += (_, e) => events.Writer.TryWrite(e);
            notifications.ObjectsCheckedIn += (_, e) => events.Writer.TryWrite(e);
            notifications.EntityVersionPublished += (_, e) => events.Writer.TryWrite(e);
            notifications.ConnectionClosed += (_, e) => events.Writer.TryWrite(e);
            // Reads events and skips any that are not of type T, such as heartbeats. Each read
            // waits at most 20 seconds, and WaitAsync throws a TimeoutException if nothing arrives
            // by then.
            async Task<T> Next<T>()
            {
                while (await events.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(20)) is var e)
                    if (e is T t) return t;
                return default;
            }
            var folder = Guid.Parse(HubRun.Folder);

            // The followed entities are set before listening starts, so events about the folder
            // are delivered from the first connection.
            notifications.SetFollowedEntities(new[] { folder });
            notifications.StartListening();
            // The first heartbeat shows the stream is open before the admin makes the check-out
            // that must be seen.
            await Next<HeartBeatEventArgs>();
            await pb.GetRequiredService<ICheckOutService>().CheckOutEntityAsync(folder, "review");
            var checkedOut = await Next<ObjectsCheckedOutEventArgs>();
            // Maps is the folder's name in the hub seed, and the metadata carries the admin's id
            // as the user who checked it out.
            Assert.Equal(("review", "Maps", Guid.Parse(Admin)), (checkedOut.Comment, checkedOut.Entities.Single().Name, checkedOut.Metadata.UserId));
            // Adding a new entity to the followed folder publishes a new version of it, which
            // arrives as EntityVersionPublished.
            Assert.True(await other.AddToFolderAsync(folder, Guid.NewGuid(), "Plan"));
            Assert.Equal(folder, (await Next<EntityVersionPublishedEventArgs>()).Entity.Id);
            await pb.GetRequiredService<ICheckOutService>().CheckInEntityAsync(folder);
            Assert.Equal(folder, (await Next<ObjectsCheckedInEventArgs>()).Entities.Single().Id);

            // When the 5-second lifetime ends, the close event says a reconnect will follow, and
            // the next heartbeat shows that the stream came back.
            Assert.True((await Next<ConnectionClosedEventArgs>()).WillReconnect);
            await Next<HeartBeatEventArgs>();
            notifications.StopListening();
        }

        /// <summary>
        /// Writes an xlsx workbook with NPOI, one sheet per tuple. A double becomes a numeric cell
        /// and any other value is cast to string, so a value of another type would throw
        /// InvalidCastException. The parent directory is created first, so a fresh SDK folder
        /// works.
        /// </summary>
        static void WriteWorkbook(string file, params (string Sheet, object[][] Rows)[] sheets)
        {
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            foreach (var (name, rows) in sheets)
            {
                var sheet = workbook.CreateSheet(name);
                for (var r = 0; r < rows.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (var c = 0; c < rows[r].Length; c++)
                    {
                        if (rows[r][c] is double d) row.CreateCell(c).SetCellValue(d); else row.CreateCell(c).SetCellValue((string)rows[r][c]);
                    }
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var stream = File.Create(file);
            workbook.Write(stream, false);
        }

        /// <summary>
        /// Returns one string per row, from row 0 through LastRowNum, made of the cells' ToString
        /// values joined by commas. The header is row 0, so callers skip it.
        /// </summary>
        static List<string> ReadSheet(string file, string name)
        {
            using var stream = File.OpenRead(file);
            var sheet = new NPOI.XSSF.UserModel.XSSFWorkbook(stream).GetSheet(name);
            return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => string.Join(",", sheet.GetRow(r).Cells.Select(c => c.ToString()))).ToList();
        }

        /// <summary>
        /// Column headers shared by both drillhole tests. Each data row must list its values in the
        /// same order.
        /// </summary>
        static readonly object[] CollarHeader = { "HOLE", "EASTING", "NORTHING", "ELEVATION", "END_DEPTH", "DIRECTION", "INCLINATION" },
            SurveyHeader = { "HOLE", "DEPTH", "DIRECTION", "INCLINATION" };

        [Fact]
        public async Task DrillholeWorkbookIsPushedAndPulledIntoAnotherProject()
        {
            await using var hub = await Start();
            var (_, a) = await hub.SdkAsync("a");
            var (_, b) = await hub.SdkAsync("b");
            // The workbook sits under config/drillholes in folder a, and the pull puts it at the
            // same relative path in folder b.
            WriteWorkbook(Path.Combine(hub.Root, "a", "config", "drillholes", "holes.xlsx"),
                ("COLLAR", new[] { CollarHeader, new object[] { "H1", 100.0, 200.0, 10.0, 50.0, 90.0, -60.0 }, new object[] { "H2", 110.0, 210.0, 12.0, 40.0, 0.0, -90.0 } }),
                ("SURVEY", new[] { SurveyHeader, new object[] { "H1", 25.0, 91.0, -61.0 } }),
                ("INTERVAL", new[] { new object[] { "HOLE", "DEPTH_FROM", "DEPTH_TO", "ROCK" }, new object[] { "H1", 0.0, 5.0, "granite" } }));

            // Pushed by file name as a drillhole collection with no type URL. The entity id it
            // returns is all that b needs to pull it.
            var (entity, _) = await a.PushAsync("holes.xlsx", ObjectType.DrillholeCollection, null);
            await b.PullAsync("holes.xlsx", entity);

            var pulled = Path.Combine(hub.Root, "b", "config", "drillholes", "holes.xlsx");
            // Drops the header row and sorts the hole names, so the assert does not depend on the
            // order of rows in the pulled sheet.
            Assert.Equal(new[] { "H1", "H2" }, ReadSheet(pulled, "COLLAR").Skip(1).Select(r => r.Split(',')[0]).OrderBy(h => h));
            // The interval row must still carry its text value after the round trip.
            Assert.Contains("granite", Assert.Single(ReadSheet(pulled, "INTERVAL").Skip(1)));
            Assert.Contains("91", Assert.Single(ReadSheet(pulled, "SURVEY").Skip(1)));
        }

        [Fact]
        public async Task AppSpecificDatasetWithRawDataIsPushedAndPulledIntoAnotherDatabase()
        {
            await using var hub = await Start();
            var (pa, a) = await hub.SdkAsync("a");
            var (pb, b) = await hub.SdkAsync("b");
            var raw = new byte[] { 1, 2, 3, 250 };
            using (var scope = pa.CreateScope())
            {
                var db = scope.ServiceProvider.GetRequiredService<NexusDataDbContext>();
                // The entry and its raw bytes go straight into a's database through a scoped
                // context, and SaveChanges must run before the push can find them.
                db.AppSpecificDataEntries.Add(new AppSpecificData
                {
                    Name = "plans/stope", Location = "plans", InternalId = "s1", ClientId = 7, Description = "Stope", DataType = "stope", DataContent = "{\"w\":3}",
                    LastModified = DateTime.UtcNow, RawData = new RawData { UniqueId = "r1", RawDataContent = raw },
                });
                db.SaveChanges();
            }

            var (entity, _) = await a.PushAsync("plans/stope", ObjectType.AppSpecificDataSet, "type.googleapis.com/BrabeNix.Data.CustomDataSet");
            await b.PullAsync("plans/stope", entity);

            using var pulledScope = pb.CreateScope();
            // Include loads the RawData navigation, which would otherwise be null. Single also
            // checks that b's database holds exactly one entry after the pull.
            var pulled = pulledScope.ServiceProvider.GetRequiredService<NexusDataDbContext>().AppSpecificDataEntries
                .Include(e => e.RawData).Single();
            Assert.Equal(("plans/stope", "s1", 7, "{\"w\":3}"), (pulled.Name, pulled.InternalId, pulled.ClientId, pulled.DataContent));
            // The raw bytes, including 250, must come back unchanged.
            Assert.Equal(raw, pulled.RawData.RawDataContent);
        }

        [Fact]
        public async Task DeniedAndForeignAndEmptyCases()
        {
            await using var hub = await Start();
            var (pa, a) = await hub.SdkAsync("a");
            var (pb, other) = await hub.SdkAsync("b", user: Admin);
            // Folder c starts and signs in but never attaches a project session.
            var (_, detached) = await hub.SdkAsync("c", attach: false);
            var folder = Guid.Parse(HubRun.Folder);

            // Without a connection no permission is asked for.
            await Assert.ThrowsAsync<InvalidOperationException>(() => detached.CheckObjectPermissionAsync(HubRun.Folder, Privilege.Read));

            // Another user's check-out can be neither checked in nor taken over.
            await pb.GetRequiredService<ICheckOutService>().CheckOutEntityAsync(folder, "mine");
            // The tester tries to act on the folder while the admin holds it. Both calls answer
            // null instead of throwing.
            var checkOuts = pa.GetRequiredService<ICheckOutService>();
            Assert.Null(await checkOuts.CheckInEntityAsync(folder));
            Assert.Null(await checkOuts.CheckOutEntityAsync(folder, "take"));

            // A collection with no holes arrives as a collar sheet with its header only.
            WriteWorkbook(Path.Combine(hub.Root, "a", "config", "drillholes", "empty.xlsx"), ("COLLAR", new[] { CollarHeader }), ("SURVEY", new[] { SurveyHeader }));
            // Pushes a workbook whose COLLAR and SURVEY sheets hold headers only.
            var (entity, _) = await a.PushAsync("empty.xlsx", ObjectType.DrillholeCollection, null);
            await other.PullAsync("empty.xlsx", entity);
            // One row in the pulled COLLAR sheet means the header arrived with no hole rows.
            Assert.Single(ReadSheet(Path.Combine(hub.Root, "b", "config", "drillholes", "empty.xlsx"), "COLLAR"));
        }
    }
}
