/*
 * Contract for wrappers that store and return an associated TagOpc configuration.
 */
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model
{
    public interface IConfigurableWrapper
    {
        void SetTagOpc(TagOpc tagOpc);
        TagOpc GetTagOpc();
    }
}
