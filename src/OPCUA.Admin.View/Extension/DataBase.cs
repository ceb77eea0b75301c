/*
 * Registers DataContext with a transient lifetime, so every resolution gets its own context
 * instance.
 */
using Microsoft.Extensions.DependencyInjection;
using OPCUA.Admin.Repository;

namespace OPCUA.Admin.View.Extension
{
    public static class DataBase
    {
        public static void AddDataBase(this IServiceCollection services)
        {
            services.AddDbContext<DataContext>(ServiceLifetime.Transient);
        }
    }
}
