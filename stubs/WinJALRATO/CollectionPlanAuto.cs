// Stand-in for WinJALRATO's CollectionPlanAuto automation object (the host program is not available here):
// properties keep what they are given; CreateCollectionPlanEx hands out a new plan id to a logged-in user.
using System.Threading;

namespace WinJALRATO
{
    public interface ICollectionPlanAuto
    {
        string ReadyForLogin { get; }
        string UserName { get; set; }
        string Password { set; }
        int UserID { get; }
        int CurrentCollectionPlanID { get; set; }
        string CollectionPlanName { get; set; }
        int CharID { get; set; }
        string CharType { get; set; }
        int StepNumber { get; set; }
        string DeviceGroup { get; set; }
        bool CreateCollectionPlanEx(string name, int collectionPlanFolderId);
        void CreateCollectionPlanStep(int collectionPlanId);
    }

    public class CollectionPlanAuto : LoginAuto, ICollectionPlanAuto
    {
        private static int _lastPlanId;

        public int CurrentCollectionPlanID { get; set; }
        public string CollectionPlanName { get; set; }
        public int CharID { get; set; }
        public string CharType { get; set; }
        public int StepNumber { get; set; }
        public string DeviceGroup { get; set; }

        public bool CreateCollectionPlanEx(string name, int collectionPlanFolderId)
        {
            if (UserID == 0) return false;

            CurrentCollectionPlanID = Interlocked.Increment(ref _lastPlanId);
            CollectionPlanName = name;
            return true;
        }

        public void CreateCollectionPlanStep(int collectionPlanId)
        {
            CurrentCollectionPlanID = collectionPlanId;
            CharID = 0;
            CharType = null;
            StepNumber = 0;
            DeviceGroup = null;
        }
    }
}
