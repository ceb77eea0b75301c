/*
 * Lists the security algorithms a user can pick. Every member carries a Description, which
 * EnumHelper.GetEnumValues reads as its display label, so any added member needs one too.
 */
using System.ComponentModel;

namespace LauncherPro.Helper.Wpf.Enums.OPC
{
    /// <summary>
    /// Security algorithm values 
    /// </summary>
    public enum SecurityAlgorithmEnum
    {
        [Description("Auto")]
        Auto,
        [Description("Custom")]
        Custom,
        [Description("None")]
        None,
        [Description("Basic128Rsa15")]
        Basic128Rsa15,
        [Description("Basic256")]
        Basic256,
        [Description("Basic256Sha256")]
        Basic256Sha256,
        [Description("Https")]
        Https
    }
}
