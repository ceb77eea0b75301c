/*
 * Data acquisition modes; Suscribe is described as "Subscribe" and Refresh as "Refresh".
 */
using System.ComponentModel;

namespace OPCUA.Admin.Model.Enum
{
    public enum TypeGetDataEnum
    {
        [Description("Subscribe")]
        Suscribe,
        [Description("Refresh")]
        Refresh
    }
}
