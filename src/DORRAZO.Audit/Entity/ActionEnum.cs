/*
 * Actions an audit row can record; the service sets Action from these values.
 */
using System.ComponentModel;

namespace DORRAZO.Audit.Entity
{
    public enum ActionEnum
    {
        [Description("Loggin")]
        Loggin,
        [Description("Create")]
        Create,
        [Description("Update")]
        Update,
        [Description("Delete")]
        Delete,
    }
}
