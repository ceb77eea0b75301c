/*
 * Contract for part automation: login and logout, creating and renaming parts, and adding tags,
 * attributes and variables to a part. It also covers reading control limits and setting
 * specification limits for a characteristic chosen by type and ID.
 */
namespace DorraZo.WinJALRATOWrapper.Interface
{
    public interface IWinJALRATOPart
    {
        int UserID { get; }
        bool IsLoggedIn { get; }
        bool Login(string user, string password);
        void Logout();
        void UpdateUpperSpecificationLimit(string chartType, int id, double value);
        void UpdateLowerSpecificationLimit(string chartType, int id, double value);
        int Update(int partId, string name);
        int Create(string name, int partFolderId);
        void CreateTag(string name, int partId);
        void CreateAttribute(string name, int partId);
        int CreateVariable(string name, int partId);
        double GetLCL(string charType, int charId);
        double GetUCL(string charType, int charId);
        void ConfigureVariable(int variableId, double usl, double lsl, int subgroupsize);
    }
}
