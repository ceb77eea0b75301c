/*
 * Manages agents and the collection-plan work rows assigned to them. Each public method opens its
 * own DataContext, reads or changes Agents and CollectionPlansWork rows, passes an old/new
 * snapshot to the audit service, and then calls SaveChangesAsync. Changed rows are cloned before
 * they are mutated so that the audit compares the earlier and later state. The audit service saves
 * through a separate context, so its row is written before this context's SaveChangesAsync runs.
 * StopAllCollections and ResetAgent build on StopDataCollection, which looks up a work row by both
 * agent id and plan id.
 */
using System;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Model.Entities;
using Microsoft.EntityFrameworkCore;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Service.Interface;


namespace OPCUA.Admin.Service
{
    public class AgentService: IAgentService
    {
        private readonly IAuditService _auditService;

        public AgentService(IAuditService auditService)
        {
            _auditService = auditService;
        }
        public async Task<List<Agent>> GetAgents()
        {
            using var repo = new DataContext();
            var agents = await repo.Agents.ToListAsync();
            // Plan names are fetched in one query as an id-to-name map, limited to plans that have
            // at least one work row, so the loop below needs no per-row plan lookup.
            var planNames = await repo.CollectionPlans.Where(cp => repo.CollectionPlansWork.Any(w => w.CollectionPlanId == cp.Id)).ToDictionaryAsync(cp => cp.Id, cp => cp.Name);
            foreach (var agent in agents)
            {
                // This runs one query per agent, so the number of round trips grows with the
                // number of agents.
                var collectionsWork = await repo.CollectionPlansWork.Where(x => x.AgentId == agent.Id).ToListAsync();
                foreach (var collectionWork in collectionsWork)
                {
                    // A plan id missing from the map yields null rather than throwing.
                    collectionWork.CollectionPlanName = planNames.GetValueOrDefault(collectionWork.CollectionPlanId);
                }
                agent.CollectionPlansWork = collectionsWork;
            }

            return agents;
        }
        public async Task StopDataCollection(CollectionPlanWork collection, string userName)
        {
            using var repo = new DataContext();
            // The row must match both the agent id and the plan id. If none matches, a
            // KeyNotFoundException carrying the plan id is thrown before anything is changed.
            var collectionPlan = await repo.CollectionPlansWork.Where(x => x.AgentId == collection.AgentId && x.CollectionPlanId == collection.CollectionPlanId).FirstOrDefaultAsync() ?? throw new KeyNotFoundException($"COLLECTION_PLAN_NOT_FOUND: [collectionPlanId: {collection.CollectionPlanId}]");
            // The clone is taken before the status changes, so the audit sees the previous status
            // as the old value.
            var old = collectionPlan.Clone();
            // The row is kept and only flagged StopRequested.
            collectionPlan.Status = CollectionPlanStatusEnum.StopRequested;
            await _auditService.SaveAudit(old, collectionPlan, userName);
            await repo.SaveChangesAsync();
        }

        public async Task PlayDataCollection(CollectionPlanWork collection, string userName)
        {
            using var repo = new DataContext();
            var collectionPlan = await repo.CollectionPlansWork.Where(x => x.AgentId == collection.AgentId && x.CollectionPlanId == collection.CollectionPlanId).FirstOrDefaultAsync() ?? throw new KeyNotFoundException($"COLLECTION_PLAN_NOT_FOUND: [collectionPlanId: {collection.CollectionPlanId}]");
            var old = collectionPlan.Clone();
            collectionPlan.Status = CollectionPlanStatusEnum.AssignedToAgent;
            // Any error left from an earlier run is cleared so that the row starts clean once it
            // is assigned to the agent again.
            collectionPlan.Error = string.Empty;
            await _auditService.SaveAudit(old, collectionPlan, userName);
            await repo.SaveChangesAsync();
        }

        public async Task StopAllCollections(Agent agent, string userName)
        {
            // Only Running items are stopped. Each call opens its own context and saves on its
            // own, so a failure partway leaves the earlier stops committed.
            foreach (var item in agent.CollectionPlansWork.Where(x => x.Status == CollectionPlanStatusEnum.Running))
            {
                await this.StopDataCollection(item, userName);
            }
        }

        public async Task ResetAgent(Agent agent, string userName)
        {
            using var repo = new DataContext();
            // The stops run before the agent lookup, so they are saved even when the agent row is
            // missing and the method returns early.
            await this.StopAllCollections(agent, userName);
            var entity = await repo.Agents.Where(x => x.Id == agent.Id).FirstOrDefaultAsync();
            if(entity is null) { return; }

            // Passing null as the new value records the agent as deleted.
            await _auditService.SaveAudit(entity, null, userName);
            repo.Agents.Remove(entity);
            await repo.SaveChangesAsync();
        }

        public async Task AddCollectiontoAgent(CollectionPlanWork collection, string userName)
        {
            using var repo = new DataContext();
            // The lookup uses only the plan id, so it finds the plan's work row whichever agent
            // owns it. The three branches below handle no row, the same agent, and a different
            // agent.
            var collectionWork = await repo.CollectionPlansWork.Where(x => x.CollectionPlanId == collection.CollectionPlanId).FirstOrDefaultAsync();
            object old = collectionWork?.Clone();

            if (collectionWork is null)
            {
                await repo.CollectionPlansWork.AddAsync(collection);
                await _auditService.SaveAudit(null, collection, userName);
            }
            //Mismo agente
            else if (collectionWork.AgentId == collection.AgentId)
            {
                // When the agent is the same, no row is added and the existing one is only flagged
                // for reset.
                collectionWork.Reset = true;
                await _auditService.SaveAudit(old, collectionWork, userName);
            }
            //Cambio agente
            else
            {
                // When the agent differs, the existing row is unflagged and a second row is added
                // for the new agent. Both rows are audited.
                collectionWork.Reset = false;
                await repo.CollectionPlansWork.AddAsync(collection);
                await _auditService.SaveAudit(old, collectionWork, userName);
                await _auditService.SaveAudit(null, collection, userName);
            }

            await repo.SaveChangesAsync();
        }

        public async Task<CollectionPlanWork> GetCollectionWithAgent(int collectionPlanId)
        {
            using var repo = new DataContext();
            // Only the first row for the plan id is returned, and the agent is attached only when
            // a row exists. The agent can still be null if no agent has that id.
            var plan = await repo.CollectionPlansWork.Where(x => x.CollectionPlanId == collectionPlanId).FirstOrDefaultAsync();
            if (plan != null)
            {
                plan.Agent = await repo.Agents.Where(x => x.Id == plan.AgentId).FirstOrDefaultAsync();
            }
            return plan;
        }

        public async Task ResetCollection(CollectionPlanWork collectionWork, string userName)
        {
            using var repo = new DataContext();
            // When no row matches both ids, a new row holding just those two ids is created, and
            // the audit then receives null as the old value.
            var agentCollection = await repo.CollectionPlansWork.Where(x => x.CollectionPlanId == collectionWork.CollectionPlanId && x.AgentId == collectionWork.AgentId).FirstOrDefaultAsync();
            object old = agentCollection?.Clone();

            if (agentCollection is not null)
            {
                agentCollection.Reset = true;
            }
            else
            {
                agentCollection = new CollectionPlanWork() { CollectionPlanId = collectionWork.CollectionPlanId, AgentId = collectionWork.AgentId };
                await repo.CollectionPlansWork.AddAsync(agentCollection);
            }

            await _auditService.SaveAudit(old, agentCollection, userName);
            await repo.SaveChangesAsync();
        }

        public async Task ChangeAgentCollection(CollectionPlanWork collectionPlanWork, string userName)
        {
            using var repo = new DataContext();
            // The plan's existing row, whatever its agent, is removed and the given row is added.
            // Both changes are committed by the single SaveChangesAsync at the end.
            var oldCollection = await repo.CollectionPlansWork.Where(x => x.CollectionPlanId == collectionPlanWork.CollectionPlanId).FirstOrDefaultAsync();

            if (oldCollection is not null)
            {
                repo.CollectionPlansWork.Remove(oldCollection);
                await _auditService.SaveAudit(oldCollection, null, userName);
            }

            await repo.CollectionPlansWork.AddAsync(collectionPlanWork);
            await _auditService.SaveAudit(null, collectionPlanWork, userName);

            await repo.SaveChangesAsync();
        }
    }


}
