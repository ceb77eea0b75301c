/*
 * Tests AgentService against a fresh database that holds two agents and three plan-work rows,
 * checking both the rows each call leaves and the audit trail it writes. The service is built on
 * the AuditService inherited from DatabaseTest, so the audit rows it saves are read back through
 * AuditRows and AuditDetails. Work and the audit helpers each open a new DataContext, so
 * assertions see only what the service committed. Agent 1 has a running plan and a stopped one,
 * and agent 2 has one running plan, so each test can tell touched rows from untouched ones.
 */
using DORRAZO.Audit.Entity;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Service;

namespace OPCUA.Admin.Tests;

public class AgentServiceTests : DatabaseTest
{
    private readonly AgentService _service;

    public AgentServiceTests()
    {
        _service = new AgentService(AuditService);
        // Starting state for every test: agent 1 owns plan 10 (Running) and plan 11 (Stopped, with
        // an error), and agent 2 owns plan 12 (Running).
        Seed(new Agent { Id = 1, Name = "Agent 1" },
             new Agent { Id = 2, Name = "Agent 2" },
             new CollectionPlanWork { CollectionPlanId = 10, AgentId = 1, Status = CollectionPlanStatusEnum.Running },
             new CollectionPlanWork { CollectionPlanId = 11, AgentId = 1, Status = CollectionPlanStatusEnum.Stopped, Error = "Node not found" },
             new CollectionPlanWork { CollectionPlanId = 12, AgentId = 2, Status = CollectionPlanStatusEnum.Running });
    }

    /// <summary>
    /// Finds a work row by its plan and agent pair, or returns null when the pair is absent, which
    /// is how the tests prove a row was deleted.
    /// </summary>
    private static CollectionPlanWork Work(int collectionPlanId, int agentId)
    {
        using var context = new DataContext();
        return context.CollectionPlansWork.SingleOrDefault(x => x.CollectionPlanId == collectionPlanId && x.AgentId == agentId);
    }

    /// <summary>
    /// Reduces the trail to (action, table, key) triples in Id order, so a whole sequence compares
    /// in one assertion, for example (Update, "CollectionPlanWork", "CollectionPlanId: 10 -
    /// AgentId: 1").
    /// </summary>
    private static (ActionEnum, string, string)[] Audited() =>
        AuditRows().Select(x => (x.Action, x.TableName, x.PrimaryKey)).ToArray();

    [Fact]
    public async Task AgentsComeWithTheirNamedPlans()
    {
        // Plan names live in CollectionPlan rows, and they are seeded only here because only this
        // test reads them.
        Seed(new CollectionPlan { Id = 10, Name = "Plan A" },
             new CollectionPlan { Id = 11, Name = "Plan B" },
             new CollectionPlan { Id = 12, Name = "Plan C" });

        var agents = await _service.GetAgents();

        // Works are sorted by plan id because only their set is checked, not the service's order:
        // agent 1 gives plans 10 and 11, "Plan A" and "Plan B".
        Assert.Equal([(1, new[] { "Plan A", "Plan B" }), (2, new[] { "Plan C" })],
                     agents.Select(a => (a.Id, a.CollectionPlansWork.OrderBy(w => w.CollectionPlanId).Select(w => w.CollectionPlanName).ToArray())));
    }

    [Fact]
    public async Task StopAsksTheAgentToStopAndIsAudited()
    {
        await _service.StopDataCollection(new CollectionPlanWork { CollectionPlanId = 10, AgentId = 1 }, "admin");

        Assert.Equal(CollectionPlanStatusEnum.StopRequested, Work(10, 1).Status);
        // Exactly one row with one detail means that only Status changed.
        var row = Assert.Single(AuditRows());
        var detail = Assert.Single(AuditDetails(row));
        Assert.Equal(("Status", "Running", "StopRequested"), (detail.PropertyName, detail.OldValue, detail.NewValue));
    }

    [Fact]
    public async Task PlayHandsThePlanToItsAgentClearingTheErrorAndIsAudited()
    {
        await _service.PlayDataCollection(new CollectionPlanWork { CollectionPlanId = 11, AgentId = 1 }, "admin");

        var work = Work(11, 1);
        // Plan 11 started Stopped with "Node not found", and playing it leaves the error as an
        // empty string rather than null.
        Assert.Equal((CollectionPlanStatusEnum.AssignedToAgent, ""), (work.Status, work.Error));
        Assert.Equal([(ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 11 - AgentId: 1")], Audited());
    }

    [Fact]
    public async Task StopOrPlayOfAPlanTheAgentDoesNotHaveThrows()
    {
        // Plan 10 belongs to agent 1, not agent 2, and plan 99 exists nowhere, so both calls fail
        // with KeyNotFoundException.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _service.StopDataCollection(new CollectionPlanWork { CollectionPlanId = 10, AgentId = 2 }, "admin"));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _service.PlayDataCollection(new CollectionPlanWork { CollectionPlanId = 99, AgentId = 1 }, "admin"));
    }

    [Fact]
    public async Task StopAllStopsOnlyRunningPlans()
    {
        // The agent is loaded through GetAgents so that it carries its work rows.
        var agent = (await _service.GetAgents()).Single(x => x.Id == 1);

        await _service.StopAllCollections(agent, "admin");

        Assert.Equal(CollectionPlanStatusEnum.StopRequested, Work(10, 1).Status);
        // Plan 11 was already Stopped and keeps that status, and agent 2's plan is untouched, so
        // the trail holds a single update.
        Assert.Equal(CollectionPlanStatusEnum.Stopped, Work(11, 1).Status);
        Assert.Equal(CollectionPlanStatusEnum.Running, Work(12, 2).Status);
        Assert.Equal([(ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 10 - AgentId: 1")], Audited());
    }

    [Fact]
    public async Task ResetAgentStopsItsPlansAndRemovesItWithThem()
    {
        var agent = (await _service.GetAgents()).Single(x => x.Id == 1);

        await _service.ResetAgent(agent, "admin");

        Assert.Equal([2], (await _service.GetAgents()).Select(x => x.Id));
        Assert.Null(Work(10, 1));
        Assert.NotNull(Work(12, 2));
        // The running plan is stopped before the agent is deleted, and dropping plan 11's work row
        // adds no entry, so the trail holds only these two rows.
        Assert.Equal([(ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 10 - AgentId: 1"), (ActionEnum.Delete, "Agent", "Id: 1")], Audited());
    }

    [Fact]
    public async Task AddingAPlanToAnAgentCreatesResetsOrMovesIt()
    {
        await _service.AddCollectiontoAgent(new CollectionPlanWork { CollectionPlanId = 20, AgentId = 1, Status = CollectionPlanStatusEnum.AssignedToAgent }, "admin");
        Assert.Equal(CollectionPlanStatusEnum.AssignedToAgent, Work(20, 1).Status);

        await _service.AddCollectiontoAgent(new CollectionPlanWork { CollectionPlanId = 20, AgentId = 1 }, "admin");
        // Adding a pair that already exists does not create a second row: it sets Reset and is
        // audited as an update.
        Assert.True(Work(20, 1).Reset);

        await _service.AddCollectiontoAgent(new CollectionPlanWork { CollectionPlanId = 20, AgentId = 2 }, "admin");
        // Moving the plan to agent 2 clears Reset on the agent-1 row and keeps that row, unlike
        // ChangeAgentCollection, which deletes it.
        Assert.False(Work(20, 1).Reset);
        Assert.NotNull(Work(20, 2));

        Assert.Equal([(ActionEnum.Create, "CollectionPlanWork", "CollectionPlanId: 20 - AgentId: 1"),
                      (ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 20 - AgentId: 1"),
                      (ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 20 - AgentId: 1"),
                      (ActionEnum.Create, "CollectionPlanWork", "CollectionPlanId: 20 - AgentId: 2")], Audited());
    }

    [Fact]
    public async Task PlanComesWithItsAgent()
    {
        // The lookup uses the plan id alone, and an unknown id gives null instead of throwing.
        var work = await _service.GetCollectionWithAgent(12);

        Assert.Equal("Agent 2", work.Agent.Name);
        Assert.Null(await _service.GetCollectionWithAgent(99));
    }

    [Fact]
    public async Task ResetPlanMarksItsWorkOrCreatesIt()
    {
        await _service.ResetCollection(new CollectionPlanWork { CollectionPlanId = 10, AgentId = 1 }, "admin");
        // Pair 30/2 does not exist, so resetting it creates the row instead of updating it.
        await _service.ResetCollection(new CollectionPlanWork { CollectionPlanId = 30, AgentId = 2 }, "admin");

        Assert.True(Work(10, 1).Reset);
        Assert.NotNull(Work(30, 2));
        Assert.Equal([(ActionEnum.Update, "CollectionPlanWork", "CollectionPlanId: 10 - AgentId: 1"),
                      (ActionEnum.Create, "CollectionPlanWork", "CollectionPlanId: 30 - AgentId: 2")], Audited());
    }

    [Fact]
    public async Task ChangingAPlansAgentReplacesItsWork()
    {
        // The old pair is deleted before the new pair is created, and the trail records the two
        // steps in that order.
        await _service.ChangeAgentCollection(new CollectionPlanWork { CollectionPlanId = 10, AgentId = 2 }, "admin");

        Assert.Null(Work(10, 1));
        Assert.NotNull(Work(10, 2));
        Assert.Equal([(ActionEnum.Delete, "CollectionPlanWork", "CollectionPlanId: 10 - AgentId: 1"),
                      (ActionEnum.Create, "CollectionPlanWork", "CollectionPlanId: 10 - AgentId: 2")], Audited());
    }
}
