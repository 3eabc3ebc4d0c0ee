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
            var connection_string = "Data Source=db.example:26257/defaultdb?sslmode=disable;USER ID=root;Password=;Application Name=Drillhole";

            // The builder parses the string here, so a malformed one throws in the constructor;
            // the connection is created but not opened.
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connection_string);
            connection_ = new NpgsqlConnection(builder.ConnectionString);
        }
    }
}
