/*
 * Builds the OPC read settings of a collection plan's elements and lists a variable's conditions.
 * Variables come from the plan's "V" steps in step order and get three configurations each (LSL,
 * Value, USL); tags come in tag-index order and get one (Value). Both hand their own DataContext
 * to GetConfiguration, which finds the matching ElementsNode row and resolves its node through
 * GetTagOpc. Each of the three query methods opens and disposes its own context.
 */
using Microsoft.EntityFrameworkCore;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Repository;

namespace OPCUA.Admin.Service;

// Element configurations (variables and tags of a collection plan) and variable conditions.
public partial class CollectionPlanService
{
    private async Task<List<ElementConfiguration>> GetVariableConfiguration(int collectionPlanId)
    {
        using var repo = new DataContext();

        // Join and ordering run in the database; a variable used in several steps comes back once
        // per step, and Distinct below drops repeats that compare equal, keeping the first,
        // lowest-step occurrence.
        var variables = await repo.CollectionPlanSteps.Where(x => x.CollectionPlanId == collectionPlanId && x.CharType == nameof(ElementTypeEnum.V))
            .Join(repo.Variables, step => step.CharId, variable => variable.Id, (step, variable) => new { step.StepNumber, variable })
            .OrderBy(x => x.StepNumber)
            .Select(x => x.variable)
            .ToListAsync();

        List<ElementConfiguration> list = [];
        foreach (var variable in variables.Distinct())
        {
            // Example: a variable at step 3 adds three entries in the order LSL, Value, USL, each
            // from its own ElementsNode lookup.
            list.Add(await GetConfiguration(repo, collectionPlanId, variable, ValueTypeEnum.LSL));
            list.Add(await GetConfiguration(repo, collectionPlanId, variable, ValueTypeEnum.Value));
            list.Add(await GetConfiguration(repo, collectionPlanId, variable, ValueTypeEnum.USL));
        }

        return list;
    }

    private async Task<List<ElementConfiguration>> GetTagConfiguration(int collectionPlanId)
    {
        using var repo = new DataContext();

        var tags = await repo.CollectionPlanTags.Where(x => x.CollectionPlanId == collectionPlanId)
            .Join(repo.Tags, planTag => planTag.TagId, tag => tag.Id, (planTag, tag) => new { planTag.TagIndex, tag })
            .OrderBy(x => x.TagIndex)
            .Select(x => x.tag)
            .ToListAsync();

        List<ElementConfiguration> list = [];
        foreach (var tag in tags.Distinct())
        {
            list.Add(await GetConfiguration(repo, collectionPlanId, tag, ValueTypeEnum.Value));
        }

        return list;
    }

    public async Task<List<VariableCondition>> GetConditionsByVariable(int variableId)
    {
        using var repo = new DataContext();

        var conditions = await repo.Conditions.Where(x => x.VariableId == variableId).OrderBy(x => x.Id).ToListAsync();

        List<VariableCondition> list = [];
        foreach (var condition in conditions)
        {
            // Each lookup is awaited before the next because EF Core runs no concurrent operations
            // on one context; a condition with a null NodeOpc gets a null TagChannel.
            list.Add(new VariableCondition
            {
                TagChannel = await GetTagOpc(repo, condition.NodeOpc),
                ChannelValue = condition.Value,
                ConditionType = condition.ConditionType
            });
        }

        return list;
    }

    private static async Task<ElementConfiguration> GetConfiguration(DataContext repo, int collectionPlanId, IElementWinJALRATO element, ValueTypeEnum valueType)
    {
        var elementId = element.Id;
        var elementType = element.ElementType;
        var configuration = new ElementConfiguration { Element = element, ValueType = valueType };

        var elementNode = await repo.ElementsNode.FirstOrDefaultAsync(x => x.CollectionPlanId == collectionPlanId
                                                                           && x.ElementId == elementId
                                                                           && x.ElementType == elementType
                                                                           && x.ValueType == valueType);
        // With no row, the configuration is still returned with only Element and ValueType set, so
        // every element appears even without an OPC node.
        if (elementNode != null)
        {
            configuration.NodeOpc = await GetTagOpc(repo, elementNode.NodeOpcId);
            configuration.TypeGetData = elementNode.TypeGetData;
            configuration.TimeRefresh = elementNode.TimeRefresh;
        }

        return configuration;
    }

    private static async Task<TagOpc> GetTagOpc(DataContext repo, string nodeId)
    {
        if (nodeId == null) return null;

        var node = await repo.NodesOpc.FirstOrDefaultAsync(x => x.NodeId == nodeId);
        // A null id gives null without a query; an id missing from NodesOpc still yields a TagOpc
        // with the id and a null Name.
        return new TagOpc { NodeId = nodeId, Name = node?.Name };
    }
}
