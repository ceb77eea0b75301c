// Stand-in for Microsoft SQL Server (Microsoft.EntityFrameworkCore.SqlServer's UseSqlServer) off Windows:
// the connection string goes to EF Core's SQLite provider, e.g. "Data Source=opcua-admin.db".
namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            return optionsBuilder.UseSqlite(connectionString);
        }
    }
}
