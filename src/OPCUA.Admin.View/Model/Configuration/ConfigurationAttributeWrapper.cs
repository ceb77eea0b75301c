/*
 * Configuration row for an attribute element, never calculated and always editable. It counts as
 * complete once it has an OPC node and a fetch type that is either subscription, or refresh with a
 * refresh time that parses as an int.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.View.Model.Element;

namespace OPCUA.Admin.View.Model
{
    public class ConfigurationAttributeWrapper : ConfigurationWrapper
    {
        public ConfigurationAttributeWrapper(ElementWrapper element, ElementConfiguration configuration) : base(element,
            configuration)
        {
        }

        public override bool IsCalculated => false;


        public override bool ConfigEnabled => true;
        
        /// <summary>
        /// With no node the row is neither incomplete nor complete. With a node but no fetch type
        /// it is incomplete, and so is refresh with a time such as "abc" or "".
        /// </summary>
        public override bool InComplete
        {
            get
            {
                if (!HasNode) return false;
                if (TypeGetData == null) return true;

                return TypeGetData.Value.Key == TypeGetDataEnum.Refresh && !int.TryParse(TimeToRefresh, out _);
            }
        }

        public override bool Complete
        {
            get
            {
                if (!HasNode || TypeGetData == null) return false;

                return TypeGetData.Value.Key == TypeGetDataEnum.Suscribe ||
                       (TypeGetData.Value.Key == TypeGetDataEnum.Refresh && int.TryParse(TimeToRefresh, out _));
            }
        }

        /// <summary>
        /// Builds a new entity from the current edit state; a refresh time that does not parse as
        /// an int is saved as null.
        /// </summary>
        public override ElementConfiguration GetEntity()
        {
            return new ElementConfiguration
            {
                Element = Element.GetEntity(),
                ValueType = ValueType,
                NodeOpc = NodeOpc,
                TypeGetData = TypeGetData?.Key,
                TimeRefresh = int.TryParse(TimeToRefresh, out var time) ? time : (int?)null
            };
        }
    }
}
