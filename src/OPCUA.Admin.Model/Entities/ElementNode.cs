/*
 * Audited mapping from a plan element and value role to an OPC node id, with an optional
 * acquisition mode and refresh time; element id, type, value role and plan id together form the
 * audit key.
 */
using OPCUA.Admin.Model.Enum;
using DORRAZO.Audit.CustomAttribute;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Model.Entities
{
    public class ElementNode : Auditable
    {
        [AuditableKey]
        public int ElementId { get; set; }

        [AuditableKey]
        public ElementTypeEnum ElementType { get; set; }

        [AuditableKey]
        public ValueTypeEnum ValueType { get; set; }

        public string NodeOpcId { get; set; }
        public TypeGetDataEnum? TypeGetData { get; set; }
        public int? TimeRefresh { get; set; }

        [AuditableKey]
        public int CollectionPlanId { get; set; }
    }
}
