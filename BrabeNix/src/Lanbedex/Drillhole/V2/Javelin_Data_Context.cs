using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Design;
using BrabeNix.Abstractions;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL;

namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// Javelin Data Context
    /// </summary>
    public partial class Javelin_Data_Context : DbContext
    {
        /// <summary>
        /// Normal Constructor
        /// </summary>
        /// <param name="datasource"></param>
        public Javelin_Data_Context(DatasourceInfo datasource)
        {
            var connection_string = datasource.Connectionstring;
            connection_string += ";Application Name=Drillhole";
            connection_string += ";Include Error Detail=true";
            connection_string += ";Persist Security Info=True";
            connection_string += ";CommandTimeout=6096";

            // we need to force off conection pooling - its problematic and can cause stale connections
            connection_string += ";Pooling=false";

            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(connection_string);
            connection_= new NpgsqlConnection(builder.ConnectionString);
        }
    }
}
