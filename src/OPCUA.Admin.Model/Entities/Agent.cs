/*
 * Audited record of an agent, its last activity time and the plan assignments it works on; the
 * assignment list is left out of auditing.
 */
using DORRAZO.Audit.CustomAttribute;
using DORRAZO.Audit.Entity;
using System;
using System.Collections.Generic;

namespace OPCUA.Admin.Model.Entities
{
    public class Agent : Auditable
    {
        [AuditableKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime LastActivity { get; set; }

        [AuditableIgnore]
        public List<CollectionPlanWork> CollectionPlansWork { get; set; } = new List<CollectionPlanWork>();
    }
}
