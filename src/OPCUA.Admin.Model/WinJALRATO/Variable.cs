/*
 * Plan element whose kind is always V; it also carries a Calculated string and a short SpecType
 * value.
 */
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Model.WinJALRATO
{
    public class Variable : IElementWinJALRATO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Calculated { get; set; }
        public short SpecType { get; set; }
        public ElementTypeEnum ElementType { get { return ElementTypeEnum.V; } }
    }
}
