/*
 * Registers LoginWinJALRATORepository as the transient ILoginRepository, so every consumer
 * receives a new repository instance.
 */
using Microsoft.Extensions.DependencyInjection;
using OPCUA.Admin.WinJALRATORepository;
using OPCUA.Admin.WinJALRATORepository.Interface;

namespace OPCUA.Admin.View.Extension
{
    public static class Repositories
    {
        public static void AddRepositories(this IServiceCollection services)
        {
            services.AddTransient<ILoginRepository, LoginWinJALRATORepository>();
        }
    }
}
