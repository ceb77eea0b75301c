// Stand-in for WinJALRATO's DataCollectionAuto automation object (the host program is not available here):
// properties keep what they are given.
namespace WinJALRATO
{
    public interface IDataCollectionAuto
    {
        string ReadyForLogin { get; }
        string UserName { get; set; }
        string Password { set; }
        int UserID { get; }
        string RunHeadless { get; set; }
        string Visible { get; set; }
        int CollectionPlanID { get; set; }
        int CurrentStep { get; set; }
        double Value { get; set; }
        int TagIndex { get; set; }
        string TagValue { get; set; }
        string TagName { get; set; }
        string FixedLotSize { get; }
        int LotSize { get; set; }
        int Total { get; set; }
        int StepDefectCount { get; }
        int StepLocationCount { get; }
        int DefectIndex { get; set; }
        int LocationIndex { get; set; }
    }

    public class DataCollectionAuto : LoginAuto, IDataCollectionAuto
    {
        public string RunHeadless { get; set; }
        public string Visible { get; set; }
        public int CollectionPlanID { get; set; }
        public int CurrentStep { get; set; }
        public double Value { get; set; }
        public int TagIndex { get; set; }
        public string TagValue { get; set; }
        public string TagName { get; set; }
        public string FixedLotSize { get; } = "F";
        public int LotSize { get; set; }
        public int Total { get; set; }
        public int StepDefectCount { get; }
        public int StepLocationCount { get; }
        public int DefectIndex { get; set; }
        public int LocationIndex { get; set; }
    }
}
