/*
 * Contract for recording changes and logins per user, and for querying audit rows by optional
 * action and dates.
 */
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Service.Interface
{
    public interface IAuditService
    {
        Task SaveAudit(object oldEntity, object newEntity, string userName);
        Task SaveAuditLoggin(string userName);
        Task<List<AuditRow>> Get(ActionEnum? action, DateTime dateFrom, DateTime dateTo);
    }
}
