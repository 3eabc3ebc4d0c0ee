using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

using BrabeNix.Discovery;
using BrabeNix.FileStorage;

namespace BrabeNix
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Configure the integration to store data in the %APPLOCALDATA% of the user.
        /// 
        /// Configuration data will be stored in "%APPLOCALDATA%\{appName}\configuration\"
        /// Staged data will be stored in "%APPLOCALDATA%\{appName}\data\"
        /// Temporary data will be stored in "%APPLOCALDATA%\{appName}\temp\"
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        /// <param name="appName">the application's name</param>
        public static void UseAppStorageConfiguration(this IServiceCollection serviceCollection, string appName) =>
            serviceCollection.AddSingleton<IStorageConfiguration>(provider => new AppStorageConfiguration(appName));


        /// <summary>
        /// Configure the integration to store data in the folder indicated by parameters.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        /// <param name="configPath">folder for keeping configuration across instances of the app</param>
        /// <param name="dataPath">folder to store downloaded simulation data</param>
        /// <param name="tempPath">folder to store temporary artifacts for simulation data creation and upload</param>
        public static void UseStorageConfiguration(this IServiceCollection serviceCollection, string configPath, string dataPath, string tempPath) =>
            serviceCollection.AddSingleton<IStorageConfiguration>(provider => new StorageConfiguration(configPath, dataPath, tempPath));

        /// <summary>
        /// Configures the app's DataHub environment setting to use the specified discovery endpoint URL.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        /// <param name="discoveryEndpointUrl">The URL to the discovery (Identity Provider) endpoint</param>
        public static void UseLocalDataHubEnvironment(this IServiceCollection serviceCollection, string discoveryEndpointUrl) =>
            serviceCollection.AddSingleton<IDiscoveryConfiguration>(serviceProvider => new DiscoveryConfiguration(discoveryEndpointUrl));

        /// <summary>
        /// Configures the app's DataHub environment setting to use the local endpoint HuB server.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        public static void UseLocalDataHubEnvironment(this IServiceCollection serviceCollection) =>
            serviceCollection.AddSingleton<IDiscoveryConfiguration, LocalDiscoveryConfiguration>();

        /// <summary>
        /// Configures the app's DataHub environment setting to use the DEV endpoint HuB server.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        public static void UseDevDataHubEnvironment(this IServiceCollection serviceCollection) =>
            serviceCollection.AddSingleton<IDiscoveryConfiguration, DevDiscoveryConfiguration>();

        /// <summary>
        /// Configures the app's DataHub environment setting to use the STAGING endpoint HuB server.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        public static void UseStagingDataHubEnvironment(this IServiceCollection serviceCollection) =>
            serviceCollection.AddSingleton<IDiscoveryConfiguration, StagingDiscoveryConfiguration>();

        /// <summary>
        /// Configures the app's DataHub environment setting to use the PROD endpoint HuB server.
        /// </summary>
        /// 
        /// <param name="serviceCollection"></param>
        public static void UsePRodDataHubEnvironment(this IServiceCollection serviceCollection) =>
            serviceCollection.AddSingleton<IDiscoveryConfiguration, ProductionDiscoveryConfiguration>();
    }
}
