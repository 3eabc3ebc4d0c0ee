/*
 * Separate SQLite connection type so the entity-links database can be registered and resolved on
 * its own.
 */
using Microsoft.Data.Sqlite;

namespace BrabeNix.DependencyInjection;

public class EntityLinksDbConnection : SqliteConnection
{
    public EntityLinksDbConnection(string connString) : base(connString)
    {
    }
}
