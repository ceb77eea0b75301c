// Stand-in for WinJALRATO's PartAuto automation object (the host program is not available here):
// properties keep what they are given; CreatePartEx and CreateVariable hand out new ids to a logged-in user.
using System.Threading;

namespace WinJALRATO
{
    public class PartAuto : LoginAuto
    {
        private static int _lastPartId;
        private static int _lastCharId;

        public int CurrentPartID { get; set; }
        public string PartName { get; set; }
        public string CurrentCharType { get; set; }
        public int CurrentCharID { get; set; }
        public double USL { get; set; }
        public double LSL { get; set; }
        public int SubgroupSize { get; set; }
        public double PrimaryLCL { get; }
        public double PrimaryUCL { get; }

        public bool CreatePartEx(string name, int partFolderId)
        {
            if (UserID == 0) return false;

            CurrentPartID = Interlocked.Increment(ref _lastPartId);
            PartName = name;
            return true;
        }

        public void CreateVariable(string name, int partId) => CreateChar("V", name, partId);

        public void CreateAttribute(string name, int partId) => CreateChar("A", name, partId);

        public void CreateTag(string name, int partId) => CreateChar("T", name, partId);

        private void CreateChar(string charType, string name, int partId)
        {
            if (UserID == 0) return;

            CurrentPartID = partId;
            CurrentCharType = charType;
            CurrentCharID = Interlocked.Increment(ref _lastCharId);
        }
    }
}
