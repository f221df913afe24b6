using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Brimera.Infrastructure.Persistence.Sqlite.Models;
using Brimera.Infrastructure.Persistence.Sqlite.Repositories;
using Brimera.ApplicationObjects;

namespace Brimera.Infrastructure.Persistence.Sqlite.Extensions
{
    /// <summary>
    /// Extensions for dependency injection registration
    /// </summary>
    public static class SqliteExtensions
    {
        /// <summary>
        /// Registers SQLite local database services
        /// </summary>
        /// <param name="services">Service collection</param>
        /// <param name="databaseFileName">Database file name</param>
        /// <param name="warmUp">Whether to warm up the database on registration</param>
        /// <returns>Service collection for chaining</returns>
        public static IServiceCollection AddLocalSqlite(
            this IServiceCollection services,
            string databaseFileName = "brimera_local.db",
            bool warmUp = true)
        {
            // The folder is created at registration time, before any database instance exists.
            var dataFolder = System.IO.Path.Combine(SystemConfig.GetBaseDirDataPath(), "Database");
            Directory.CreateDirectory(dataFolder);
            var dbPath = System.IO.Path.Combine(dataFolder, databaseFileName);
            
            // Register the database as singleton
            services.AddSingleton(sp =>
            {
                // Built lazily on first resolution of LocalDatabase and shared for the lifetime of
                // the container.
                var database = new LocalDatabase(dbPath);
                
                // The returned task is not awaited, so initialization failures are not observed
                // here and early callers may run before the tables exist.
                if (warmUp)
                {
                    // Fire-and-forget warm up: ensure key tables exist at startup
                    database.EnsureInitializedAsync(typeof(LocalOrder));
                }
                
                return database;
            });
            
            // Register repositories as singletons
            services.AddSingleton<ILocalRepository<LocalOrder>, LocalOrderRepository>();
            // This adds a second singleton registration, so resolving it through the interface and
            // through the concrete type yields two separate instances.
            services.AddSingleton<LocalOrderRepository>(); // Also register concrete type for convenience
            
            return services;
        }

    }
}
