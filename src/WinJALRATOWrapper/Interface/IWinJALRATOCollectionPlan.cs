/*
 * Contract for collection-plan automation: log in, create or rename plans, and add steps for
 * characteristics. Create and Update return a plan ID, and Logout ends the session.
 */
using System.Collections.Generic;

namespace DorraZo.WinJALRATOWrapper.Interface
{
    public interface IWinJALRATOCollectionPlan
    {
        bool IsLoggedIn { get; }
        int UserID { get; }
        bool Login(string user, string password, bool visible);
        void Logout();
        int Create(string name, int collectionPlanFolderId);
        int Update(int collectionPlanId, string name);
        void CreateVariables(int collectionPlanId, List<int> variableIds);
        void CreateSteps(int collectionPlanId, int charId, string charType, int stepNumber, string deviceGroup = null);
    }
}
