/*
 * Marker attribute that makes the audit service skip a property.
 */
namespace DORRAZO.Audit.CustomAttribute
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class AuditableIgnore : Attribute
    {

    }
}
