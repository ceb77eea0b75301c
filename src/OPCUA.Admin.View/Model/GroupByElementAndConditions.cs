/*
 * Pairs an element with its variable conditions; both can be set only within this assembly.
 */
using System.Collections.Generic;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.View.Model
{
    public class GroupByElementAndConditions
    {
        public List<VariableCondition> Condition { get; internal set; }
        public IElementWinJALRATO Element { get; internal set; }
    }
}
