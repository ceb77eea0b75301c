/*
 * Flat record of an OPC tree node; GetEntity copies a tree node's id, name and kind, but takes the
 * parent id from the caller rather than from the node's own ParentId.
 */
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Model.Entities
{
    public class NodeOpc
    {
        public string NodeId { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
        public NodeOpcTypeEnum NodetypeOpc { get; set; }

        public static NodeOpc GetEntity(ITreeOpc node, string parentId)
        {
            return new NodeOpc
            {
                NodeId = node.NodeId,
                Name = node.Name,
                ParentId = parentId,
                NodetypeOpc = node.NodeType
            };
        }
    }
}
