/*
 * Wraps a Variable with its editable list of condition wrappers, plus the calculated flag and
 * specification type for binding. ConditionsEnabled follows whether the list has items, but it is
 * recomputed only when the whole collection is assigned. AddCondition and RemoveCondition edit the
 * list in place and re-raise Conditions without updating ConditionsEnabled.
 */
using System.Collections.ObjectModel;
using System.Linq;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.View.Model.Element
{
    public class VariableWrapper : ElementWrapper
    {
        private ObservableCollection<VariableConditionWrapper> _conditions;

        public bool Calculated { get; set; }
        public SpecifictionTypeEnum SpecifictionType { get; set; }

        public ObservableCollection<VariableConditionWrapper> Conditions
        {
            get => _conditions;
            set
            {
                _conditions = value;
                ConditionsEnabled = _conditions.Any();
                RaisePropertyChanged();
            }
        }

        public void AddCondition()
        {
            Conditions.Add(new VariableConditionWrapper());
            RaisePropertyChanged(() => Conditions);
        }

        public void RemoveCondition(VariableConditionWrapper condition)
        {
            Conditions.Remove(condition);
            RaisePropertyChanged(() => Conditions);
        }

        public VariableWrapper(Variable variable, System.Collections.Generic.List<VariableConditionWrapper> conditions) :
            base(variable)
        {
            // Only the exact string "T" counts as calculated, so "t", "F" and null all give false.
            Calculated = variable.Calculated == "T";
            SpecifictionType = (SpecifictionTypeEnum)variable.SpecType;
            // The list is copied into a new collection, so later edits do not reach the caller's
            // list. Assigning through the property also sets ConditionsEnabled.
            Conditions = new ObservableCollection<VariableConditionWrapper>(conditions);
            CanHaveConditions = true;
        }

        public override string ImageSource => "/Images/variable.png";
    }
}
