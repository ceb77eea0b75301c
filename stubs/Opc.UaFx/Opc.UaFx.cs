// Stand-in for the Opc.UaFx client library (not served here): security policy types, node attributes and the licenser.
// The enums keep the members and order of LauncherPro's SecurityModeEnum/SecurityAlgorithmEnum (both travel as ints).
namespace Opc.UaFx
{
    public enum OpcSecurityMode
    {
        Invalid,
        None,
        Sign,
        SignAndEncrypt
    }

    public enum OpcSecurityAlgorithm
    {
        Auto,
        Custom,
        None,
        Basic128Rsa15,
        Basic256,
        Basic256Sha256,
        Https
    }

    public class OpcSecurityPolicy
    {
        public OpcSecurityPolicy(OpcSecurityMode mode, OpcSecurityAlgorithm algorithm)
        {
        }
    }

    public enum OpcAttribute
    {
        NodeId,
        DisplayName,
        DataType
    }

    public class OpcAttributeInfo
    {
        public OpcAttributeInfo(OpcAttribute attribute, object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
