/*
 * Declares the asynchronous operations for managing agents and the collection plans assigned to
 * them. Every operation except the two lookups takes the acting user's name.
 */
using OPCUA.Admin.Model.Entities;

namespace OPCUA.Admin.Service.Interface
{
    public interface IAgentService
    {
        Task<List<Agent>> GetAgents();
        Task StopDataCollection(CollectionPlanWork collection, string userName);
        Task StopAllCollections(Agent agent, string userName);
        Task ResetAgent(Agent agent, string userName);
        Task AddCollectiontoAgent(CollectionPlanWork collection, string userName);
        /// <summary>
        /// Looks up by collection plan id, unlike the other collection operations, which take a
        /// CollectionPlanWork.
        /// </summary>
        Task<CollectionPlanWork> GetCollectionWithAgent(int collectionPlanId);
        Task ResetCollection(CollectionPlanWork collectionWork, string userName);
        Task ChangeAgentCollection(CollectionPlanWork collectionPlanWork, string userName);
        Task PlayDataCollection(CollectionPlanWork collection, string userName);
    }
}
