/*
 * Contract for reading an OPC tree, turning a tree node into NodeOpc records, and saving those
 * records.
 */
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Service.Interface
{
    public interface IOpcLocalService
    {
        Task<ITreeOpc> GetTree();
        Task<List<NodeOpc>> GetFormatedNode(ITreeOpc node, string parentId = "");
        Task SaveNodes(List<NodeOpc> list);
    }
}
