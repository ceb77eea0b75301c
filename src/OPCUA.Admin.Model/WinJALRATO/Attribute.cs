/*
 * Plan element whose kind is always A, with a settable id and name.
 */
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Model.WinJALRATO
{
    public class Attribute : IElementWinJALRATO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ElementTypeEnum ElementType { get { return ElementTypeEnum.A; } }
    }
}
