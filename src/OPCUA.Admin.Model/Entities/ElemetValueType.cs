/*
 * Pairs an element type and a value role with a display name for each.
 */
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.Model.Entities
{
    public class ElemetValueType
    {
        public ElementTypeEnum ElementType { get; set; }
        public string ElementTypeName { get; set; }
        public ValueTypeEnum ValueType { get; set; }
        public string ValueTypeName { get; set; }
    }
}
