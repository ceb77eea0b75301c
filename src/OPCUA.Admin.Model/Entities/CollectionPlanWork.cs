/*
 * Audited record of one collection plan assigned to one agent. Both ids form the audit key. It
 * carries a status and a reset flag, plus run details that auditing ignores.
 */
using OPCUA.Admin.Model.Enum;
using DORRAZO.Audit.CustomAttribute;
using DORRAZO.Audit.Entity;
using System;

namespace OPCUA.Admin.Model.Entities
{
    public class CollectionPlanWork : Auditable
    {
        [AuditableKey]
        public int CollectionPlanId { get; set; }

        [AuditableIgnore]
        public string CollectionPlanName { get; set; }

        public bool? Reset { get; set; }

        [AuditableKey]
        public int AgentId { get; set; }

        [AuditableIgnore]
        public virtual Agent Agent { get; set; }

        [AuditableIgnore]
        public string FullPath { get; set; }

        [AuditableIgnore]
        public DateTime LastSample { get; set; }

        [AuditableIgnore]
        public string Error { get; set; }

        /// <summary>
        /// An unset sample time (DateTime.MinValue) gives an empty string instead of a timestamp;
        /// the HH pattern yields 24-hour time.
        /// </summary>
        public string FormattedLastSample => LastSample != DateTime.MinValue ? LastSample.ToString("yyyy-MM-dd HH:mm:ss") : "";

        public CollectionPlanStatusEnum Status { get; set; }
    }
}
