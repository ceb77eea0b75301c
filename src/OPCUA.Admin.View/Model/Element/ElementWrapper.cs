/*
 * Bindable wrappers around tree elements (attributes, variables, tags) that expose the id, name,
 * type and icon, along with condition flags. CreateItem chooses the concrete wrapper from the
 * entity's runtime type. GetEntity returns the original entity so that edits made through the
 * wrapper can be mapped back.
 */
using GalaSoft.MvvmLight;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.WinJALRATO;
using System;
using System.Collections.Generic;
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model.Element
{
    public abstract class ElementWrapper : ViewModelBase
    {
        private readonly IElementWinJALRATO _element;
        private bool _canHaveConditions;
        private bool _conditionEnable;

        protected ElementWrapper(IElementWinJALRATO element)
        {
            _element = element;
            // These values are copied when the wrapper is built. Later changes to Id, Name or
            // ElementType stay on the wrapper and are not written to the entity that GetEntity
            // returns.
            Id = element.Id;
            Name = element.Name;
            ElementType = element.ElementType;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public abstract string ImageSource { get; }

        public ElementTypeEnum ElementType { get; set; }

        /// <summary>
        /// Unlike ConditionsEnabled, this setter raises no change notification, so bindings see
        /// only the value present when they first read it.
        /// </summary>
        public bool CanHaveConditions
        {
            get => _canHaveConditions;
            set => _canHaveConditions = value;
        }

        public bool ConditionsEnabled
        {
            get => _conditionEnable;
            set
            {
                _conditionEnable = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only Variable entities use the conditions argument, and for them it must not be null,
        /// because VariableWrapper builds a collection from it. Any other entity type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ElementWrapper CreateItem(IElementWinJALRATO element, List<VariableConditionWrapper> conditions = null)
        {
            switch (element)
            {
                case OPCUA.Admin.Model.WinJALRATO.Attribute item:
                    return new AttributeWrapper(item);
                case Variable item:
                    return new VariableWrapper(item, conditions);
                case Tag item:
                    return new TagWrapper(item);
                default:
                    throw new ArgumentOutOfRangeException(nameof(element));
            }
        }

        public IElementWinJALRATO GetEntity() => _element;

        
    }
}
