/*
 * Wraps a WinJALRATO part automation object behind IWinJALRATOPart. Each limit operation on a
 * characteristic assigns CurrentCharType and CurrentCharID before reading or writing the limit, so
 * selection precedes access. The instance is created in the constructor, dropped by Logout and
 * recreated by Login. Guarded methods return early, or return -1 or 0, when the instance is
 * missing.
 */
using DorraZo.WinJALRATOWrapper.Interface;

namespace DorraZo.WinJALRATOWrapper
{
    public class WinJALRATOPart : IWinJALRATOPart
    {
        private bool ReadyForLogin // gets set to true/T after application is ready
            => _app.ReadyForLogin == "T";

        private string UserName
        {
            get => _app.UserName;
            set => _app.UserName = value;
        }

        private string Password
        {
            set => _app.Password = value;
        }

        private string CurrentCharType
        {
            get => _app.CurrentCharType;
            set => _app.CurrentCharType = value;
        }

        private double USL
        {
            get => _app.USL;
            set => _app.USL = value;
        }

        private int CurrentCharID
        {
            get => _app.CurrentCharID;
            set => _app.CurrentCharID = value;
        }

        private double LSL
        {
            get => _app.LSL;
            set => _app.LSL = value;
        }

        public bool IsLoggedIn => ((_app != null) && _app.UserID != 0);

        private bool CheckInstance()
        {
            return (_app != null);
        }
        
        public int UserID => _app.UserID;

        private WinJALRATO.PartAuto _app;

        public WinJALRATOPart()
        {
            _app = new WinJALRATO.PartAuto();
        }

        public void Dispose()
        {
            _app = null;
            System.GC.Collect();
        }

        /// <summary>
        /// Follows the login pattern of the other wrappers: recreate if needed, spin until ready,
        /// write credentials, then treat a nonzero UserID as success.
        /// </summary>
        public bool Login(string user, string password)
        {
            if (!CheckInstance()) _app = new WinJALRATO.PartAuto();
            while (!ReadyForLogin) ; //wait...
            UserName = user;
            Password = password;
            return UserID != 0;
        }

        public void Logout()
        {
            if (!CheckInstance()) return;

            UserName = "";

            Dispose();
        }

        /// <summary>
        /// The type and ID are selected first, so LSL is written while that characteristic is
        /// current.
        /// </summary>
        public void UpdateLowerSpecificationLimit(string charType, int id, double value)
        {
            if (!CheckInstance()) return;

            CurrentCharType = charType;
            CurrentCharID = id;
            LSL = value;
        }


        public void UpdateUpperSpecificationLimit(string chartType, int id, double value)
        {
            if (!CheckInstance()) return;

            CurrentCharType = chartType;
            CurrentCharID = id;
            USL = value;
        }

        /// <summary>
        /// Returns -1 when there is no instance or CreatePartEx returns false. Otherwise it returns
        /// the ID the object reports as current after creation.
        /// </summary>
        public int Create(string name, int partFolder)
        {
            if (!CheckInstance()) return -1;
            if (!_app.CreatePartEx(name, partFolder)) return -1;
            return _app.CurrentPartID;
        }

        public void CreateTag(string name, int partId)
        {
            if (!CheckInstance()) return;
            _app.CreateTag(name, partId);
        }

        public void CreateAttribute(string name, int partId)
        {
            if (!CheckInstance()) return;
            _app.CreateAttribute(name, partId);
        }

        /// <summary>
        /// Selects the part by ID, renames it and returns the ID read back; returns -1 without an
        /// instance.
        /// </summary>
        public int Update(int partId, string name)
        {
            if (!CheckInstance()) return -1;
            _app.CurrentPartID = partId;
            _app.PartName = name;
            return _app.CurrentPartID;
        }

        public double GetLCL(string charType, int charId) {
            //Select the characteristic to get its LCL value
            _app.CurrentCharType = charType;
            _app.CurrentCharID = charId;
            return _app.PrimaryLCL;
        }

        public double GetUCL(string charType, int charId)
        {
            //Select the characteristic to get its UCL value
            _app.CurrentCharType = charType;
            _app.CurrentCharID = charId;
            return _app.PrimaryUCL;
        }

        /// <summary>
        /// Returns 0, not -1, when there is no instance. Otherwise it returns the characteristic ID
        /// the object holds after CreateVariable.
        /// </summary>
        public int CreateVariable(string name, int partId)
        {
            if (!CheckInstance()) return 0;
            _app.CreateVariable(name, partId);
            return _app.CurrentCharID;
        }

        /// <summary>
        /// Selects the characteristic with the type string "Variable", then writes USL, LSL and
        /// subgroup size in that order.
        /// </summary>
        public void ConfigureVariable(int variableId, double usl, double lsl, int subgroupsize)
        {
            _app.CurrentCharType = "Variable";
            _app.CurrentCharID = variableId;
            _app.USL = usl;
            _app.LSL = lsl;
            _app.SubgroupSize = subgroupsize;
        }      
    }
}
