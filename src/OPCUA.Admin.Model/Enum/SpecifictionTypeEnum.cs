/*
 * Specification kinds, numbered 0 to 5 in declaration order.
 */
namespace OPCUA.Admin.Model.Enum
{
    public enum SpecifictionTypeEnum
    {
        Bilateral,
        UnilateralUpper,
        UnilateralLower,
        Unkonw,
        Frequent,
        Range
    }
}
