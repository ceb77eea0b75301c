/*
 * Registers the collection-plan, OPC, agent, audit and license services, all as transient. Every
 * injection therefore creates a fresh instance, and no service state is shared between consumers.
 * The two audit interfaces map to separate implementation types rather than to one shared object.
 */
using Microsoft.Extensions.DependencyInjection;
using OPCUA.Admin.Service;
using OPCUA.Admin.Service.Interface;
using DORRAZO.Audit;
using DORRAZO.Audit.Interface;
using DorraZo.License.Service.Artifact;
using DorraZo.License.Service.Artifact.Interface;

namespace OPCUA.Admin.View.Extension
{
    public static class Services
    {
        public static void AddServices(this IServiceCollection services)
        {
            services.AddTransient<ICollectionPlanServices, CollectionPlanService>();

            // Service que busca referencia do OPC
            services.AddTransient<IOpcService, OpcService>();
            services.AddTransient<IOpcLocalService, OpcLocalService>();
            services.AddTransient<IAgentService, AgentService>();
            services.AddTransient<IAuditService, AuditService>();
            services.AddTransient<IJalratoAuditService, JalratoAuditService>();

            // Service que faz as funções da licença
            services.AddTransient<ILicenseService, LicenseService>();
        }
    }
}
