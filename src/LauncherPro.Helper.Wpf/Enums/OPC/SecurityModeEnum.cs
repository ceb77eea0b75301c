/*
 * Lists security modes. EnumHelper.GetEnumValues reads each member's Description as its label, so
 * new members need one.
 */
using System.ComponentModel;

namespace LauncherPro.Helper.Wpf.Enums.OPC
{
    /// <summary>
    /// Security mode values
    /// </summary>
    public enum SecurityModeEnum
    {
        [Description("Invalid")]
        Invalid,
        [Description("None")]
        None,
        [Description("Sign")]
        Sign,
        [Description("SignAndEncrypt")]
        SignAndEncrypt
    }
}
