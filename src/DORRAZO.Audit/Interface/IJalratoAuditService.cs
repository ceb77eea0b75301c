/*
 * Contract for building login audit rows and change rows from two entity snapshots.
 */
using DORRAZO.Audit.Entity;

namespace DORRAZO.Audit.Interface
{
    public interface IJalratoAuditService
    {
        AuditRow GetLogginAudit(string userName);
        AuditRow? GetChanges(object oldEntity, object newEntity, string userName);
    }
}
