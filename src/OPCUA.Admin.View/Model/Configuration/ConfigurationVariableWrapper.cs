/*
 * Configuration row for a variable element. Whether it can be edited depends on its value type,
 * its calculated flag and its specification type. When editing is disabled, the row counts as
 * complete and never incomplete. Otherwise it follows the same node and fetch-type checks as
 * attribute rows.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.View.Model.Element;

namespace OPCUA.Admin.View.Model
{
    public class ConfigurationVariableWrapper : ConfigurationWrapper
    {
        private bool _conditionEnable;

        public ConfigurationVariableWrapper(ElementWrapper element, ElementConfiguration configuration) : base(element, configuration)
        {
        }

        public bool ConditionEnable
        {
            get { return _conditionEnable; }
            set { _conditionEnable = value; }
        }

        /// <summary>
        /// Property pattern: true only when the element is a VariableWrapper whose Calculated is
        /// true; any other element type gives false.
        /// </summary>
        public override bool IsCalculated => Element is VariableWrapper {Calculated: true};

        public SpecifictionTypeEnum SpecificationType => Element is not VariableWrapper variable ? SpecifictionTypeEnum.Unkonw : variable.SpecifictionType;

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this has three alternatives. The first is a
        /// value that is neither constant nor reference and is not calculated. The second is a
        /// constant whose specification is unknown or frequent. The third is a reference whose
        /// specification is unknown or range. For example, a calculated constant with Frequent
        /// specification is still enabled through the second branch.
        /// </summary>
        public override bool ConfigEnabled
            => ValueType != ValueTypeEnum.Constant && ValueType != ValueTypeEnum.Reference && !IsCalculated || 
               ValueType == ValueTypeEnum.Constant && 
               (SpecificationType == SpecifictionTypeEnum.Unkonw || SpecificationType == SpecifictionTypeEnum.Frequent) 
               || ValueType == ValueTypeEnum.Reference 
               && (SpecificationType == SpecifictionTypeEnum.Unkonw || SpecificationType == SpecifictionTypeEnum.Range);

        public override bool InComplete
        {
            get
            {
                if (!ConfigEnabled || !HasNode) return false;
                if (TypeGetData == null) return true;

                return TypeGetData.Value.Key == TypeGetDataEnum.Refresh && !int.TryParse(TimeToRefresh, out _);
            }
        }

        public override bool Complete
        {
            get
            {
                // A disabled row needs no node or fetch type, so it is reported complete before
                // those are checked.
                if (!ConfigEnabled) return true;
                if (!HasNode || TypeGetData == null) return false;

                return
                    TypeGetData.Value.Key == TypeGetDataEnum.Suscribe ||
                    (TypeGetData.Value.Key == TypeGetDataEnum.Refresh &&
                     int.TryParse(TimeToRefresh, out _));
            }
        }

        public override ElementConfiguration GetEntity()
        {
            return new ElementConfiguration
            {
                Element = Element.GetEntity(),
                ValueType = ValueType,
                NodeOpc = NodeOpc,
                TypeGetData = TypeGetData?.Key,
                TimeRefresh = int.TryParse(TimeToRefresh, out var time) ? time : (int?) null
            };
        }
      
    }
}
