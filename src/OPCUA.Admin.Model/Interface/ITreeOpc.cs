/*
 * Node contract for the OPC browse tree: string ids, a parent link, a fixed kind, and a child
 * list.
 */
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.Model.Interface
{
    using System.Collections.Generic;

    public interface ITreeOpc
    {
        string NodeId { get; set; }
        string Name { get; set; }
        string ParentId { get; set; }

        NodeOpcTypeEnum NodeType { get; }
        List<ITreeOpc> Childrens { get; set; }
    }

}
