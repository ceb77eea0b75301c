/*
 * Common shape of plan elements: an id, a name, and a read-only element kind.
 */
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.Model.Interface
{
    public interface IElementWinJALRATO
    {
        int Id { get; set; }
        string Name { get; set; }

        ElementTypeEnum ElementType { get; }
    }
}
