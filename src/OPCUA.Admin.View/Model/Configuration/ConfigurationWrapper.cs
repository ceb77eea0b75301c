/*
 * Abstract base for the editable configuration rows of an element. It holds the edit state
 * (element, OPC node, value type, fetch type, refresh time as text) and raises notifications for
 * properties derived from it. Subclasses decide the calculated, enabled and completeness rules and
 * how the state becomes an entity again. CreateElement picks the subclass from the element's
 * runtime type. SetTagOpc and GetTagOpc let callers holding an IConfigurableWrapper, which
 * VariableConditionWrapper also implements, read and assign the node.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using OPCUA.Admin.Helper.Wpf.Utilities;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.View.Model.Element;

namespace OPCUA.Admin.View.Model
{
    public abstract class ConfigurationWrapper : ViewModelBase, IConfigurableWrapper
    {
        private TagOpc _nodeOpc;

        public abstract bool IsCalculated { get; }

        private ElementWrapper _element;

        /// <summary>
        /// Null means no fetch type has been chosen, which attribute rows and enabled variable rows
        /// that have a node report as incomplete.
        /// </summary>
        private KeyValuePair<TypeGetDataEnum, string>? _typeGetData;

        private string _timeToRefresh;

        public abstract bool ConfigEnabled { get; }

        public abstract bool InComplete { get; }

        public abstract bool Complete { get; }

        /// <summary>
        /// Copies the entity's values through the property setters, so notifications fire during
        /// construction. The refresh time becomes text, or null when the entity has none.
        /// </summary>
        protected ConfigurationWrapper(ElementWrapper element, ElementConfiguration configuration)
        {
            Element = element;
            NodeOpc = configuration.NodeOpc;
            ValueType = configuration.ValueType;
            TypeGetData = configuration.TypeGetData?.ToDictionaryValue();
            TimeToRefresh = configuration.TimeRefresh?.ToString();
        }

        public ElementWrapper Element
        {
            get => _element;
            set
            {
                _element = value;
                RaisePropertyChanged(nameof(Element));
                // IsCalculated and ConfigEnabled are re-raised because the variable subclass
                // computes them from the element.
                RaisePropertyChanged(nameof(IsCalculated));
                RaisePropertyChanged(nameof(ConfigEnabled));
            }
        }

        public KeyValuePair<TypeGetDataEnum, string>? TypeGetData
        {
            get => _typeGetData;
            set
            {
                _typeGetData = value;
                RaisePropertyChanged(nameof(TimeRefreshEnabled));
            }
        }

        public ValueTypeEnum ValueType { get; set; }

        public TagOpc NodeOpc
        {
            get => _nodeOpc;
            set
            {
                _nodeOpc = value;
                RaisePropertyChanged(nameof(NodeOpc));
                RaisePropertyChanged(nameof(HasNode));
                RaisePropertyChanged(nameof(SelectTypeEnabled));
            }
        }

        public string TimeToRefresh
        {
            get => _timeToRefresh;
            set
            {
                _timeToRefresh = value;
                RaisePropertyChanged(nameof(TimeToRefresh));
            }
        }

        public bool ConditionsEnable { get; set; }
        public List<VariableCondition> Conditions { get; set; }

        public bool HasNode => NodeOpc != null;

        public bool SelectTypeEnabled => HasNode;
        public bool TimeRefreshEnabled => TypeGetData?.Key == TypeGetDataEnum.Refresh;

        /// <summary>
        /// Any element that is not a variable, attribute or tag wrapper throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ConfigurationWrapper CreateElement(ElementWrapper element, ElementConfiguration config)
        {
            return element switch
            {
                VariableWrapper variableWrapper => new ConfigurationVariableWrapper(variableWrapper, config),
                AttributeWrapper attributeWrapper => new ConfigurationAttributeWrapper(attributeWrapper, config),
                TagWrapper tagWrapper => new ConfigurationTagWrapper(tagWrapper, config),
                _ => throw new ArgumentOutOfRangeException(nameof(element))
            };
        }

        public void SetTagOpc(TagOpc tagOpc)
        {
            NodeOpc = tagOpc;
        }

        public TagOpc GetTagOpc()
        {
            return NodeOpc;
        }

        public abstract ElementConfiguration GetEntity();
    }
}
