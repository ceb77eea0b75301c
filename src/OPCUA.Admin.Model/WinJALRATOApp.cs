/*
 * Holds the current user in one shared instance, which GetInstance creates on the first read and
 * returns on every later read.
 */
namespace OPCUA.Admin.Model
{
    public class WinJALRATOApp
    {
        private static WinJALRATOApp _instance;

        public User User { get; set; }

        public static WinJALRATOApp GetInstance { get { return _instance == null ? (_instance = new WinJALRATOApp()) : _instance; } }
    }
}
