/*
 * Audited record of a plan's done flag, with the plan id as audit key.
 */
using DORRAZO.Audit.CustomAttribute;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Model.Entities
{
    public class CollectionPlanStatus : Auditable
    {
        [AuditableKey]
        public int CollectionPlanId { get; set; }
        public bool Done { get; set; }
    }
}
