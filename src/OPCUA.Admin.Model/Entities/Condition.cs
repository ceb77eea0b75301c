/*
 * Audited record of one condition on a variable: an OPC node, the value to compare, and the
 * comparison kind.
 */
using OPCUA.Admin.Model.Enum;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Model.Entities
{
    public class Condition : Auditable
    {
        public int Id { get; set; }
        public int VariableId { get; set; }
        public string NodeOpc { get; set; }
        public string Value { get; set; }
        public ConditionTypeEnum ConditionType { get; set; }
    }
}
