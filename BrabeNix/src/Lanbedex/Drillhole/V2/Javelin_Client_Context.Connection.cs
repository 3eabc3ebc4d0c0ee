using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// File Context database design object: its connection
    /// </summary>
    public partial class Javelin_Client_Context : DbContext
    {
        private NpgsqlConnection connection_ = default;
    }
}
