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
        USL
    }
}
