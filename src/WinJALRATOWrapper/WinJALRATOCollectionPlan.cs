/*
 * Wraps a WinJALRATO collection-plan automation object behind IWinJALRATOCollectionPlan, working
 * through one shared instance by assigning its properties. The instance is created in the
 * constructor, dropped by Logout and recreated by Login. Create returns -1 when there is no
 * instance or creation fails. IsLoggedIn is true only while an instance exists with a nonzero user
 * ID.
 */
using DorraZo.WinJALRATOWrapper.Interface;
using System.Collections.Generic;

namespace DorraZo.WinJALRATOWrapper
{
    public class WinJALRATOCollectionPlan : IWinJALRATOCollectionPlan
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

        private bool CheckInstance()
        {
            return (_app != null);
        }

        public int UserID => _app.UserID;
        private WinJALRATO.ICollectionPlanAuto _app;
        public WinJALRATOCollectionPlan()
        {
            _app = new WinJALRATO.CollectionPlanAuto();
        }

        public bool IsLoggedIn => ((_app != null) && _app.UserID != 0);

        /// <summary>
        /// Drops the automation object and forces a garbage collection. Until Login runs again,
        /// CheckInstance is false and the guarded methods return early.
        /// </summary>
        public void Dispose()
        {
            _app = null;
            System.GC.Collect();
        }

        /// <summary>
        /// Recreates the automation object if Logout dropped it, spins until it reports readiness,
        /// then writes the credentials. Success is judged only by a nonzero UserID afterwards.
        /// </summary>
        public bool Login(string user, string password, bool visible)
        {
            if (!CheckInstance())
            {
                _app = new WinJALRATO.CollectionPlanAuto();
            }

            while (!ReadyForLogin); //wait...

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

        public int Create(string name, int collectionPlanFolderId)
        {
            if (!CheckInstance()) return -1;
            if (!_app.CreateCollectionPlanEx(name, collectionPlanFolderId)) return -1;
            return _app.CurrentCollectionPlanID;
        }

        /// <summary>
        /// Each ID gets its own CreateCollectionPlanStep call, followed by CharID and CharType "V"
        /// assignments. Two IDs make two calls, and an empty list makes none.
        /// </summary>
        public void CreateVariables(int collectionPlanId, List<int> variableIds)
        {
            if (!CheckInstance()) return;

            foreach (var charId in variableIds)
            {
                _app.CreateCollectionPlanStep(collectionPlanId);
                _app.CharID = charId;
                _app.CharType = "V";
            }
        }

        public void CreateSteps(int collectionPlanId, int charId, string charType, int stepNumber, string deviceGroup = null)
        {
            if (!CheckInstance()) return;

            _app.CreateCollectionPlanStep(collectionPlanId);
            _app.CharID = charId;
            _app.CharType = charType;
            _app.StepNumber = stepNumber; 
            // A null or empty device group leaves the object's DeviceGroup unchanged.
            if(!string.IsNullOrEmpty(deviceGroup))
                _app.DeviceGroup = deviceGroup;
        }

        /// <summary>
        /// Selects the plan by ID before renaming it, then returns the ID read back from the
        /// object.
        /// </summary>
        public int Update(int collectionPlanId, string collectionPlanName)
        {
            _app.CurrentCollectionPlanID = collectionPlanId;
            _app.CollectionPlanName = collectionPlanName;
            return _app.CurrentCollectionPlanID;
        }
    }
}
