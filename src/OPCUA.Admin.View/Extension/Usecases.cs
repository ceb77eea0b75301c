/*
 * Registers the use cases as transient. The login use case is always added, while TryAddTransient
 * skips the plan-cleanup use case if its interface is already registered.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using OPCUA.Admin.Usecase;
using OPCUA.Admin.Usecase.Interface;

namespace OPCUA.Admin.View.Extension
{
    public static class Usecases
    {
        public static void AddUsecases(this IServiceCollection services)
        {
            services.AddTransient<ILoginWinJALRATO, LoginWinJALRATO>();
            services.TryAddTransient<IFindAndRemoveDeletedCollectionPlans, FindAndRemoveDeletedCollectionPlans>();
        }
    }
}
