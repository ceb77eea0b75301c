/*
 * Contract that logs in by username and password, returning a User.
 */
using System.Threading.Tasks;
using OPCUA.Admin.Model;

namespace OPCUA.Admin.Usecase.Interface
{
    public interface ILoginWinJALRATO
    {
        Task<User> Execute(string username, string password);
    }
}
