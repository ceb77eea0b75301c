/*
 * Asynchronous contract for building a named tree, reading and saving collection plan
 * configuration, listing ready plans, and managing per-variable conditions.
 */
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.Service.Interface
{
    public interface ICollectionPlanServices
    {
        Task<ITreeWinJALRATO> GetTree(string rootName);
        Task<List<ElementConfiguration>> GetElementsConfigurations(int collectionPlanId);
        Task SaveConfiguration(ConfigurationCollectionPlan config, string userName);
        Task<List<CollectionPlanWork>> GetCollectionPlansReady();
        Task<List<VariableCondition>> GetConditionsByVariable(int variableId);
        /// <summary>
        /// Saving takes the Variable itself with the list, while reading back uses only the
        /// variable id.
        /// </summary>
        Task SaveVariableConditions(Variable variable, List<VariableCondition> conditions);
    }
}
