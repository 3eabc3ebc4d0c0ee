/*
 * Integration tests for the drillhole Controller against a PostgreSQL database. The test class
 * itself is the IHost and service discovery passed to the controller. Each test gets its own temp
 * project folder, whose name also serves as the map id. Run builds a full ExecuteCommandRequest
 * with default options naming collection "holes" and executes it synchronously. Map writes the
 * host's collection map into data_map, and Log and Entry read back the change-log files the
 * commands write under the project folder.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using BrabeNix.Abstractions;
using BrabeNix.Discovery;
using Google.Protobuf;
using Grpc.Net.Client;
using Lanbedex.Drillhole.V2;
using Npgsql;
using Xunit;
using U = Lanbedex.Drillhole.V2.DrillholeServiceImpl.DrillholeUtils;

namespace Program.Tests.Drillhole
{
    // Runs against the PostgreSQL that .ci/run starts; DRILLHOLE_CONNECTION overrides the connection string.
    public class ControllerTests : IHost, IServiceDiscovery
    {
        /// <summary>
        /// The environment variable takes precedence, and the literal connection string is used
        /// only when it is unset.
        /// </summary>
        static readonly string Connection = System.Environment.GetEnvironmentVariable("DRILLHOLE_CONNECTION")
            ?? "Host=127.0.0.1;Database=drillhole;Username=drillhole;Password=drillhole";
        /// <summary>
        /// xUnit builds a fresh instance for each test method, so every test gets a new folder and
        /// therefore a new map id.
        /// </summary>
        readonly string project = Directory.CreateTempSubdirectory("drillhole").FullName;

        public IServiceDiscovery CreateServiceDiscovery() => this;
        /// <summary>
        /// Every lookup resolves to localhost:5005, which the Bind test reads back from the channel
        /// target.
        /// </summary>
        public Task<ServiceEndpoint> DiscoverAsync(string guid) => Task.FromResult(new ServiceEndpoint { Host = "localhost", Port = 5005 });

        /// <summary>
        /// Each call builds a fresh request, so tests never share option state.
        /// </summary>
        ExecuteCommandResponse Run(string guid, params (string key, string value)[] options)
        {
            var request = new ExecuteCommandRequest { Processinfo = new ProcessInfo {
                Datasource = new DatasourceInfo { Connectionstring = Connection },
                ServiceCommand = new ServiceCommand { Guid = guid },
                ServerCredentials = new ServerCredentials { UserInfo = new UserInfo { UserId = "tester" }, ComputerInfo = new ComputerInfo { ComputerName = "pc" } } } };
            // The map id travels in the computer info properties, alongside the options.
            request.Processinfo.ServerCredentials.ComputerInfo.Properties[U.MAP_ID] = MapId;
            // Extra options are applied after the defaults, and indexer assignment lets a repeated
            // key replace the default value.
            foreach (var (key, value) in new[] { (U.FILE_NAME, "holes"), (U.PROJECT_FOLDER, project), (U.PROJECT_ID, "p1") }.Concat(options))
                request.Options[key] = value;
            // Blocks on the controller's task, which keeps the tests synchronous.
            return new Controller().Execute(this, request, default).Result;
        }

        /// <summary>
        /// Example: a temp folder named drillhole123 gives map id drillhole123, unique per test, so
        /// data_map rows from different tests do not clash.
        /// </summary>
        string MapId => Path.GetFileName(project);

        // The host's part: it writes the map of its collections (here the one collection "holes") to the plug-in's database.
        NpgsqlConnection Map()
        {
            // The connection is returned open, and the caller disposes it with using.
            var db = new NpgsqlConnection(Connection);
            db.Open();
            // The map lists one collection with the same file name, folder and project id the
            // default options send.
            var map = new CollectionData { Collectionid = { new CollectionId { Filename = "holes", Projectfolder = project, Projectid = "p1" } } };
            // The map is stored as serialized protobuf bytes in collection_data, keyed by the map
            // id.
            Sql(db, "insert into data_map (map_id, collection_data) values (@p0, @p1)", MapId, map.ToByteArray());
            return db;
        }

        /// <summary>
        /// Returns an empty array when the change-log folder does not exist yet, so Assert.Empty
        /// holds before any command writes.
        /// </summary>
        string[] Log(string folder = null) => Directory.Exists(Path.Combine(folder ?? project, "holes", "data", "collections", "drillholes"))
            ? Directory.GetFiles(Path.Combine(folder ?? project, "holes", "data", "collections", "drillholes")) : new string[0];

        /// <summary>
        /// Exactly one application_version row must exist for the client system name. count(*)
        /// comes back as a long, hence 1L.
        /// </summary>
        static void Recorded(NpgsqlConnection db) =>
            Assert.Equal(1L, Sql(db, "select count(*) from application_version where application_name = @p0", BrabeNix.Common.NexusConstants.CLIENT_SYSTEM));

        // The one change-log entry a command left, under the host's map; the service recorded its application
        ModifyCollectionRequest Entry(NpgsqlConnection db)
        {
            // Single fails if the command wrote no entry or more than one, and the entry must
            // carry the host's map id.
            var entry = ModifyCollectionRequest.Parser.ParseFrom(File.ReadAllBytes(Log().Single()));
            Assert.Equal(MapId, entry.TransactionId.Mapid);
            Recorded(db);
            return entry;
        }

        /// <summary>
        /// Protobuf options are passed as Base64 text of the message bytes.
        /// </summary>
        static string Blob(IMessage message) => message.ToByteString().ToBase64();

        static object Sql(NpgsqlConnection db, string sql, params object[] values)
        {
            using var command = new NpgsqlCommand(sql, db);
            // Values bind to @p0, @p1 and so on by position.
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("p" + i, values[i]);
            // ExecuteScalar returns the first column of the first row, for example the count of a
            // select count(*).
            return command.ExecuteScalar();
        }

        [Fact]
        public async Task QueryCapabilities_and_Bind_hand_the_host_the_service()
        {
            var controller = new Controller();
            Assert.True((await controller.QueryCapabilities(this, new QueryCapabilitiesRequest(), default)).Found);
            var bind = new BindRequest();
            Assert.True((await controller.Bind(this, bind, default)).Success);
            // Bind stores a GrpcChannel under "DrillholeService", and its target comes from
            // DiscoverAsync.
            Assert.Equal("localhost:5005", ((GrpcChannel)bind.ServiceContext["DrillholeService"]).Target);
        }

        [Fact]
        public void InputAttribute_writes_a_change_log_entry_and_records_the_user()
        {
            using var db = new NpgsqlConnection(Connection);
            db.Open();
            // Removing these rows first means the counts of one afterwards show the command
            // inserted the current OS user and machine.
            Sql(db, "delete from \"user\" where user_name = @p0", System.Environment.UserName);
            Sql(db, "delete from computer where computer_name = @p0", System.Environment.MachineName);

            Assert.True(Run(U.SRVCMD_INPUT_ATTRIBUTE, (U.NEW_ATTRIBUTE, Blob(new Lanbedex.Drillhole.V2.Attribute { Name = "Au" }))).Success);

            var entry = ModifyCollectionRequest.Parser.ParseFrom(File.ReadAllBytes(Log().Single()));
            Assert.Equal("Au", entry.AddAttribute.Attribute.Name);
            // The first attribute written is placed in attribute list 1.
            Assert.Equal(1ul, entry.AddAttribute.AttributeListId.Attributelistid);
            // The transaction user comes from the request's UserInfo, "tester", not from the OS
            // user.
            Assert.Equal("tester", entry.TransactionId.User);
            Assert.Equal(1L, Sql(db, "select count(*) from \"user\" where user_name = @p0", System.Environment.UserName));
            Assert.Equal(1L, Sql(db, "select count(*) from computer where computer_name = @p0", System.Environment.MachineName));
            Recorded(db);
        }

        [Fact]
        public void InputDatasheet_writes_a_change_log_entry_with_its_index()
        {
            var sheet = new DatasheetDefinition { Datasheet = new DataSheet() };
            Assert.True(Run(U.SRVCMD_INPUT_DATASHEET, (U.NEW_DATASHEET, Blob(sheet))).Success);

            var entry = ModifyCollectionRequest.Parser.ParseFrom(File.ReadAllBytes(Log().Single()));
            // A datasheet sent without an index property receives index "1".
            Assert.Equal("1", entry.AddDatasheet.DataSheetDefinition.Properties["index"]);
        }

        [Fact]
        public void BackupFiles_copies_the_collection_and_keeps_an_earlier_backup()
        {
            var backup = Path.Combine(project, "backup");
            Run(U.SRVCMD_INPUT_ATTRIBUTE, (U.NEW_ATTRIBUTE, Blob(new Lanbedex.Drillhole.V2.Attribute { Name = "Cu" })));
            // The first run passes the id list with a trailing ";" and the second without it, into
            // the same backup path.
            Assert.True(Run(U.SRVCMD_BACKUP_FILES, (U.BACKUP_PATH, backup), (U.COLLECTION_IDS, "holes;")).Success);
            Assert.True(Run(U.SRVCMD_BACKUP_FILES, (U.BACKUP_PATH, backup), (U.COLLECTION_IDS, "holes")).Success);

            // The backup holds a change-log file with the same name as the original.
            Assert.Equal(Path.GetFileName(Log().Single()), Path.GetFileName(Log(backup).Single()));
            Assert.True(File.Exists(Path.Combine(backup, "holes", "attributes.json")));
            // After two backups into one path, exactly one holes-COPY-* folder sits beside the
            // current copy.
            Assert.Single(Directory.GetDirectories(backup, "holes-COPY-*"));
        }

        [Fact]
        public void UpdateAttribute_writes_a_change_log_entry()
        {
            using var db = Map();
            // Ids travel as decimal strings and appear as unsigned numbers in the entry, for
            // example "2" becomes 2ul.
            Assert.True(Run(U.SRVCMD_UPDATE_ATTRIBUTE, (U.NEW_ATTRIBUTE, Blob(new Lanbedex.Drillhole.V2.Attribute { Name = "Ag" })), (U.ATTRIBUTE_LIST_ID, "2"), (U.ATTRIBUTE_ID, "3")).Success);

            var entry = Entry(db);
            Assert.Equal("Ag", entry.UpdateAttribute.NewAttribute.Name);
            Assert.Equal(2ul, entry.UpdateAttribute.AttributeListId.Attributelistid);
        }

        [Fact]
        public void UpdateDatasheet_writes_a_change_log_entry_with_its_index()
        {
            using var db = Map();
            Assert.True(Run(U.SRVCMD_UPDATE_DATASHEET, (U.NEW_DATASHEET, Blob(new DatasheetDefinition { Datasheet = new DataSheet() })), (U.DATASHEET_ID, "4")).Success);

            Assert.Equal("4", Entry(db).UpdateDatasheet.DataSheetDefinition.Properties["index"]);
            // A definition read back from the service already carries its index.
            Assert.True(Run(U.SRVCMD_UPDATE_DATASHEET, (U.NEW_DATASHEET, Blob(new DatasheetDefinition { Datasheet = new DataSheet(), Properties = { ["index"] = "4" } })), (U.DATASHEET_ID, "4")).Success);
        }

        [Fact]
        public void RemoveAttribute_writes_a_change_log_entry()
        {
            using var db = Map();
            Assert.True(Run(U.SRVCMD_REMOVE_ATTRIBUTE, (U.ATTRIBUTE_LIST_ID, "2"), (U.ATTRIBUTE_ID, "3")).Success);

            var id = Entry(db).DeleteAttribute.AttributeId;
            // The deleted attribute's id carries list 2, attribute 3 and the collection's file
            // name from the default options.
            Assert.Equal((2ul, 3ul, "holes"), (id.Attributelistid, id.Attributeid, id.Collectionid.Filename));
        }

        [Fact]
        public void RemoveDatasheet_writes_a_change_log_entry()
        {
            using var db = Map();
            Assert.True(Run(U.SRVCMD_REMOVE_DATASHEET, (U.DATASHEET_ID, "4")).Success);

            Assert.Equal(4ul, Entry(db).DeleteDatasheet.DatasheetId.Datasheetid);
        }

        [Fact]
        public void UpdateDescription_writes_a_change_log_entry()
        {
            using var db = Map();
            Assert.True(Run(U.SRVCMD_UPDATE_DESCRIPTION, (U.COLLECTION_NAME, "n"), (U.COLLECTION_DESCRIPTION, "d")).Success);

            var info = Entry(db).UpdateDescription;
            Assert.Equal(("n", "d"), (info.Name, info.Description));
        }

        [Fact]
        public void InitializeFiles_reads_each_mapped_collection_of_the_restore_path()
        {
            using var db = Map();
            var restore = Path.Combine(project, "restore");
            // the collection names its own project folder and file name; the restore path holds a copy
            var xml = new XElement("collection", new XAttribute("projectfolder", project), new XAttribute("filename", "holes")).ToString();
            foreach (var folder in new[] { Path.Combine(project, "holes"), Path.Combine(restore, "holes") })
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "collection.xml"), xml);
            }
            // The map id option here matches the id already sent in the computer properties.
            Assert.True(Run(U.SRVCMD_INITIALIZE_FILES, (U.RESTORE_PATH, restore), (U.MAP_ID, MapId)).Success);
            // Initializing writes no change-log entry, but it still records the application
            // version.
            Assert.Empty(Log());
            Recorded(db);
            // The copy under the restore path has its projectfolder attribute rewritten to the
            // restore path.
            Assert.Equal(restore, (string)XElement.Load(Path.Combine(restore, "holes", "collection.xml")).Attribute("projectfolder"));
            // The collection file in the project folder is left byte-for-byte as written.
            Assert.Equal(xml, File.ReadAllText(Path.Combine(project, "holes", "collection.xml")));

            // the collection in both folders is read from each: one without its collection.xml fails the command
            File.Delete(Path.Combine(restore, "holes", "collection.xml"));
            Assert.False(Run(U.SRVCMD_INITIALIZE_FILES, (U.RESTORE_PATH, restore), (U.MAP_ID, MapId)).Success);
        }

        [Fact]
        public void Unknown_command_missing_option_and_unwritten_map_answer_false()
        {
            // A GUID the controller does not know.
            Assert.False(Run("{00000000-0000-0000-0000-000000000001}").Success);
            // The required new-attribute option is missing.
            Assert.False(Run(U.SRVCMD_INPUT_ATTRIBUTE).Success);
            // The collection id list is missing.
            Assert.False(Run(U.SRVCMD_BACKUP_FILES, (U.BACKUP_PATH, project)).Success);
            // No Map call was made, so data_map has no row for this test's map id.
            Assert.False(Run(U.SRVCMD_UPDATE_DESCRIPTION, (U.COLLECTION_NAME, "n"), (U.COLLECTION_DESCRIPTION, "d")).Success);
            // None of the failed commands left a change-log file.
            Assert.Empty(Log());
        }
    }
}
