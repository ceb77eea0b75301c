/*
 * Declares an awaitable login lookup that returns a user for given credentials.
 */
using OPCUA.Admin.Model;

namespace OPCUA.Admin.WinJALRATORepository.Interface
{
    public interface ILoginRepository
    {
        Task<User> Execute(string username, string password);
    }
}
