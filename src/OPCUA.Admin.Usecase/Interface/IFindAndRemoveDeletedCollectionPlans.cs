/*
 * Contract for removing statuses whose collection plans no longer exist.
 */
using System.Threading.Tasks;

namespace OPCUA.Admin.Usecase.Interface
{
    public interface IFindAndRemoveDeletedCollectionPlans
    {
        Task Execute();
    }
}
