/*
 * Comparison kinds for conditions, each tagged with a Description attribute that repeats its name.
 */
using System.ComponentModel;

namespace OPCUA.Admin.Model.Enum
{
    public enum ConditionTypeEnum
    {
        [Description("Equal")]
        Equal,
        [Description("NotEqual")]
        NotEqual,
        [Description("GreaterThan")]
        GreaterThan,
        [Description("LessThan")]
        LessThan
    }
}
