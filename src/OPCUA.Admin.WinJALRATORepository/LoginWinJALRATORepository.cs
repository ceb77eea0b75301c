/*
 * Logs in synchronously through the injected data collection and wraps the outcome in an already
 * completed task. On success, the user is built from the given name and password plus the
 * collection's UserID, which is read after Login returns.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.WinJALRATORepository.Interface;
using DorraZo.WinJALRATOWrapper.Interface;

namespace OPCUA.Admin.WinJALRATORepository
{
    public class LoginWinJALRATORepository : ILoginRepository
    {
        private readonly IWinJALRATODataCollection _winJALRATODataCollection;
        public LoginWinJALRATORepository(IWinJALRATODataCollection winJALRATODataCollection)
        {
            _winJALRATODataCollection = winJALRATODataCollection;
        }
        public Task<User> Execute(string username, string password)
        {
            if (_winJALRATODataCollection.Login(username, password, false))
            {
                return Task.FromResult(new User { Name = username, Id = _winJALRATODataCollection.UserID, Password = password});
            }
            // A failed login gives a completed task whose result is null, not an exception.
            return Task.FromResult<User>(null);
        }
    }
}
