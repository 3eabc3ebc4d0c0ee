/*
 * Drives the drillhole plug-in's Controller as a host would: it queries capabilities, binds,
 * writes collection files and a collection map into the PostgreSQL database, then executes a fixed
 * list of service commands and prints each result. The nested Host answers service discovery
 * itself. Commands run in the listed order; each request carries the shared connection, user, map
 * id and project options, plus its own. The map id "map", file name "holes" and project folder
 * must agree between the files, the database row and the options.
 */
using BrabeNix.Abstractions;
using BrabeNix.Discovery;
using Google.Protobuf;
using Lanbedex.Drillhole.V2;
using Npgsql;
using System.Xml.Linq;
using U = Lanbedex.Drillhole.V2.DrillholeServiceImpl.DrillholeUtils;

// drillhole-plugin <project folder>: the host's part for the server-side drillhole plug-in. Its
// PostgreSQL database is the one .ci/run sets up, or the connection string in DRILLHOLE_CONNECTION.
static class DrillholePluginCommand
{
    /// <summary>
    /// Acts as both the host and its own discovery; every service guid resolves to localhost port
    /// 5000.
    /// </summary>
    class Host : IHost, IServiceDiscovery
    {
        public IServiceDiscovery CreateServiceDiscovery() => this;
        public Task<ServiceEndpoint> DiscoverAsync(string guid) => Task.FromResult(new ServiceEndpoint { Host = "localhost", Port = 5000 });
    }

    public static async Task Run(string[] args)
    {
        string project = Path.GetFullPath(args.Length > 0 ? args[0] : "drillhole-project");
        // DRILLHOLE_CONNECTION, when set, replaces this default connection string for both the map
        // insert and every command.
        string connection = Environment.GetEnvironmentVariable("DRILLHOLE_CONNECTION")
            ?? "Host=localhost;Database=drillhole;Username=drillhole;Password=drillhole";
        Directory.CreateDirectory(project);
        var host = new Host();
        var controller = new Controller();

        var capabilities = await controller.QueryCapabilities(host, new QueryCapabilitiesRequest(), default);
        Console.WriteLine($"QueryCapabilities: found {capabilities.Found}, {capabilities.Capabilities.Count} capabilities");
        var bind = new BindRequest();
        // The request is kept in a variable so its ServiceContext, which Bind fills, can be listed
        // after the call.
        Console.WriteLine($"Bind: success {(await controller.Bind(host, bind, default)).Success}, context {string.Join(", ", bind.ServiceContext.Keys)}");

        // The host keeps its collections (each folder with its collection.xml naming its project folder
        // and file name, here in the project and copied to a restore path) and writes their map, keyed
        // by the map id, to the plug-in's database.
        string restore = Path.Combine(project, "restore");
        // The same collection.xml goes into the project folder and the restore path, naming the
        // project folder and the file name "holes" used in the options below.
        string xml = new XElement("collection", new XAttribute("projectfolder", project), new XAttribute("filename", "holes")).ToString();
        foreach (string folder in new[] { Path.Combine(project, "holes"), Path.Combine(restore, "holes") })
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "collection.xml"), xml);
        }
        var map = new CollectionData { Collectionid = { new CollectionId { Filename = "holes", Projectfolder = project, Projectid = "example" } } };
        using (var db = new NpgsqlConnection(connection))
        {
            db.Open();
            // The upsert makes a rerun replace the row for map id "map" instead of failing on the
            // duplicate key.
            using var command = new NpgsqlCommand("insert into data_map (map_id, collection_data) values (@map, @data) on conflict (map_id) do update set collection_data = excluded.collection_data", db);
            command.Parameters.AddWithValue("map", "map");
            command.Parameters.AddWithValue("data", map.ToByteArray());
            command.ExecuteNonQuery();
        }

        // Protobuf messages travel in the string options as base64 of their serialized bytes.
        string attribute = new Lanbedex.Drillhole.V2.Attribute { Name = "Au" }.ToByteString().ToBase64();
        string datasheet = new DatasheetDefinition { Datasheet = new DataSheet() }.ToByteString().ToBase64();
        // Each entry is the printed name, the command guid and the options specific to that
        // command.
        var commands = new (string name, string guid, (string, string)[] options)[]
        {
            ("initialize files", U.SRVCMD_INITIALIZE_FILES, new[] { (U.RESTORE_PATH, restore), (U.MAP_ID, "map") }),
            ("input attribute", U.SRVCMD_INPUT_ATTRIBUTE, new[] { (U.NEW_ATTRIBUTE, attribute) }),
            ("input datasheet", U.SRVCMD_INPUT_DATASHEET, new[] { (U.NEW_DATASHEET, datasheet) }),
            ("update attribute", U.SRVCMD_UPDATE_ATTRIBUTE, new[] { (U.NEW_ATTRIBUTE, attribute), (U.ATTRIBUTE_LIST_ID, "1"), (U.ATTRIBUTE_ID, "1") }),
            ("update datasheet", U.SRVCMD_UPDATE_DATASHEET, new[] { (U.NEW_DATASHEET, datasheet), (U.DATASHEET_ID, "1") }),
            ("remove attribute", U.SRVCMD_REMOVE_ATTRIBUTE, new[] { (U.ATTRIBUTE_LIST_ID, "1"), (U.ATTRIBUTE_ID, "1") }),
            ("remove datasheet", U.SRVCMD_REMOVE_DATASHEET, new[] { (U.DATASHEET_ID, "1") }),
            ("update description", U.SRVCMD_UPDATE_DESCRIPTION, new[] { (U.COLLECTION_NAME, "holes"), (U.COLLECTION_DESCRIPTION, "example holes") }),
            ("backup files", U.SRVCMD_BACKUP_FILES, new[] { (U.BACKUP_PATH, Path.Combine(project, "backup")), (U.COLLECTION_IDS, "holes") }),
        };
        foreach (var (name, guid, options) in commands)
        {
            var request = new ExecuteCommandRequest { Processinfo = new ProcessInfo {
                Datasource = new DatasourceInfo { Connectionstring = connection },
                ServiceCommand = new ServiceCommand { Guid = guid },
                ServerCredentials = new ServerCredentials { UserInfo = new UserInfo { UserId = Environment.UserName }, ComputerInfo = new ComputerInfo { ComputerName = Environment.MachineName } } } };
            // The map id is also passed in the computer properties, with the same "map" key
            // written to data_map above.
            request.Processinfo.ServerCredentials.ComputerInfo.Properties[U.MAP_ID] = "map";
            request.Options[U.FILE_NAME] = "holes";
            request.Options[U.PROJECT_FOLDER] = project;
            request.Options[U.PROJECT_ID] = "example";
            // Command options are applied after the shared ones, so a repeated key would override
            // the shared value.
            foreach (var (key, value) in options)
            {
                request.Options[key] = value;
            }
            var response = await controller.Execute(host, request, default);
            Console.WriteLine($"{name}: success {response.Success}{string.Concat(response.Messages.Select(m => ", " + m))}");
        }
    }
}
