/*
 * Fluent builder for configuring the library's services. Each method returns the builder so calls
 * can be chained, and each one supplies a single dependency or implementation. Services can be
 * given as instances, as generic type arguments, or by a database path or application name for
 * SQLite, Excel or app-storage setups. The drillhole entry services take an optional collection
 * config. When that config is a type argument, it must derive from DrillholeCollectionConfig.
 */
using Microsoft.Extensions.Logging;
using BrabeNix.CheckOuts;
using BrabeNix.ClientAppInfo;
using BrabeNix.Discovery;
using BrabeNix.DrillholeCollection;
using BrabeNix.EntityLinks;
using BrabeNix.EntryService;
using BrabeNix.EntryService.DrillholeCollection;
using BrabeNix.FileStorage;
using BrabeNix.Licensing;
using BrabeNix.ProjectContent;

namespace BrabeNix.DependencyInjection
{
    public interface IBrabeNixServiceBuilder
    {
        IBrabeNixServiceBuilder WithEnvironment(NexusEnvironment environment);
        IBrabeNixServiceBuilder WithStorageConfiguration(IStorageConfiguration storageConfiguration);
        IBrabeNixServiceBuilder WithEntryService(IEntryService entryService);
        IBrabeNixServiceBuilder WithLogger(ILogger logger);
        IBrabeNixServiceBuilder WithEntityLinkService(IEntityLinkService entityLinkService);
        IBrabeNixServiceBuilder WithProjectContentService(IProjectContentService projectContentService);
        IBrabeNixServiceBuilder WithClientAppInfoService(IClientAppInfoService clientAppInfoService);
        IBrabeNixServiceBuilder WithLicenceSessionService(ILicenceSessionService licenceSessionService);
        IBrabeNixServiceBuilder WithCheckOutService(ICheckOutService checkOutService);
        IBrabeNixServiceBuilder WithBaseDrillholeEntryServices<TEntryService>(IDrillholeCollectionConfig drillholeCollectionConfig = null)
            where TEntryService : BaseDrillholeCollectionEntryService;
        IBrabeNixServiceBuilder WithBaseDrillholeEntryServices<TEntryService, TDrillholeCollectionConfig>()
            where TEntryService : BaseDrillholeCollectionEntryService
            where TDrillholeCollectionConfig : DrillholeCollectionConfig;
        /// <summary>
        /// Instance form of the drillhole setup; the config may be left null.
        /// </summary>
        IBrabeNixServiceBuilder WithBaseDrillholeEntryServices(BaseDrillholeCollectionEntryService drillholeCollectionEntryService, IDrillholeCollectionConfig drillholeCollectionConfig = null);
        IBrabeNixServiceBuilder WithAppStorageConfiguration(string applicationName);
        IBrabeNixServiceBuilder WithSqliteProjectContentService(string dbPath);
        IBrabeNixServiceBuilder WithExcelDrillholeEntryServices(DrillholeCollectionConfig drillholeCollectionConfig = null);
        IBrabeNixServiceBuilder WithExcelDrillholeEntryServices<TDrillholeCollectionConfig>()
            where TDrillholeCollectionConfig : DrillholeCollectionConfig;
        /// <summary>
        /// Uses the same kind of database path as WithSqliteProjectContentService, but for the
        /// app-specific entry services.
        /// </summary>
        IBrabeNixServiceBuilder WithSqliteAppSpecificEntryServices(string dbPath);
        IBrabeNixServiceBuilder WithNotificationsService();
    }
}
