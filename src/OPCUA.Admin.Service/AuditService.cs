/*
 * Builds audit rows from entity snapshots or login events through the injected audit component and
 * stores them, and queries stored rows by action and date range. Every save and query opens its
 * own DataContext, independent of any context the caller holds.
 */
using OPCUA.Admin.Repository;
using Microsoft.EntityFrameworkCore;
using DORRAZO.Audit.Entity;
using DORRAZO.Audit.Interface;
using OPCUA.Admin.Service.Interface;

namespace OPCUA.Admin.Service
{
    public class AuditService: IAuditService
    {
        private readonly IJalratoAuditService _jalratoAuditService;

        public AuditService(IJalratoAuditService jalratoAuditService)
        {
            _jalratoAuditService = jalratoAuditService;
        }

        public async Task SaveAudit(object oldEntity, object newEntity, string userName)
        {
            var audit = _jalratoAuditService.GetChanges(oldEntity, newEntity, userName);
            // When no audit row is produced, nothing is written.
            if (audit != null)
            {
                await Save(audit);
            }
        }

        public async Task SaveAuditLoggin(string userName)
        {
            var audit = _jalratoAuditService.GetLogginAudit(userName);
            // Login audits are saved with no null check, unlike SaveAudit.
            await Save(audit);
        }

        public async Task<List<AuditRow>> Get(ActionEnum? action, DateTime dateFrom, DateTime dateTo)
        {
            using var repo = new DataContext();

            // A null action matches every action, and both date bounds are inclusive. For example,
            // a dateFrom and dateTo of the same midnight match only rows stamped exactly at that
            // instant. Details are filled by a per-row subquery inside the projection.
            var query = repo.AuditRows.Where(ar => (!action.HasValue || (action.HasValue && ar.Action == action.Value))
                                                        && ar.DateTime >= dateFrom
                                                        && ar.DateTime <= dateTo).Select(ar => new AuditRow
                                                        {
                                                            Id = ar.Id,
                                                            Action = ar.Action,
                                                            DateTime = ar.DateTime,
                                                            TableName = ar.TableName,
                                                            PrimaryKey = ar.PrimaryKey,
                                                            UserName = ar.UserName,
                                                            Details = repo.AuditDetails.Where(w => w.AuditRowId == ar.Id).ToList()
                                                        });

            // The newest rows come first.
            return await query.OrderByDescending(o => o.DateTime).ToListAsync();
        }

        private async Task Save(AuditRow audit)
        {
            // A fresh context commits the audit row on its own, apart from the caller's pending
            // changes.
            using var repo = new DataContext();

            await repo.AuditRows.AddAsync(audit);

            await repo.SaveChangesAsync();
        }
    }
}
