using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using BrabeNix;
using BrabeNix.Authentication;
using BrabeNix.ClientAppInfo;
using BrabeNix.DependencyInjection;
using BrabeNix.Discovery;
using BrabeNix.EntryService;
using BrabeNix.EntryService.AppSpecific;
using BrabeNix.EntryService.DrillholeCollection;
using BrabeNix.FileStorage;
using BrabeNix.NexusBackendComms;
using BrabeNix.NexusSession;
using BrabeNix.NexusSession.SessionPersistence;
using BrabeNix.ProjectContent;
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Catalog;
using Hub.Api.Mm.V1.Publish;
using Lanbedex.Drillhole.V2;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Dataset = Lanbedex.Drillhole.V2.Dataset;

namespace Program.Tests.BrabeNix;

/// <summary>
/// Every test gets its own temp folder, and Dispose deletes it recursively.
/// </summary>
public class SdkTests : IDisposable
{
    readonly string _dir = Directory.CreateTempSubdirectory("brabenix").FullName;
    /// <summary>
    /// Both hosts in a test point at this path, so the second one reads what the first one stored.
    /// </summary>
    string Db => Path.Combine(_dir, "links.db");

    public void Dispose() => Directory.Delete(_dir, true);

    // Sign-in stand-in: nobody signed in, so the SDK never dials the hub itself.
    class NoSignIn : IAuthenticationService
    {
        public Task StartAsync() => Task.CompletedTask;
        /// <summary>
        /// Token, claims and user id are all null, as for a user who never signed in.
        /// </summary>
        public Task<string> GetAccessTokenAsync(bool allowManualLogin = true, CancellationToken? c = null) => Task.FromResult<string>(null);
        public Task<ClaimsPrincipal> GetClaimsAsync(bool allowManualLogin = true, CancellationToken? c = null) => Task.FromResult<ClaimsPrincipal>(null);
        public Task<string> GetUserIdAsync(bool allowManualLogin = true, CancellationToken? c = null) => Task.FromResult<string>(null);
        /// <summary>
        /// Login always reports failure without prompting.
        /// </summary>
        public Task<bool> LoginAsync(bool allowManualLogin = true, CancellationToken? c = null) => Task.FromResult(false);
        public Task LogoutAsync() => Task.CompletedTask;
        /// <summary>
        /// The accessors discard handlers, so no status change is ever raised.
        /// </summary>
        public event EventHandler<AuthenticationStatusChangedEventArgs> AuthenticationStatusChanged { add { } remove { } }
        public AuthenticationStatus AuthenticationStatus { get; } = new AuthenticationStatus();
    }

    // The hub's side of INexusCommsService: answers by method name, an empty answer otherwise.
    public class FakeHub : DispatchProxy
    {
        /// <summary>
        /// Answers are keyed by method name only, so overloads with the same name share one answer.
        /// </summary>
        public readonly Dictionary<string, Func<object[], object>> Answers = new();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // The answer receives the raw call arguments, and methods without an answer get null.
            var value = Answers.TryGetValue(method.Name, out var answer) ? answer(args) : null;
            var type = method.ReturnType;
            // A non-generic Task return completes immediately, and any answer value is ignored.
            if (type == typeof(Task)) return Task.CompletedTask;
            // For a non-Task return, the answer is used if present. Otherwise value types get
            // their default, such as false for bool, and reference types and void get null.
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Task<>)) return value ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            var result = type.GetGenericArguments()[0];
            // A missing answer for Task<IEnumerable<T>> becomes an empty T[], so callers that
            // enumerate never see null.
            if (value == null && result.IsGenericType && result.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                value = Array.CreateInstance(result.GetGenericArguments()[0], 0);
            // Task.FromResult is built through reflection because the result type is only known at
            // runtime.
            return typeof(Task).GetMethod("FromResult").MakeGenericMethod(result).Invoke(null, new[] { value });
        }
    }

    /// <summary>
    /// Create returns the interface type, and the cast through object exposes the proxy's Answers
    /// dictionary.
    /// </summary>
    static FakeHub NewHub() => (FakeHub)(object)DispatchProxy.Create<INexusCommsService, FakeHub>();

    async Task<ServiceProvider> StartHost(FakeHub hub = null, Action<IBrabeNixServiceBuilder> with = null, bool start = true)
    {
        var services = new ServiceCollection();
        services.AddSingleton<IAuthenticationService>(new NoSignIn());
        var builder = services.UseBrabeNix()
            .WithEnvironment(NexusEnvironment.Dev)
            .WithStorageConfiguration(new StorageConfiguration(_dir, Path.Combine(_dir, "data"), Path.Combine(_dir, "temp")));
        // Builder extras run before the hub is added. The hub is registered last, so resolving
        // INexusCommsService returns it.
        with?.Invoke(builder);
        if (hub != null) services.AddSingleton((INexusCommsService)(object)hub);
        var provider = services.BuildServiceProvider();
        // Passing false leaves every IStartable unstarted, which the last test relies on.
        if (start)
            foreach (var startable in provider.GetServices<IStartable>())
                await startable.StartAsync();
        return provider;
    }

    static FakeHub FolderHub(Reference head)
    {
        var hub = NewHub();
        var metadata = new EntityMetadata { Name = "Plans", Timestamp = Timestamp.FromDateTime(new DateTime(2025, 1, 2, 0, 0, 0, DateTimeKind.Utc)) };
        // Only the head's entity id yields info, a catalog named "Plans", and any other id
        // produces an empty list.
        Func<IEnumerable<string>, object> infos = ids => ids.Where(id => id == head.EntityId)
            .Select(_ => new ReferencedEntityInfo { Reference = head, Metadata = metadata, Info = new EntityInfo { Type = EntityInfo.Types.Type.Catalog } }).ToList();
        // Both lookups share the same answer, one by references and one by bare entity ids.
        hub.Answers["GetEntityInfosFromReferencesAsync"] = a => infos(((Reference[])a[0]).Select(r => r.EntityId));
        hub.Answers["GetEntityInfosFromEntityIdsAsync"] = a => infos((string[])a[0]);
        // Every entity request returns the head catalog, whatever references were asked for.
        hub.Answers["GetEntitiesFromReferencesAsync"] = a => new List<ReferencedEntity> { new() { Reference = head, Entity = new Entity { Metadata = metadata, Catalog = new Catalog() } } };
        return hub;
    }

    [Fact]
    public async Task LinksToHubReferencesPersistAcrossRestart()
    {
        // The head carries version and branch, while links are made with the entity id alone.
        var head = new Reference { EntityId = Guid.NewGuid().ToString(), VersionId = Guid.NewGuid().ToString(), BranchId = "main" };
        await using (var host = await StartHost(FolderHub(head), b => b.WithSqliteProjectContentService(Db)))
        {
            var content = host.GetRequiredService<IProjectContentService>();
            await content.AssociateEntityAsync("Plans", new Reference { EntityId = head.EntityId });
            await content.AssociateEntityAsync("Old", new Reference { EntityId = head.EntityId });
            // Only "Plans" should survive, since "Old" is removed before the host shuts down.
            await content.RemoveLinkAsync("Old");
        }

        // The second host's hub has no answers, so the entry and the head reference it reports
        // must come from the SQLite file.
        await using (var host = await StartHost(NewHub(), b => b.WithSqliteProjectContentService(Db)))
        {
            var entry = Assert.Single(host.GetRequiredService<IBrabeNixService>().GetSynchronisedEntries());
            Assert.Equal(("Plans", true, SynchronisedEntryStatus.UpToDate), (entry.LocalPath, entry.SyncWithLatest, entry.Status));
            var current = await host.GetRequiredService<IProjectContentService>().GetEntriesCurrentReferencesAsync();
            Assert.Equal(head, current["Plans"]);
        }
    }

    [Fact]
    public async Task SessionPersistsAndFillsAppletUrls()
    {
        // The session file goes straight into _dir, which StartHost uses as the config folder. It
        // holds only the applet templates.
        File.WriteAllText(Path.Combine(_dir, "persistedSession.json"), JsonConvert.SerializeObject(new PersistedSession
        {
            Applets = { ["homepage"] = "https://hub.test/{site_id}/home", ["project"] = "https://hub.test/{site_id}/{workspace_id}/{project_id}" }
        }));
        var session = new SessionParams { ConnectionPoint = "https://hub.test", SiteId = "s1", WorkspaceId = "w1", ProjectId = "p1" };
        // Setting the params on the first host is what writes them, and the second host reads them
        // back.
        await using (var host = await StartHost())
            host.GetRequiredService<ISessionService>().SetSessionParams(session);

        await using (var host = await StartHost())
        {
            Assert.Equal(session, host.GetRequiredService<ISessionService>().SessionParams);
            var brabeNix = host.GetRequiredService<IBrabeNixService>();
            // Example: {site_id}, {workspace_id} and {project_id} become s1, w1 and p1.
            Assert.Equal("https://hub.test/s1/w1/p1", await brabeNix.GetAppletUrlAsync("project"));
            // "chat" is not in the map, and the expected URL is the homepage one filled with the
            // site id.
            Assert.Equal("https://hub.test/s1/home", await brabeNix.GetAppletUrlAsync("chat"));
        }
    }

    class AppInfo : IClientAppInfoService
    {
        public Task<ClientAppInfo> GetClientAppInfoAsync() => Task.FromResult(new ClientAppInfo { ProductId = "p", ProductName = "Planner", MarketVersion = "2025", BuildTag = "b", LicenceId = "l", Version = new ClientAppVersion { MajorVersion = 7 } });
    }

    [Fact]
    public async Task DataHubHostAnswersAppletCallsWithoutHub()
    {
        // The data folder acts as the project directory that the bridge lists.
        Directory.CreateDirectory(Path.Combine(_dir, "data"));
        File.WriteAllText(Path.Combine(_dir, "data", "notes.txt"), "x");
        await using var host = await StartHost(NewHub(), b => b.WithSqliteProjectContentService(Db)
            .WithSqliteAppSpecificEntryServices(Path.Combine(_dir, "data.db")).WithClientAppInfoService(new AppInfo()));
        var bridge = await host.GetRequiredService<IBrabeNixService>().GetDataHubHostAsync();

        var sessionJson = "{\"connection_point\":\"https://hub.test\",\"site_id\":\"s\",\"workspace_id\":\"w\",\"project_id\":\"p\"}";
        await bridge.DefineSessionAsync(sessionJson);
        // DeepEquals compares structure, so key order and whitespace do not matter.
        Assert.True(JToken.DeepEquals(JObject.Parse(sessionJson), JObject.Parse(await bridge.GetDefinedSessionAsync())));

        await bridge.StoreKeyValueAsync("layout", "wide");
        Assert.Equal("wide", await bridge.GetKeyValueAsync("layout"));

        // An empty path lists the root of the data folder.
        var listing = JObject.Parse(await bridge.ListProjectDirectoryAsync(""));
        Assert.Equal("notes.txt", (string)listing["list"].Single()["name"]);
        using (var scope = host.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<NexusDataDbContext>();
            // Rows are added straight through the EF context, so the listing below must come from
            // the database.
            db.AppSpecificDataEntries.AddRange(new AppSpecificData { Name = "plans/stope", Location = "plans", InternalId = "s1" }, new AppSpecificData { Name = "plans2/pit", Location = "plans2", InternalId = "s2" });
            db.SaveChanges();
        }
        // Listing "plans" returns only the name part after the location prefix.
        Assert.Equal(new[] { "stope" }, JObject.Parse(await bridge.ListProjectDirectoryAsync("plans"))["list"].Select(e => (string)e["name"])); // "plans2" is no child "2"

        var info = JObject.Parse(await bridge.GetClientAppInfoAsync());
        // The client info JSON uses camelCase keys, such as productName and version.majorVersion.
        Assert.Equal(("Planner", 7), ((string)info["productName"], (int)info["version"]["majorVersion"]));

        // The filter receives the entity parsed from the JSON, here matched on metadata.name.
        bridge.FilterEntitiesFunc = e => Task.FromResult(e.Metadata.Name == "keep");
        Assert.True(await bridge.ShouldShowEntityAsync("{\"metadata\":{\"name\":\"keep\"}}"));
        Assert.False(await bridge.ShouldShowEntityAsync("{\"metadata\":{\"name\":\"other\"}}"));
    }

    void WriteWorkbook(string name, params (string Sheet, object[][] Rows)[] sheets)
    {
        var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
        foreach (var (sheetName, rows) in sheets)
        {
            var sheet = workbook.CreateSheet(sheetName);
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                // A double becomes a numeric cell, and anything else is cast to string, so other
                // types throw.
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] is double d) row.CreateCell(c).SetCellValue(d); else row.CreateCell(c).SetCellValue((string)rows[r][c]);
            }
        }
        // Workbooks are written under _dir/drillholes.
        Directory.CreateDirectory(Path.Combine(_dir, "drillholes"));
        using var file = File.Create(Path.Combine(_dir, "drillholes", name));
        workbook.Write(file, false);
    }

    static FakeHub DrillholeHub(List<object[]> published)
    {
        var hub = NewHub();
        hub.Answers["GetCurrentDrillholseStateAsync"] = _ => new StateId { Id = "s0" };
        hub.Answers["BeginDrillholeTransactionAsync"] = _ => new TransactionId { Id = "t1" };
        hub.Answers["CreateDrillholeCollectionAsync"] = _ => new CollectionId { Id = "c1" };
        // Each publish call's arguments are kept, and index 2 and index 3 hold the structure and
        // the hole list read below.
        hub.Answers["PublishHolesAsync"] = a => { published.Add(a); return true; };
        // Commit answers with a tuple of the new state and a flag.
        hub.Answers["CommitDrillholeTransactionAsync"] = _ => (new StateId { Id = "s1" }, false);
        return hub;
    }

    [Fact]
    public async Task ExcelWorkbookBecomesCollectionStructureAndHoles()
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); // the host's part for ExcelDataReader
        WriteWorkbook("holes.xlsx",
            ("COLLAR", new[] { new object[] { "HOLE", "EASTING", "NORTHING", "ELEVATION", "END_DEPTH", "DIRECTION", "INCLINATION" },
                new object[] { "H1", 100.0, 200.0, 10.0, 50.0, 90.0, -60.0 }, new object[] { "H2", 110.0, 210.0, 12.0, 40.0, 0.0, -90.0 } }),
            ("SURVEY", new[] { new object[] { "HOLE", "DEPTH", "DIRECTION", "INCLINATION" }, new object[] { "H1", 25.0, 91.0, -61.0 } }),
            ("INTERVAL", new[] { new object[] { "HOLE", "DEPTH_FROM", "DEPTH_TO", "ROCK" }, new object[] { "H1", 0.0, 5.0, "granite" }, new object[] { "H2", 0.0, 3.0, "schist" } }));
        var published = new List<object[]>();
        await using var host = await StartHost(DrillholeHub(published), b => b.WithExcelDrillholeEntryServices());
        var excel = host.GetServices<IEntryService>().OfType<ExcelDrillholeCollectionEntryService>().Single();

        var entity = await excel.GetEntityAsync("holes.xlsx");
        Assert.True(await excel.PrePublishEntityAsync("holes.xlsx", entity));

        var (structure, holes) = ((Structure)published.Single()[2], (List<PublishHolesStreamRequest.Types.HoleData>)published.Single()[3]);
        // The collar attributes are the collar sheet's headers other than HOLE. They are sorted
        // because their order is not checked.
        Assert.Equal(new[] { "DIRECTION", "EASTING", "ELEVATION", "END_DEPTH", "INCLINATION", "NORTHING" },
            structure.Definition.Collar.Attributes.Attributes.Select(a => a.Name).OrderBy(n => n));
        // Each sheet other than the collar becomes one datasheet definition, named after the
        // sheet.
        Assert.Equal(new[] { "INTERVAL", "SURVEY" }, structure.DataSheetDefinitions.Select(d => d.Name).OrderBy(n => n));
        Assert.Equal(2, holes.Count);
        // The entity's dataset is packed in an Any and carries the id returned by the fake's
        // collection creation.
        Assert.Equal("c1", entity.Dataset.Obj.Unpack<Dataset>().CollectionId.Id);

        // Numeric hole ids still pick each hole's own survey rows.
        WriteWorkbook("ids.xlsx", ("COLLAR", new[] { new object[] { "HOLE", "EASTING", "NORTHING", "ELEVATION", "END_DEPTH" },
                new object[] { 1.0, 100.0, 200.0, 10.0, 50.0 }, new object[] { 2.0, 110.0, 210.0, 12.0, 40.0 } }),
            ("SURVEY", new[] { new object[] { "HOLE", "DEPTH", "DIRECTION", "INCLINATION" }, new object[] { 1.0, 25.0, 91.0, -61.0 }, new object[] { 1.0, 30.0, 92.0, -62.0 } }));
        // Clearing the list makes Single see only the publish for the second workbook.
        published.Clear();
        Assert.True(await excel.PrePublishEntityAsync("ids.xlsx", await excel.GetEntityAsync("ids.xlsx")));
        // Example: hole 1.0 becomes id "1" with two survey values, and hole 2.0 becomes "2" with
        // none.
        Assert.Equal(new[] { ("1", 2), ("2", 0) }, ((List<PublishHolesStreamRequest.Types.HoleData>)published.Single()[3]).Select(h => h.Holes.Single())
            .Select(h => (h.Id.Components.Single(), h.DataSheets.Single().AttributeValues.Count)).OrderBy(h => h.Item1));
    }

    [Fact]
    public async Task RulesTheJobsRestOn()
    {
        // A link whose local folder is gone is reported as remote only after a refresh.
        var head = new Reference { EntityId = Guid.NewGuid().ToString(), VersionId = Guid.NewGuid().ToString() };
        // Only the link is stored, and no Plans folder is created under the storage folders.
        await using (var host = await StartHost(FolderHub(head), b => b.WithSqliteProjectContentService(Db)))
            await host.GetRequiredService<IProjectContentService>().AssociateEntityAsync("Plans", new Reference { EntityId = head.EntityId });
        await using (var host = await StartHost(FolderHub(head), b => b.WithSqliteProjectContentService(Db)))
        {
            var brabeNix = host.GetRequiredService<IBrabeNixService>();
            // The refresh is needed before the missing local folder shows in the entry status.
            await brabeNix.RefreshEntityLinksAsync();
            Assert.Equal(SynchronisedEntryStatus.ExistsRemotelyOnly, brabeNix.GetSynchronisedEntries().Single().Status);
        }

        // A workbook without a collar sheet cannot be published.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        WriteWorkbook("nocollar.xlsx", ("SURVEY", new[] { new object[] { "HOLE", "DEPTH" }, new object[] { "H1", 1.0 } }));
        await using (var host = await StartHost(DrillholeHub(new List<object[]>()), b => b.WithExcelDrillholeEntryServices()))
        {
            var excel = host.GetServices<IEntryService>().OfType<ExcelDrillholeCollectionEntryService>().Single();
            // ThrowsAnyAsync accepts any exception type, including subclasses.
            await Assert.ThrowsAnyAsync<Exception>(async () => await excel.PrePublishEntityAsync("nocollar.xlsx", await excel.GetEntityAsync("nocollar.xlsx")));
        }

        // A session service that was not started refuses to answer.
        await using (var host = await StartHost(start: false))
            Assert.Throws<InvalidOperationException>(() => host.GetRequiredService<ISessionService>().SessionParams);
    }
}
