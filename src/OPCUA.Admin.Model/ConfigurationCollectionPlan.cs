/*
 * In-memory shape of a collection plan prepared for data capture. A plan holds a list of element
 * configurations. Each configuration links a plan element to an OPC tag and a value role, with an
 * optional acquisition mode, an optional refresh time, and optional conditions that compare
 * another tag against a value.
 */
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using System.Collections.Generic;

namespace OPCUA.Admin.Model
{
    public class ConfigurationCollectionPlan
    {
        public int CollectionPlanId { get; set; }
        public bool CollectionPlanDone { get; set; }
        public List<ElementConfiguration> Configurations { get; set; } = new List<ElementConfiguration>();
    }

    public class ElementConfiguration
    {
        public IElementWinJALRATO Element { get; set; }
        public ValueTypeEnum ValueType { get; set; }
        public TagOpc NodeOpc { get; set; }
        public TypeGetDataEnum? TypeGetData { get; set; }
        public int? TimeRefresh { get; set; }
        /// <summary>
        /// Not initialised here, unlike the list in ElementWithConditions, so it is null until
        /// assigned.
        /// </summary>
        public List<VariableCondition> Conditions { get; set; }
    }

    public class VariableCondition
    {
        public TagOpc TagChannel { get; set; }
        public string ChannelValue { get; set; }
        public ConditionTypeEnum ConditionType { get; set; }
    }

    public class ElementWithConditions
    {
        public IElementWinJALRATO Element { get; set; }
        public List<VariableCondition> Conditions { get; set; } = new List<VariableCondition>();
    }
}
