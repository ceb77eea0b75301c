/*
 * Wraps a WinJALRATO data-collection automation object behind IWinJALRATODataCollection, turning
 * each call into property assignments on one shared instance. A typical session is Login,
 * SetCollectionPlan, value, tag and attribute inserts, then Logout, which clears the plan and user
 * and drops the instance. One-based step numbers from callers are shifted to the zero-based
 * CurrentStep before anything is written. Each Value write comes after the index assignments that
 * precede it, so assignment order matters.
 */
using DorraZo.WinJALRATOWrapper.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraZo.WinJALRATOWrapper
{
    public class WinJALRATODataCollection : IWinJALRATODataCollection
    {
        private bool ReadyForLogin // gets set to true/T after application is ready
            => _app.ReadyForLogin == "T";

        private string RunHeadless
        {
            get => _app.RunHeadless;
            set => _app.RunHeadless = value;
        }

        private string UserName
        {
            get => _app.UserName;
            set => _app.UserName = value;
        }

        private string Password
        {
            set => _app.Password = value;
        }

        private string Visible
        {
            get => _app.Visible;
            set => _app.Visible = value;
        }

        private int CollectionPlanID
        {
            get => _app.CollectionPlanID;
            set => _app.CollectionPlanID = value;
        }

        private int CurrentStep
        {
            get => _app.CurrentStep;
            set => _app.CurrentStep = value;
        }

        private double Value
        {
            get => _app.Value;
            set => _app.Value = value;
        }

        private int TagIndex
        {
            get => _app.TagIndex;
            set => _app.TagIndex = value;
        }

        private string TagValue
        {
            get => _app.TagValue;
            set => _app.TagValue = value;
        }

        private string TagName
        {
            get => _app.TagName;
            set => _app.TagName = value;
        }

        private string FixedLotSize => _app.FixedLotSize;

        private int LotSize
        {
            get => _app.LotSize;
            set => _app.LotSize = value;
        }

        private int Total
        {
            get => _app.Total;
            set => _app.Total = value;
        }

        private int StepDefectCount => _app.StepDefectCount;

        private int StepLocationCount => _app.StepLocationCount;

        private int DefectIndex
        {
            get => _app.DefectIndex;
            set => _app.DefectIndex = value;
        }

        private int LocationIndex
        {
            get => _app.LocationIndex;
            set => _app.LocationIndex = value;
        }

        private bool CheckInstance()
        {
            return (_app != null);
        }

        public int UserID => _app.UserID;

        private WinJALRATO.IDataCollectionAuto _app;

        public WinJALRATODataCollection()
        {
            _app = new WinJALRATO.DataCollectionAuto();
        }

        public bool IsLoggedIn => ((_app != null) && (_app.UserID != 0));

        /// <summary>
        /// Drops the automation object and forces a garbage collection. The guarded methods then
        /// return early until Login recreates it.
        /// </summary>
        public void Dispose()
        {
            _app = null;
            System.GC.Collect();
        }

        /// <summary>
        /// Selects a tag slot by index, then writes its value. The index is passed through
        /// unchanged, unlike step numbers.
        /// </summary>
        public void InsertTagValue(int index, string value)
        {
            if (!CheckInstance()) return;

            TagIndex = index;
            TagValue = value;            
        }

        /// <summary>
        /// Selects the tag by name instead of index before writing the value.
        /// </summary>
        public void InsertTagValue(string name, string value)
        {
            if (!CheckInstance()) return;
            TagName = name;
            TagValue = value;
        }

        /// <summary>
        /// Step is one-based: step 3 sets CurrentStep to 2 before Value is written.
        /// </summary>
        public void InsertValue(int step, double value)
        {
            if (!CheckInstance()) return;

            CurrentStep = step - 1;
            Value = value;
        }

        /// <summary>
        /// Recreates the instance if needed and spins until it reports readiness. After the
        /// credentials, the visible flag is written as two opposite T/F strings: true gives
        /// RunHeadless "F" and Visible "T", and false gives "T" and "F". Success means a nonzero
        /// UserID.
        /// </summary>
        public bool Login(string user, string password, bool visible)
        {
            if (!CheckInstance())
            {
                _app = new WinJALRATO.DataCollectionAuto();
            }
            while (!ReadyForLogin) ; //wait...
            UserName = user;
            Password = password;
            RunHeadless = visible ? "F" : "T";
            Visible = visible ? "T" : "F";
            return UserID != 0;
        }

        public void Logout()
        {
            if (!CheckInstance()) return;

            // The plan ID is reset to 0 before the instance is dropped.
            CollectionPlanID = 0;
            UserName = "";

            Dispose();
        }

        public void SetCollectionPlan(int collectionPlanId)
        {
            if (!CheckInstance()) return;

            CollectionPlanID = collectionPlanId;
        }

        /// <summary>
        /// Records a single total for a one-based step. The lot size is written only when
        /// FixedLotSize is "F" and lotSize is nonzero. With lotSize 0, the object's current lot
        /// size stays.
        /// </summary>
        public void InsertAttribute(int stepNumber, int lotSize, int value)
        {
            CurrentStep = stepNumber - 1;
            if (FixedLotSize == "F" && lotSize != 0)
            {
                LotSize = lotSize;
            }

            Total = value;
        }

        /// <summary>
        /// Walks every defect type of the step. With locations, locationValues is read as
        /// consecutive blocks of StepLocationCount entries per defect; with 3 locations, defect
        /// index 1 uses entries 3, 4 and 5. Without locations, defectTypeValues[defectIndex] is
        /// used. Lists shorter than these indexes throw ArgumentOutOfRangeException.
        /// </summary>
        public void InsertAttribute(int stepNumber, int lotSize, List<int> defectTypeValues, List<int> locationValues)
        {
            CurrentStep = stepNumber - 1;
            if (FixedLotSize == "F" && lotSize != 0)
            {
                LotSize = lotSize;
            }

            var defectCount = StepDefectCount;
            for (int defectIndex = 0; defectIndex < defectCount; ++defectIndex)
            {
                DefectIndex = defectIndex;
                // The location count is read after DefectIndex is set, so it is re-read for each
                // defect type.
                var stepLocationCount = StepLocationCount;
                if (stepLocationCount > 0)
                {
                    var subsetLocations = locationValues.Skip(defectIndex * stepLocationCount).Take(stepLocationCount).ToList();
                    for (int locationIndex = 0; locationIndex < stepLocationCount; ++locationIndex)
                    {
                        LocationIndex = locationIndex;
                        var defectCountForLocation = subsetLocations[locationIndex];
                        Value = defectCountForLocation;
                    }
                }
                else
                {
                    var defectCountChosenByUser = defectTypeValues[defectIndex];
                    Value = defectCountChosenByUser;
                }
            }
        }
    }
}
