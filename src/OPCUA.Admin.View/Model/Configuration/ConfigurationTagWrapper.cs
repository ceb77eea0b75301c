/*
 * Configuration row for a tag element, which needs only an OPC node: it is complete as soon as a
 * node is set and is never reported incomplete.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.View.Model.Element;

namespace OPCUA.Admin.View.Model
{
    public class ConfigurationTagWrapper : ConfigurationWrapper
    {
        public ConfigurationTagWrapper(ElementWrapper element, ElementConfiguration configuration) : base(element, configuration)
        {
        }

        public override bool IsCalculated => false;

        public override bool ConfigEnabled => true;
        
        public override bool InComplete => false;

        public override bool Complete => HasNode;

        /// <summary>
        /// Fetch type and refresh time are always written as null for tags, whatever the edit state
        /// holds.
        /// </summary>
        public override ElementConfiguration GetEntity()
        {
            return new ElementConfiguration
            {
                Element = Element.GetEntity(),
                ValueType = ValueType,
                NodeOpc = NodeOpc,
                TypeGetData = null,
                TimeRefresh = null,
            };
        }
    }
}
