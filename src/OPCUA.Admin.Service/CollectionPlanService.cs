/*
 * Reads and writes collection-plan data through a DataContext that each method creates and
 * disposes within the call. GetTree starts from a synthetic root and builds the folder hierarchy
 * through recursive queries, tagging each plan with its done flag. SaveConfiguration creates or
 * updates a plan's status and its element nodes, and passes each before-and-after pair to the
 * audit service before one final save. GetCollectionPlansReady lists done plans that are eligible
 * to run. SaveVariableConditions replaces a variable's conditions.
 */
using Microsoft.EntityFrameworkCore;
using OPCUA.Admin.Service.Interface;
using System.Diagnostics.Metrics;
using System.ComponentModel.Design;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Repository;

namespace OPCUA.Admin.Service;

public partial class CollectionPlanService: ICollectionPlanServices
{
    /// <summary>
    /// Audit sink, used only by SaveConfiguration to record each entity's prior and new state.
    /// </summary>
    private readonly IAuditService _auditService;
    public CollectionPlanService(IAuditService auditService)
    {
        _auditService = auditService;
    }

    public async Task<ITreeWinJALRATO> GetTree(string rootName)
    {
        // The root is synthetic with Id 0, so AddChildrens attaches top-level folders and plans
        // whose ParentId is 0.
        CollectionPlanFolder rootFolder = new()
        {
            Id = 0,
            Name = rootName
        };

        await AddChildrens(rootFolder);
        return rootFolder;
    }

    public async Task<List<ElementConfiguration>> GetElementsConfigurations(int collectionPlanId)
    {
        List<ElementConfiguration> list = [];

        // Variable configurations come before tag configurations in the returned list.
        list.AddRange(await GetVariableConfiguration(collectionPlanId));

        list.AddRange(await GetTagConfiguration(collectionPlanId));

        return list;
    }

    public async Task SaveConfiguration(ConfigurationCollectionPlan config, string userName)
    {
        using var repo = new DataContext();

        var entityStatus = await repo.CollectionPlansStatus
                               .FirstOrDefaultAsync(x => x.CollectionPlanId == config.CollectionPlanId);
        // The clone captures the prior state for the audit before any mutation; it is null when no
        // status row exists yet.
        var oldentity = entityStatus?.Clone();
        if (entityStatus == null)
        {
            entityStatus = new CollectionPlanStatus
            {
                CollectionPlanId = config.CollectionPlanId
            };
            await repo.AddAsync(entityStatus);
        }

        entityStatus.Done = config.CollectionPlanDone;

        foreach (var element in config.Configurations)
        {
            // An element node is identified by plan, element id, element type and value type; a
            // match is updated in place, otherwise a new row is added.
            var entity = await repo.ElementsNode
                .FirstOrDefaultAsync(x => x.CollectionPlanId == config.CollectionPlanId
                                          && x.ElementId == element.Element.Id
                                          && x.ElementType == element.Element.ElementType
                                          && x.ValueType == element.ValueType);
            var oldconfig = entity?.Clone();
            if (entity == null)
            {
                entity = new ElementNode
                {
                    ElementId = element.Element.Id,
                    ElementType = element.Element.ElementType,
                    ValueType = element.ValueType,
                    CollectionPlanId = config.CollectionPlanId
                };

                await repo.ElementsNode.AddAsync(entity);
            }

            // A missing NodeOpc sets NodeOpcId to null rather than keeping the stored value.
            entity.NodeOpcId = element.NodeOpc?.NodeId;
            entity.TypeGetData = element.TypeGetData;
            entity.TimeRefresh = element.TimeRefresh;

            await _auditService.SaveAudit(oldconfig, entity, userName);
        }

        await _auditService.SaveAudit(oldentity, entityStatus, userName);
        // Tracked changes from this context are committed only here, after every audit call, so an
        // exception earlier in the loop leaves none of them saved.
        await repo.SaveChangesAsync();
    }

    public async Task<List<CollectionPlanWork>> GetCollectionPlansReady()
    {

        using var repo = new DataContext();

        // A plan qualifies if Done is true and it has no work row, or has at least one work row
        // whose Reset is false; e.g. a done plan whose only work row has Reset null or true is
        // excluded.
        return await repo.CollectionPlansStatus.Join(repo.CollectionPlans, cpd => cpd.CollectionPlanId, cp => cp.Id, (cpd, cp) => new { cpd, cp })
            .Where(x => x.cpd.Done &&
            (!repo.CollectionPlansWork.Any(a => a.CollectionPlanId == x.cpd.CollectionPlanId)
             || repo.CollectionPlansWork.Any(a => a.CollectionPlanId == x.cpd.CollectionPlanId && a.Reset.HasValue && !a.Reset.Value)))
            .Select(x => new CollectionPlanWork
            {
                CollectionPlanId = x.cpd.CollectionPlanId,
                CollectionPlanName = x.cp.Name
            }).ToListAsync();


    }

    public async Task SaveVariableConditions(Variable variable, List<VariableCondition> conditions)
    {
        using var repo = new DataContext();

        // The deletion and the inserts are committed by the same SaveChangesAsync; an empty list
        // just removes all of the variable's conditions.
        var entitiesToDelete = repo.Conditions.Where(x => x.VariableId == variable.Id);
        repo.Conditions.RemoveRange(entitiesToDelete);

        var entities = conditions.Select(x => new Condition
        {
            VariableId = variable.Id,
            NodeOpc = x.TagChannel.NodeId,
            Value = x.ChannelValue,
            ConditionType = x.ConditionType
        });
        await repo.Conditions.AddRangeAsync(entities);

        await repo.SaveChangesAsync();

    }



    /// <summary>
    /// Depth-first, with a new DataContext at each level: subfolders are filled before being
    /// attached, and a node's folders are added before its plans.
    /// </summary>
    private async Task AddChildrens(ITreeWinJALRATO node)
    {
        using var repo = new DataContext();

        var chilrenFolders = await repo.CollectionPlanFolders.Where(x => x.ParentId == node.Id).ToListAsync();
        foreach (var folder in chilrenFolders)
        {
            await AddChildrens(folder);

            node.Childrens.Add(folder);
        }

        foreach (var collectionPlan in await repo.CollectionPlans.Where(x => x.ParentId == node.Id).ToListAsync())
        {
            // One query per plan; IsDone stays null when the plan has no status row.
            collectionPlan.IsDone = (await repo.CollectionPlansStatus.FirstOrDefaultAsync(x => x.CollectionPlanId == collectionPlan.Id))?.Done;
            node.Childrens.Add(collectionPlan);
        }
    }
}
