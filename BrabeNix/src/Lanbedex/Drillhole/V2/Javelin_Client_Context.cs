using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Design;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL;

namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// File Context database design object
    /// </summary>
    public partial class Javelin_Client_Context : DbContext
    {
        /// <summary>
        /// Normal Constructor
        /// </summary>
        public Javelin_Client_Context()
        {
            // the user and password come from the PostgreSQL environment (PGUSER, PGPASSWORD or PGPASSFILE)
            var connection_string = "Host=db.example;Port=26257;Database=defaultdb;Application Name=Drillhole";

            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connection_string);
            connection_ = new NpgsqlConnection(builder.ConnectionString);
        }
    }
}
