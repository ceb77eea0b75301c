/*
 * Folder node in the plan tree; like CollectionPlan, it builds an empty child list in its
 * constructor, but it has no done flag.
 */
using OPCUA.Admin.Model.Interface;
using System.Collections.Generic;

namespace OPCUA.Admin.Model.WinJALRATO
{
    public class CollectionPlanFolder : ITreeWinJALRATO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ParentId { get; set; }
        public List<ITreeWinJALRATO> Childrens { get; set; }

        public CollectionPlanFolder()
        {
            Childrens = new List<ITreeWinJALRATO>();
        }
    }
}
