/*
 * Login use case that hands the username and password unchanged to the injected login repository.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.Usecase.Interface;
using System.Threading.Tasks;

namespace OPCUA.Admin.Usecase
{
    public class LoginWinJALRATO : ILoginWinJALRATO
    {
        private readonly WinJALRATORepository.Interface.ILoginRepository _loginRepository;
        public LoginWinJALRATO(WinJALRATORepository.Interface.ILoginRepository loginRepository)
        {
            _loginRepository = loginRepository;
        }

        public Task<User> Execute(string username, string password)
        {
            // The repository's task is returned unawaited, so its result and failures reach the
            // caller directly.
            return _loginRepository.Execute(username, password);
        }
    }
}
