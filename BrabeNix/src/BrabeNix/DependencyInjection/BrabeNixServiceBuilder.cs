using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using BrabeNix.BlobTransfer;
using BrabeNix.Common.DependencyInjection;
using BrabeNix.Discovery;
using BrabeNix.EntryService;
using BrabeNix.EntryService.AppSpecific;
using BrabeNix.EntryService.DrillholeCollection;
using BrabeNix.EntryService.FileSystem;
using BrabeNix.FileStorage;
using BrabeNix.KeyValueStorage;
using BrabeNix.Licensing;
using BrabeNix.NexusBackendComms;
using BrabeNix.NexusSession;
using BrabeNix.NexusSession.SessionPersistence;
using BrabeNix.DrillholeCollection;
using BrabeNix.ProjectContent;
using BrabeNix.PushNotifications;
using BrabeNix.Stage;
using BrabeNix.ClientAppInfo;
using BrabeNix.CheckOuts;
using BrabeNix.EntityLinks;
using BrabeNix.EntityLinks.Peristence;

namespace BrabeNix.DependencyInjection
{
    /// <summary>
    /// Fluent builder that adds Brabenix registrations to one service collection; every
    /// With method appends registrations and returns the same builder, so calls can be chained in
    /// any order before the provider is built.
    /// </summary>
    public class BrabeNixServiceBuilder : IBrabeNixServiceBuilder
    {
        private readonly IServiceCollection _services;

        /// <summary>
        /// When useDefaults is false nothing is registered here, and the caller must supply every
        /// service the integration needs through the With methods.
        /// </summary>
        public BrabeNixServiceBuilder(IServiceCollection services, bool useDefaults = true)
        {
            _services = services;
            if (useDefaults)
            {
                // Default registrations
                _services.AddStartableSingleton<IBrabeNixService, BrabeNixService>();
                _services.AddSingleton<INexusCommsService, NexusGrpcCommsService>();
                _services.AddSingleton<IBlobTransferService, RestBlobTransferService>();
                _services.AddSingleton<IFileStorageService, FileStorageService>();
                _services.AddSingleton<IAppletDiscoveryService, GrpcAppletDiscoveryService>();
                _services.AddSingleton<ISessionPersistenceService, FileSystemSessionPersistenceService>();
                _services.AddStartableSingleton<ISessionService, SessionService>();
                _services.AddSingleton<IStageService, StageService>();
                _services.AddSingleton<IKeyValueStorageService, KeyValueStorageService>();
                _services.AddSingleton<IEntryService, FileEntryService>();
                _services.AddSingleton<IEntryService, FolderEntryService>();
                _services.AddSingleton<ICheckOutService, CheckOutService>();
            }
        }

        /// <summary>
        /// The instance is registered as IEntityLinkService and shared for the provider's lifetime;
        /// calling this after WithSqliteProjectContentService makes this instance the one resolved
        /// singly.
        /// </summary>
        public IBrabeNixServiceBuilder WithEntityLinkService(IEntityLinkService entityLinkService)
        {
            _services.AddSingleton(entityLinkService);
            return this;
        }

        public IBrabeNixServiceBuilder WithProjectContentService(IProjectContentService projectContentService)
        {
            _services.AddSingleton(projectContentService);
            return this;
        }

        public IBrabeNixServiceBuilder WithClientAppInfoService(IClientAppInfoService clientAppInfoService)
        {
            _services.AddSingleton(clientAppInfoService);
            return this;
        }

        public IBrabeNixServiceBuilder WithLicenceSessionService(ILicenceSessionService licenceSessionService)
        {
            _services.AddSingleton(licenceSessionService);
            return this;
        }

        /// <summary>
        /// Adds both the SQLite entity link service and the project content service, so
        /// ProjectContentService can resolve IEntityLinkService without a separate
        /// WithEntityLinkService call.
        /// </summary>
        public IBrabeNixServiceBuilder WithSqliteProjectContentService(string dbPath)
        {
            _services.RegisterEntitySqliteLinksService(dbPath);
            _services.AddSingleton<IProjectContentService, ProjectContentService>();
            return this;
        }

        public IBrabeNixServiceBuilder WithEnvironment(NexusEnvironment environment)
        {
            // The environment value itself is registered too, so services can depend on
            // NexusEnvironment directly as well as on the discovery configuration built from it.
            _services.AddSingleton(typeof(NexusEnvironment), environment);
            // The configuration is built lazily on first resolution, so an undefined enum value
            // throws ArgumentOutOfRangeException then, not when this method is called.
            _services.AddSingleton<IDiscoveryConfiguration>(provider => environment switch
            {
                NexusEnvironment.Local => new LocalDiscoveryConfiguration(),
                NexusEnvironment.Dev => new DevDiscoveryConfiguration(),
                NexusEnvironment.Staging => new StagingDiscoveryConfiguration(),
                NexusEnvironment.Production => new ProductionDiscoveryConfiguration(),
                _ => throw new ArgumentOutOfRangeException(nameof(environment), environment, null)
            });
            return this;
        }
        
        
        public IBrabeNixServiceBuilder WithStorageConfiguration(IStorageConfiguration storageConfiguration)
        {
            _services.AddSingleton(storageConfiguration);
            return this;
        }

        /// <summary>
        /// Appends rather than replaces, so the given instance joins the default file and folder
        /// entry services.
        /// </summary>
        public IBrabeNixServiceBuilder WithEntryService(IEntryService entryService)
        {
            _services.AddSingleton(entryService);
            return this;
        }
        
        public IBrabeNixServiceBuilder WithLogger(ILogger logger)
        {
            _services.AddSingleton(logger);
            return this;
        }

        /// <summary>
        /// Registers an IStorageConfiguration; RegisterSqliteDbConnection reads it for relative
        /// paths, so call this before any SQLite With method for it to take effect there.
        /// </summary>
        public IBrabeNixServiceBuilder WithAppStorageConfiguration(string applicationName)
        {
            _services.AddSingleton<IStorageConfiguration>(new AppStorageConfiguration(applicationName));
            return this;
        }
        
        /// <summary>
        /// Registers a drillhole entry service of the given type plus its config and data
        /// processor; a supplied config is always added, while the default config and the processor
        /// are added only when nothing is registered yet.
        /// </summary>
        public IBrabeNixServiceBuilder WithBaseDrillholeEntryServices<TEntryService>(IDrillholeCollectionConfig? drillholeCollectionConfig = null)
            where TEntryService : BaseDrillholeCollectionEntryService
        {
            if (drillholeCollectionConfig != null)
            {
                _services.AddSingleton(drillholeCollectionConfig);
            }
            else
            {
                _services.EnsureRegistered<IDrillholeCollectionConfig, DefaultDrillholeCollectionConfig>();
            }

            _services.EnsureRegistered<IDrillholeCollectionDataProcessor, DrillholeCollectionDataProcessor>();
            
            /*
             * *IMPORTANT* We register by implementation type because we want a new instance
             * of the support channel data service to be created for each folder entry service
             */
            _services.AddSingleton<IEntryService, TEntryService>();
            
            
            return this;
        }
        
        /// <summary>
        /// Unlike the instance overload, the config type is always added, even if another
        /// IDrillholeCollectionConfig is already registered; the last one added wins on single
        /// resolution.
        /// </summary>
        public IBrabeNixServiceBuilder WithBaseDrillholeEntryServices<TEntryService, TDrillholeCollectionConfig>()
            where TEntryService : BaseDrillholeCollectionEntryService
            where TDrillholeCollectionConfig : DrillholeCollectionConfig
        {
            _services.AddSingleton<IDrillholeCollectionConfig, TDrillholeCollectionConfig>();

            _services.EnsureRegistered<IDrillholeCollectionDataProcessor, DrillholeCollectionDataProcessor>();
            
            /*
             * *IMPORTANT* We register by implementation type because we want a new instance
             * of the support channel data service to be created for each folder entry service
             */
            _services.AddSingleton<IEntryService, TEntryService>();
            
            
            return this;
        }
        
        /// <summary>
        /// The caller owns construction of the entry service, so the container never builds or
        /// resolves its constructor dependencies.
        /// </summary>
        public IBrabeNixServiceBuilder WithBaseDrillholeEntryServices(BaseDrillholeCollectionEntryService drillholeCollectionEntryService, IDrillholeCollectionConfig? drillholeCollectionConfig = null)
        {
            if (drillholeCollectionConfig != null)
            {
                _services.AddSingleton(drillholeCollectionConfig);
            }
            else
            {
                _services.EnsureRegistered<IDrillholeCollectionConfig, DefaultDrillholeCollectionConfig>();
            }

            _services.EnsureRegistered<IDrillholeCollectionDataProcessor, DrillholeCollectionDataProcessor>();
            
            /*
             * *IMPORTANT* We register by instance because we want the user provided drillholeCollectionEntryService instance
             * to be used
             */
            _services.AddSingleton<IEntryService>(drillholeCollectionEntryService);
            
            return this;
        }
        
        /// <summary>
        /// Configures and registers services for handling drillhole collections from Excel files.
        /// </summary>
        /// <param name="drillholeCollectionConfig">
        /// Optional configuration object for the drillhole collection. 
        /// If <c>null</c>, the default configuration is used.
        /// </param>
        /// <returns>
        /// The <see cref="IBrabeNixServiceBuilder"/> instance for method chaining.
        /// </returns>
        /// <remarks>
        /// This method registers the necessary services for processing and managing drillhole collection data from Excel files. 
        /// Alternatively use <see cref="WithBaseDrillholeEntryServices"/> to use a custom <see cref="BaseDrillholeCollectionEntryService"/>.
        /// </remarks>
        public IBrabeNixServiceBuilder WithExcelDrillholeEntryServices(DrillholeCollectionConfig? drillholeCollectionConfig = null)
        {
            // The config is passed as IDrillholeCollectionConfig, so null falls back to
            // DefaultDrillholeCollectionConfig unless one is already registered.
            return WithBaseDrillholeEntryServices<ExcelDrillholeCollectionEntryService>(drillholeCollectionConfig);
        }
        
        public IBrabeNixServiceBuilder WithExcelDrillholeEntryServices<TDrillholeCollectionConfig>() where TDrillholeCollectionConfig : DrillholeCollectionConfig
        {
            return WithBaseDrillholeEntryServices<ExcelDrillholeCollectionEntryService, TDrillholeCollectionConfig>();
        }

        /// <summary>
        /// Configures and registers services for handling app-specific content using SQLite as the backend storage.
        /// </summary>
        /// <param name="dbPath">The file path to the SQLite database where app-specific content will be stored. Can also be relative to the app data directory.</param>
        /// <returns>
        /// The <see cref="IBrabeNixServiceBuilder"/> instance for method chaining.
        /// </returns>
        /// <remarks>
        /// This method registers an entry service to manage content stored in the specified SQLite database. 
        /// A <see cref="SqliteAppSpecificContentEntry"/> can represent any content that requires a custom application 
        /// to edit it. The content is not directly readable or editable from external tools, but can live within a 
        /// tree structure of <see cref="SqliteAppSpecificFolderEntry"/> for hierarchical organization.
        /// </remarks>
        public IBrabeNixServiceBuilder WithSqliteAppSpecificEntryServices(string dbPath)
        {
            // The connection is a shared, already open singleton; the DbContext below reuses it
            // instead of opening its own.
            _services.RegisterSqliteDbConnection<NexusDataDbConnection>(dbPath);
            
            // Options are singleton so they can hold the singleton connection, while the context
            // is scoped, so each scope gets its own change tracker over the one connection.
            _services.AddDbContext<NexusDataDbContext>(
                (sp, options) =>
                {
                    var connection = sp.GetRequiredService<NexusDataDbConnection>();
                    options.UseSqlite(connection);
                    
                }, ServiceLifetime.Singleton, ServiceLifetime.Scoped);
            
            
            // Both SQLite entry services are started singletons and are added alongside any other
            // IEntryService registrations.
            _services.AddStartableSingleton<IEntryService, SqliteAppSpecificContentEntryService>();
            _services.AddStartableSingleton<IEntryService, SqliteAppSpecificFolderEntryService>();
            
            return this;
        }

        public IBrabeNixServiceBuilder WithNotificationsService()
        {
            _services.AddSingleton<INotificationsService, NotificationsService>();
            return this;
        }

        public IBrabeNixServiceBuilder WithCheckOutService(ICheckOutService checkOutService)
        {
            _services.AddSingleton(checkOutService);
            return this;
        }
    }
}
