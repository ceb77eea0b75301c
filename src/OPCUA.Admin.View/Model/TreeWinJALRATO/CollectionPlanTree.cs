/*
 * Tree item for a single collection plan, with a fixed image path. Both constructors copy the
 * plan's IsDone flag onto the inherited IsDone property at creation time. Later changes to the
 * plan entity are therefore not reflected unless IsDone is set again.
 */
using System.Collections.Generic;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.View.Model.TreeWinJALRATO
{
    public class CollectionPlanTree : TreeItemWinJALRATO
    {
        public CollectionPlanTree(CollectionPlan collectionPlan, TreeItemWinJALRATO parent) : base(collectionPlan, parent)
        {
            CollectionPlan = collectionPlan;
            IsDone = collectionPlan.IsDone;
        }

        public CollectionPlanTree(CollectionPlan collectionPlan, List<TreeItemWinJALRATO> childrens) : base(collectionPlan,childrens)
        {
            CollectionPlan = collectionPlan;
            IsDone = collectionPlan.IsDone;
        }

        public CollectionPlan CollectionPlan { get; set; }
        
        public override string ImageIcon => "/Images/collection_plan.png";
    }
}
