using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using BrabeNix.Common.DependencyInjection;
using BrabeNix.EntityLinks;
using BrabeNix.EntityLinks.Peristence;
using BrabeNix.FileStorage;

namespace BrabeNix.DependencyInjection
{
    /// <summary>
    /// Registration helpers for SQLite connections, entity link persistence and the builder entry
    /// point.
    /// </summary>
    public static class IServiceCollectionExtensions
    {
        /// <summary>
        /// Registers a singleton instance of <see cref="TConnection"/> with a pre-opened connection to a SQLite database.
        /// This method is useful for dependency injection scenarios where a single connection instance is required,
        /// such as with ORMs like EF Core or for custom database access patterns.
        /// </summary>
        /// <typeparam name="TConnection">
        /// The connection type to register. This must be a subclass of <see cref="SqliteConnection"/>.
        /// The type must have a public constructor that takes a single <see cref="string"/> parameter (the connection string).
        /// </typeparam>
        /// <param name="services">
        /// The <see cref="IServiceCollection"/> to which the singleton instance will be added.
        /// </param>
        /// <param name="dbPath">
        /// The file path to the SQLite database. A relative path is resolved against the app storage directory.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if no suitable constructor is found for the <see cref="TConnection"/> type.
        /// This ensures that the specified type conforms to the expected dependency injection pattern.
        /// </exception>
        /// <remarks>
        /// By default, the method provides the database connection to the service as a singleton.
        /// This means that a single connection instance is created and shared across the application.
        /// This design is ideal for scenarios where the connection is reused, such as long-lived singleton services or
        /// features that maintain open connections for optimal performance.
        ///
        /// However, singleton connections must be handled carefully to avoid resource contention or connection corruption.
        /// For ORMs like EF Core, singleton connections can be paired with <see cref="ServiceLifetime.Scoped"/> for the
        /// <see cref="DbContext"/> to ensure per-request or per-operation isolation.
        /// </remarks>
        public static void RegisterSqliteDbConnection<TConnection>(this IServiceCollection services,
            string dbPath) where TConnection : SqliteConnection
        {
            // Relative paths are resolved at registration time, so only an IStorageConfiguration
            // already registered is seen; otherwise the current-directory configuration is used.
            if (!Path.IsPathRooted(dbPath))
            {
                var storageConfig = services.GetWithDefault<IStorageConfiguration, CurrentDirectoryStorageConfiguration>();
                dbPath = Path.Combine(storageConfig.AppPath, dbPath);
            }
            // Registered as a factory keyed by TConnection, so the connection is created and
            // opened on first resolution and shared afterwards.
            services.AddSingleton(
                provider =>
                {
                    // Get the constructor that takes a single string parameter
                    var constructor = typeof(TConnection).GetConstructor(new[] { typeof(string) });
                    // Checked at resolution rather than registration, so a type without a
                    // single-string constructor fails only when first requested.
                    if (constructor == null)
                    {
                        throw new InvalidOperationException(
                            $"No suitable constructor found for {typeof(TConnection).Name}");
                    }
                    
                    // Create the instance
                    var connectionString = new SqliteConnectionStringBuilder { DataSource = dbPath }.ToString();
                    var connection = (TConnection)constructor.Invoke(new object[] { connectionString });
                    // Opened here so EF Core and other users get a live connection; a missing
                    // directory or locked file surfaces as an exception from this resolution.
                    connection.Open();
                    return connection;
                });  
        }
        
        /// <summary>
        /// Wires the entity link database: an open shared connection, a scoped DbContext over it,
        /// and a started SqliteEntityLinkService.
        /// </summary>
        public static void RegisterEntitySqliteLinksService(this IServiceCollection services,
            string dbPath)
        {
            services.RegisterSqliteDbConnection<EntityLinksDbConnection>(dbPath);
            
            services.AddDbContext<EntityLinksDbContext>(
                (sp, options) =>
                {
                    var connection = sp.GetRequiredService<EntityLinksDbConnection>();
                    options.UseSqlite(connection);
                }, ServiceLifetime.Singleton, ServiceLifetime.Scoped);
            
            services.AddStartableSingleton<IEntityLinkService, SqliteEntityLinkService>();
        }
        
        /// <summary>
        /// Registers the BrabeNix services.
        /// </summary>
        /// <param name="services">The service collection to register the services with.</param>
        /// <param name="useDefaults">Whether the default services are registered.</param>
        /// <returns>The service builder for chaining.</returns>
        public static IBrabeNixServiceBuilder UseBrabeNix(this IServiceCollection services, bool useDefaults = true)
        {
            // Constructing the builder performs the default registrations immediately when
            // useDefaults is true.
            var builder = new BrabeNixServiceBuilder(services, useDefaults);
            return builder;
        }
    }
}
