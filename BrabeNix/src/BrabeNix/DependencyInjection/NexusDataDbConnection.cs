/*
 * Separate SQLite connection type so the app-specific content database resolves apart from the
 * entity-links connection.
 */
using Microsoft.Data.Sqlite;

namespace BrabeNix.DependencyInjection;

public class NexusDataDbConnection : SqliteConnection
{
    public NexusDataDbConnection(string connString) : base(connString)
    {
    }
}
