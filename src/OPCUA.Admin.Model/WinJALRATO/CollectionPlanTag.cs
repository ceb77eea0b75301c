/*
 * Links a tag id to a plan at a given index position.
 */
namespace OPCUA.Admin.Model.WinJALRATO
{
    public class CollectionPlanTag
    {
        public int Id { get; set; }
        public int CollectionPlanId { get; set; }
        public int TagId { get; set; }
        public int TagIndex { get; set; }
    }
}
