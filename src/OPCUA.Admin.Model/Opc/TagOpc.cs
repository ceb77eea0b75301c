/*
 * OPC tree tag node; its kind is always Tag, and it also starts with an empty, non-null child
 * list.
 */
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using System.Collections.Generic;

namespace OPCUA.Admin.Model.Opc
{
    public class TagOpc : ITreeOpc
    {
        public string NodeId { get; set; }
        public string Name { get; set; }
        public string ParentId { get; set; }
        public NodeOpcTypeEnum NodeType { get { return NodeOpcTypeEnum.Tag; } }
        public List<ITreeOpc> Childrens { get; set; } = new List<ITreeOpc>();
    }
}
