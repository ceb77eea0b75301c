/*
 * Element kinds; after T = 3, the remaining members take 4, 5 and 6.
 */
namespace OPCUA.Admin.Model.Enum
{
    public enum ElementTypeEnum
    {
        V = 0,
        A = 1,
        T = 3,
        Element,
        Operation,
        Group
    }
}
