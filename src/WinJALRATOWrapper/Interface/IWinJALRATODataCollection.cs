/*
 * Contract for entering collected data: log in, choose a collection plan, then write measured
 * values, tag values and attribute counts against step numbers. Logout ends the session.
 */
using System.Collections.Generic;

namespace DorraZo.WinJALRATOWrapper.Interface
{
    public interface IWinJALRATODataCollection
    {
        bool IsLoggedIn { get; }
        int UserID { get; }
        bool Login(string user, string password, bool visible);
        void Logout();
        void InsertValue(int step, double value);
        void InsertTagValue(int index, string value);
        void InsertTagValue(string name, string value);
        void InsertAttribute(int stepNumber, int lotSize, int value);
        void InsertAttribute(int stepNumber, int lotSize, List<int> defectTypeValues, List<int> locationValues);
        void SetCollectionPlan(int collectionPlanId);
    }
}
