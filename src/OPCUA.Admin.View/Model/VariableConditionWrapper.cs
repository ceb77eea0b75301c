/*
 * Editable view of a variable condition: a tag channel, a condition type and a channel value.
 * Through IConfigurableWrapper its tag can be read and assigned just as the node of a
 * configuration row is.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using OPCUA.Admin.Helper.Wpf.Utilities;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model
{
    public class VariableConditionWrapper : ViewModelBase, IConfigurableWrapper
    {
        private KeyValuePair<ConditionTypeEnum, string>? _conditionType;
        
        private TagOpc _tagchannel;

        private string _channelValue;

        public TagOpc TagChannel
        {
            get => _tagchannel;
            set
            {
                _tagchannel = value;
                RaisePropertyChanged(nameof(TagChannel));
            }
        }

        public KeyValuePair<ConditionTypeEnum,string>? ConditionType
        {
            get => _conditionType;
            set
            {
                _conditionType = value;
                RaisePropertyChanged(nameof(ConditionType));
            }
        }

        public string ChannelValue
        {
            get => _channelValue;
            set
            {
                // Null and empty input are both stored as "", so after any assignment the getter
                // never returns null.
                _channelValue = string.IsNullOrEmpty(value) ? "" : value;
            }
        }

        /// <summary>
        /// Leaves the tag channel, condition type and channel value all null.
        /// </summary>
        public VariableConditionWrapper() { }

        /// <summary>
        /// Copies values through the setters, so the channel value is normalized and
        /// ToDictionaryValue converts the condition type to its key/string pair.
        /// </summary>
        public VariableConditionWrapper(VariableCondition condition)
        {
            TagChannel = condition.TagChannel;
            ChannelValue = condition.ChannelValue;
            ConditionType = condition.ConditionType.ToDictionaryValue();
        }

        public void SetTagOpc(TagOpc tagOpc)
        {
            TagChannel = tagOpc;
        }

        public TagOpc GetTagOpc()
        {
            return TagChannel;
        }
    }
}
