/*
 * Single-method contract returning the OPC node tree asynchronously.
 */
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Service.Interface
{
    public interface IOpcService
    {
        Task<ITreeOpc> GetTree();
    }
}
