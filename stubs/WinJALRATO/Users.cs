// Stand-in for WinJALRATO's user check (the host program is not available here):
// a user logs in when a line "id;name;password" of the file WinJALRATO.users in the current folder matches.
using System.IO;

namespace WinJALRATO
{
    internal static class Users
    {
        public const string FileName = "WinJALRATO.users";

        public static int Find(string name, string password)
        {
            if (string.IsNullOrEmpty(name) || !File.Exists(FileName)) return 0;

            foreach (var line in File.ReadAllLines(FileName))
            {
                var fields = line.Split(';');
                if (fields.Length == 3 && fields[1] == name && fields[2] == password && int.TryParse(fields[0], out var id))
                {
                    return id;
                }
            }
            return 0;
        }
    }

    // Login state shared by the automation objects: UserName first, then Password decides UserID.
    public abstract class LoginAuto
    {
        private string _userName;

        public string ReadyForLogin => "T";

        public int UserID { get; private set; }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                UserID = 0;
            }
        }

        public string Password
        {
            set => UserID = Users.Find(_userName, value);
        }
    }
}
