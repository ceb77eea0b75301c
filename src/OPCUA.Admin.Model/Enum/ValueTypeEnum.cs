/*
 * Roles a configured value can play. The three-letter members carry full Description texts, and
 * the members are numbered 0 to 6 in declaration order.
 */
using System.ComponentModel;

namespace OPCUA.Admin.Model.Enum
{
    public enum ValueTypeEnum
    {
        [Description("LowerSpecificationLimit")]
        LSL,
        [Description("Value")]
        Value,
        [Description("UpperSpecificationLimit")]
        USL,
        [Description("Constant")]
        Constant,
        [Description("Reference")]
        Reference,
        [Description("Status")]
        Status,
        [Description("Arrived")]
        Arrived
    }
}
