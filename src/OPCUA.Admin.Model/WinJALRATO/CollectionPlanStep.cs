/*
 * One numbered step of a plan, holding CharType and CharId values alongside the plan id.
 */
namespace OPCUA.Admin.Model.WinJALRATO
{
    public class CollectionPlanStep
    {
        public int Id { get; set; }
        public int CollectionPlanId { get; set; }
        public int StepNumber { get; set; }
        public string CharType { get; set; }
        public int CharId { get; set; }
    }
}
