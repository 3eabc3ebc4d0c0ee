/*
 * Stores app-specific custom data sets in a SQLite database through Entity Framework Core and
 * exposes them as project entries and hub entities. AppSpecificData rows are keyed by InternalId
 * but looked up by Name, which holds the project path. Each row can point to one RawData row
 * holding downloaded blob bytes, and several entries may share that row.
 * SqliteAppSpecificContentEntryService drives the flow: PostObtainEntityAsync unpacks an obtained
 * CustomDataSet, pulls its raw blob and upserts the rows; GetEntityAsync reissues the raw data's
 * BlobId and packs the row back into an entity; PrePublishEntityAsync pushes the stored bytes to
 * the blob service. StartAsync applies migrations and has to run before the other methods query
 * the tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using BrabeNix.BlobTransfer;
using BrabeNix.Common;
using BrabeNix.DrillholeCollection;
using BrabeNix.EntryService;
using BrabeNix.NexusBackendComms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BrabeNix.EntryService.AppSpecific
{
    /// <summary>
    /// Entity Framework row for one custom data set, keyed by InternalId. Name holds the project
    /// path the set was stored under, and every lookup in the service matches on it; Location is
    /// derived from that path and used to list the entries of one folder.
    /// </summary>
    public class AppSpecificData 
    {
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
        public string InternalId { get; set; }
        public int ClientId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Foreign key to RawData.UniqueId; null when the data set has no raw blob.
        /// </summary>
        public string RawDataId { get; set; }
        public string DataType { get; set; }
        public string DataContent { get; set; }
        public string? Location { get; set; }
        public long Size { get; set; }

        public RawData RawData { get; set; }

    }
    

    /// <summary>
    /// Row holding raw blob bytes, keyed by a GUID string created when an entry first gets raw
    /// data. Several AppSpecificData rows can reference one RawData row through their RawDataId.
    /// </summary>
    public class RawData
    {
        public string UniqueId { get; set; }

        public List<AppSpecificData> AppSpecificDataEntries { get; set; }
        public byte[] RawDataContent { get; set; }
        /// <summary>
        /// Id of the blob the bytes came from or will be pushed to; GetEntityAsync replaces it with
        /// a new GUID on each call.
        /// </summary>
        public string BlobId { get; set; }
        public string Hash { get; set; }

    }

    public static class AppSpecificDataExtensions
    {
        /// <summary>
        /// Builds the project entry returned to listing callers. The subtype string is the exact
        /// value CanHandle checks, so entries produced here are ones this service accepts.
        /// </summary>
        public static ProjectEntry ToProjectEntry(this AppSpecificData appSpecificDataEntry)
        {
            return new ProjectEntry(appSpecificDataEntry.Name,
                                    new ObjectInfo
                                    {
                                        ObjectType = ObjectType.AppSpecificDataSet,
                                        Name = appSpecificDataEntry.Name,
                                        LastModified = appSpecificDataEntry.LastModified,
                                        Size = (ulong) appSpecificDataEntry.Size,
                                        ObjectSubType = "type.googleapis.com/BrabeNix.Data.CustomDataSet"
                                    });
        }

        /// <summary>
        /// Copies the scalar fields into the protobuf message. The blob reference is set only when
        /// RawData is loaded, so callers read the row with Include(o =&gt; o.RawData) for the
        /// reference to appear.
        /// </summary>
        public static Data.CustomDataSet ToCustomDataSet(this AppSpecificData appSpecificDataEntry)
        {
            var customDataSet = new Data.CustomDataSet
            {
                InternalId = appSpecificDataEntry.InternalId,
                ClientId = appSpecificDataEntry.ClientId,
                Description = appSpecificDataEntry.Description,
                DataContent = appSpecificDataEntry.DataContent,
                DataType = appSpecificDataEntry.DataType,
            };

            if (appSpecificDataEntry.RawData != null)
            {
                customDataSet.RawDataBlobReference = new Hub.Api.Mm.V1.BlobReference() { Id = appSpecificDataEntry.RawData.BlobId.ToString() };
            }

            return customDataSet;
        }
    }

    /// <summary>
    /// EF Core context for the two tables. The path and parameterless constructors set a SQLite
    /// connection string that OnConfiguring applies; the options constructors leave connString
    /// empty, so the provider comes from the supplied options.
    /// </summary>
    public class NexusDataDbContext : DbContext
    {
        private string connString = "";
        public NexusDataDbContext(string dbFilePath)
        {
           // Example: a path of data/app.db gives the connection string "Data Source=data/app.db".
           connString = "Data Source=" + dbFilePath; 

        }

        public NexusDataDbContext() : base()
        {
            connString = "Data Source=NexusData.db;"; 
        }

        protected NexusDataDbContext(DbContextOptions options) : base(options)
        {
        }

        public NexusDataDbContext(DbContextOptions<NexusDataDbContext> options)
            : base(options)
        {
        }

        public DbSet<AppSpecificData> AppSpecificDataEntries { get; set; }
        public DbSet<RawData> RawDataEntries { get; set; }



        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Skipped when connString is empty, so options passed in through a constructor are not
            // overridden.
            if (!string.IsNullOrEmpty(connString))
            {
                optionsBuilder.UseSqlite(connString);
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
           
            modelBuilder.Entity<AppSpecificData>().HasKey(p => p.InternalId); 

            // UniqueId is also the principal key targeted by the optional one-to-many relationship
            // below, and PostObtainCustomDataSetAsync walks RawData.AppSpecificDataEntries to see
            // whether other entries still share a row.
            modelBuilder.Entity<RawData>().HasKey(p => p.UniqueId);


            // define the 1:n relationship between AppSpecificData and RawData
            modelBuilder.Entity<AppSpecificData>()
                .HasOne(x => x.RawData)
                .WithMany(x => x.AppSpecificDataEntries)
                .HasForeignKey(x => x.RawDataId)
                .HasPrincipalKey(x => x.UniqueId)
                .IsRequired(false);

            
            // The Name index serves the per-path lookups in GetEntryAsync, EntryExistsAsync and
            // GetEntityAsync; the Location index serves GetEntriesAsync.
            modelBuilder.Entity<AppSpecificData>().HasIndex(p => p.Name); 
            modelBuilder.Entity<AppSpecificData>().HasIndex(p => p.Location); 

        }
    }

    /// <summary>
    /// Content entry service for app-specific custom data sets. One NexusDataDbContext instance is
    /// shared across all calls, and the blob transfer service handles raw data pulls and pushes.
    /// </summary>
    public class SqliteAppSpecificContentEntryService : IContentEntryService, IStartable
    {
        private BrabeNix.BlobTransfer.IBlobTransferService? _blobTransferService;
        private Microsoft.Extensions.Logging.ILogger? _logger;
        private NexusDataDbContext _dbContext;

        public SqliteAppSpecificContentEntryService(NexusDataDbContext dbContext, IBlobTransferService blobTransferService, Microsoft.Extensions.Logging.ILogger? logger = null)
            
        {
            _dbContext = dbContext;
            _blobTransferService = blobTransferService;
            _logger = logger;

        }
       
        public async Task StartAsync()
        {
            // Applies pending migrations so the tables exist before any of the queries below run.
            await _dbContext.Database.MigrateAsync(); 
        }


        public bool CanHandle(ObjectType objectType, string? objectSubType = null)
        {
            // Both the object type and the exact subtype string must match; a null subtype is
            // rejected.
            return (objectType == ObjectType.AppSpecificDataSet) && (objectSubType == "type.googleapis.com/BrabeNix.Data.CustomDataSet");
        }

        public async Task<ProjectEntry?> GetEntryAsync(string projectPath)
        {
                // Matches Name exactly against the full project path and returns null when no row
                // has it.
                var entry = await _dbContext.AppSpecificDataEntries.FirstOrDefaultAsync(x => x.Name == projectPath);

                return entry?.ToProjectEntry();
        }

        public async Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath)
        {
            try
            {
                // Rows with a null Location are compared as an empty string. Any failure,
                // including one in AsLocation, is logged and yields an empty list instead of
                // throwing.
                var location = projectPath.AsLocation();

                   return (await _dbContext.AppSpecificDataEntries.Where(x => (x.Location ?? "") == location).ToListAsync()).Select(o=>o.ToProjectEntry()).ToList();
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error getting entries");
                return new List<ProjectEntry>();
            }
        }

        public async Task<bool> PostObtainEntityAsync(string projectPath, ObjectInfo objectInfo, Hub.Api.Mm.V1.Publish.ReferencedEntity referencedEntity)
        {
            var success = false;

            try
            {
                var entity = referencedEntity.Entity;

                // Other object types, or a dataset that does not unpack as CustomDataSet, are
                // skipped yet still count as success; only an exception, such as a failed blob
                // pull, makes the result false.
                if (objectInfo.ObjectType == ObjectType.AppSpecificDataSet && entity.Dataset.Obj.TryUnpack(out BrabeNix.Data.CustomDataSet customDataSet))
                {
                    await PostObtainCustomDataSetAsync(projectPath, objectInfo, customDataSet);
                }

                success = true;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error runnin PostObtainEntityAsync");
                success = false;
            }
            return success;
        }

        public async Task<bool> EntryExistsAsync(string projectPath)
        {
                return await _dbContext.AppSpecificDataEntries.FirstOrDefaultAsync(x => x.Name == projectPath) != null;
        }
        public async Task<Hub.Api.Mm.V1.Publish.Entity?> GetEntityAsync(string projectPath)
        {
            try
            {
                    // RawData is included so that ToCustomDataSet can emit the blob reference.
                    var dataEntry = await _dbContext.AppSpecificDataEntries
                                                 .Include(o=>o.RawData)
                                                 .FirstOrDefaultAsync(x => x.Name == projectPath);

                    if (dataEntry == null)
                    {
                        return null;
                    }

                    if (dataEntry.RawData != null)
                    {
                        // Each call gives the raw data row a fresh GUID as BlobId and saves it, so
                        // the entity built below references that new id; a PrePublishEntityAsync
                        // call given this entity then pushes the stored bytes under the same id.
                        var entry = await _dbContext.RawDataEntries.FirstOrDefaultAsync(x => x.UniqueId == dataEntry.RawDataId);
                        entry.BlobId = Guid.NewGuid().ToString();

                        await _dbContext.SaveChangesAsync();
                    }

                    return GetDatasetEntity(dataEntry);
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error runnin GetEntityAsync");
                // Errors, including a failed save, are logged and come back as a null entity, just
                // like a missing entry.
                return null;
            }
        }

        public async Task<bool> PrePublishEntityAsync(string projectPath, Hub.Api.Mm.V1.Publish.Entity entityData)
        {
            var success = false; 
            try
            {
                var entry = await GetEntryAsync(projectPath);

                // The upload runs only when the entry is an app-specific data set and the payload
                // unpacks as CustomDataSet; a missing entry throws when ObjectInfo is read, and
                // that exception is logged below.
                if (entry.ObjectInfo.ObjectType == ObjectType.AppSpecificDataSet && entityData.Dataset.Obj.TryUnpack(out BrabeNix.Data.CustomDataSet customDataSet))
                {
                    success = await PrePublishAsync(projectPath, customDataSet);
                }
                else
                {
                    success = false;
                }

                success = true;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error runnin PrePublishEntityAsync");
                success = false;
            }
            return success;
        }

        private async Task PostObtainCustomDataSetAsync(string projectPath, ObjectInfo objectInfo, Data.CustomDataSet customDataSet)
        {
                // The raw data is downloaded before any entry is changed, so a failed download
                // throws with nothing changed or saved.
                var rawDataContent = string.IsNullOrEmpty(customDataSet.RawDataBlobReference?.Id)
                    ? null
                    : await GetRemoteBlobAsync(customDataSet.RawDataBlobReference.Id);

                // Existing rows are found by project path, with RawData loaded so it can be
                // updated in place or detached.
                var dataEntry = _dbContext.AppSpecificDataEntries
                                                     .Include(o => o.RawData)
                                                     .FirstOrDefault(x => x.Name == projectPath);

                if (dataEntry == null)
                {
                    // Only a new row takes InternalId from the message; an existing row keeps its
                    // key.
                    dataEntry = new AppSpecificData
                    {
                        InternalId = customDataSet.InternalId,
                    };

                    _dbContext.AppSpecificDataEntries.Add(dataEntry);
                }

                dataEntry.LastModified = objectInfo.LastModified.UtcDateTime;
                dataEntry.Description = customDataSet.Description;
                // Name and Location are rewritten from the path each time, so the row stays
                // findable by GetEntryAsync and GetEntriesAsync.
                dataEntry.Name = projectPath;
                dataEntry.Location = projectPath.GetLocation();
                dataEntry.ClientId = customDataSet.ClientId;
                dataEntry.DataType = customDataSet.DataType;
                dataEntry.DataContent = customDataSet.DataContent;

                if (!string.IsNullOrEmpty(customDataSet.RawDataBlobReference?.Id))
                {
                    // An existing RawData row is reused and overwritten; a new one gets a GUID
                    // UniqueId, which becomes this entry's RawDataId on save.
                    if (dataEntry.RawData == null)
                    {
                        dataEntry.RawData = new RawData();
                        dataEntry.RawData.UniqueId = Guid.NewGuid().ToString();
                    }

                    dataEntry.RawData.BlobId = customDataSet.RawDataBlobReference.Id;
                    dataEntry.RawData.RawDataContent = rawDataContent;
                    dataEntry.RawData.Hash = (rawDataContent != null) ? rawDataContent.GetHashCode().ToString() : null; 
                }
                else
                {
                    // With no blob reference the link is cleared. The RawData row itself is
                    // deleted only when no entry with another Name still points to it, so shared
                    // raw data survives.
                    if (dataEntry.RawData != null)
                    {
                        if (!dataEntry.RawData.AppSpecificDataEntries.Any(x => x.Name != dataEntry.Name))
                        {
                            _dbContext.Remove(dataEntry.RawData);
                        }
                    }
                    dataEntry.RawData = null; 
                }

                // A single synchronous save commits the entry and raw data changes together.
                _dbContext.SaveChanges();
        }

        private async Task<byte[]> GetRemoteBlobAsync(string blobId)
        {
            try
            {
                using (MemoryStream writeStream = new MemoryStream())
                {
                    // The whole blob is buffered in memory and then copied to an array.
                    await _blobTransferService.PullBlobAsync(blobId, writeStream);
                    writeStream.Position = 0;

                    return writeStream.ToArray(); 
                }
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "Error getting remote Blob");
                // Rethrown after logging, so PostObtainEntityAsync returns false and nothing is
                // saved.
                throw;
            }
        }

        private async Task<bool> PrePublishAsync(string projectPath, Data.CustomDataSet customDataSet)
        {
                // FirstAsync throws when no row has this Name; PrePublishEntityAsync catches that
                // exception.
                var dataEntry = (await _dbContext.AppSpecificDataEntries
                                                 .Include(o => o.RawData)
                                                 .FirstAsync(x => x.Name == projectPath));

                if (dataEntry.RawData != null)
                {
                    using (var stream = new MemoryStream(dataEntry.RawData.RawDataContent))
                    {
                        // Pushes the stored bytes under the id from the incoming dataset, not the
                        // BlobId stored on the row.
                        await _blobTransferService.PushBlobAsync(customDataSet.RawDataBlobReference.Id, stream);
                        stream.Flush();
                        stream.Close();
                    }
                }

                return true;
        }

        private Hub.Api.Mm.V1.Publish.Entity GetDatasetEntity(AppSpecificData appSpecificData)
        {
            // Starts from the entity derived from the project entry's ObjectInfo, then attaches
            // the dataset payload.
            var entity = appSpecificData.ToProjectEntry().ObjectInfo.ToEntity();

            // The descriptor set is read from Protobufs/customdataset_fdset.bin next to the
            // executing assembly on every call; a missing file throws, and GetEntityAsync turns
            // that into null.
            var descriptorBytes = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Protobufs", "customdataset_fdset.bin"));
            var descriptorSet = Google.Protobuf.Reflection.FileDescriptorSet.Parser.ParseFrom(descriptorBytes);
            var customDataSet = appSpecificData.ToCustomDataSet();

            // The CustomDataSet is packed into an Any and sent together with its descriptor set;
            // the dataset and its info both use the ApplicationSpecific type.
            entity.Dataset = new Hub.Api.Mm.V1.Dataset.Dataset
            {
                Obj = Google.Protobuf.WellKnownTypes.Any.Pack(customDataSet),
                Type = Hub.Api.Mm.V1.Dataset.DatasetType.ApplicationSpecific,
                DatasetInfo = new Hub.Api.Mm.V1.Dataset.DatasetInfo
                {
                    Type = Hub.Api.Mm.V1.Dataset.DatasetType.ApplicationSpecific
                },
                DescriptorSet = descriptorSet
            };

            return entity;
        }
    }
}
