/*
 * Tests CollectionPlanService on a database seeded with a two-level folder tree, three plans, two
 * variables, one tag, the steps and tag link of plan 10, and one OPC node. Folders and plans hang
 * off ParentId, with 0 at the root, and plan 10's steps point at variables through CharType and
 * CharId. The tests cover building the tree, listing element configurations, saving a
 * configuration with its audit trail, replacing variable conditions, choosing ready plans and
 * removing statuses of plans that no longer exist. Each test adds only the statuses, work rows or
 * nodes it needs on top of this seed.
 */
using DORRAZO.Audit.Entity;
using OPCUA.Admin.Model;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Service;
using OPCUA.Admin.Usecase;

namespace OPCUA.Admin.Tests;

public class CollectionPlanServiceTests : DatabaseTest
{
    private readonly CollectionPlanService _service;

    public CollectionPlanServiceTests()
    {
        _service = new CollectionPlanService(AuditService);
        // Folder 1 and plan 12 sit at the root, folder 2 and plan 10 sit in folder 1, and plan 11
        // sits in folder 2. Plan 10 has steps for Length (step 2), Diameter (step 1) and a
        // CharType "A" step on Diameter.
        Seed(new CollectionPlanFolder { Id = 1, Name = "Line 1", ParentId = 0 },
             new CollectionPlanFolder { Id = 2, Name = "Cell A", ParentId = 1 },
             new CollectionPlan { Id = 10, Name = "Plan A", ParentId = 1 },
             new CollectionPlan { Id = 11, Name = "Plan B", ParentId = 2 },
             new CollectionPlan { Id = 12, Name = "Plan C", ParentId = 0 },
             new Variable { Id = 100, Name = "Diameter" },
             new Variable { Id = 101, Name = "Length" },
             new Tag { Id = 200, Name = "Batch" },
             new CollectionPlanStep { Id = 1, CollectionPlanId = 10, StepNumber = 2, CharType = "V", CharId = 101 },
             new CollectionPlanStep { Id = 2, CollectionPlanId = 10, StepNumber = 1, CharType = "V", CharId = 100 },
             new CollectionPlanStep { Id = 3, CollectionPlanId = 10, StepNumber = 3, CharType = "A", CharId = 100 },
             new CollectionPlanTag { Id = 1, CollectionPlanId = 10, TagId = 200, TagIndex = 1 },
             new NodeOpc { NodeId = "ns=2;s=Line1.Temperature", Name = "Temperature", ParentId = "ns=2;s=Line1" });
    }

    [Fact]
    public async Task TreeHoldsFoldersAndPlansWithIsDone()
    {
        Seed(new CollectionPlanStatus { CollectionPlanId = 10, Done = true },
             new CollectionPlanStatus { CollectionPlanId = 11, Done = false });

        // The argument becomes the name of the root node that holds the whole tree.
        var root = await _service.GetTree("Plans");

        Assert.Equal("Plans", root.Name);
        Assert.Equal(["Line 1", "Plan C"], root.Childrens.Select(x => x.Name));
        var line = root.Childrens[0];
        Assert.Equal(["Cell A", "Plan A"], line.Childrens.Select(x => x.Name));
        Assert.True(((CollectionPlan)line.Childrens[1]).IsDone);
        Assert.False(((CollectionPlan)line.Childrens[0].Childrens.Single()).IsDone);
        // IsDone comes from CollectionPlanStatus: plan 10 is done, plan 11 is not, and plan 12 has
        // no status row, so it stays null.
        Assert.Null(((CollectionPlan)root.Childrens[1]).IsDone);
    }

    [Fact]
    public async Task ElementConfigurationsListVariablesThreeTimesAndTagsOnceWithSavedNodes()
    {
        Seed(new ElementNode { CollectionPlanId = 10, ElementId = 100, ElementType = ElementTypeEnum.V, ValueType = ValueTypeEnum.Value,
                               NodeOpcId = "ns=2;s=Line1.Temperature", TypeGetData = TypeGetDataEnum.Refresh, TimeRefresh = 5 });

        var list = await _service.GetElementsConfigurations(10);

        // Each variable gives three entries (LSL, Value, USL) and the tag gives one, seven in all.
        // Diameter comes first although its step row was inserted second, and the "A" step adds no
        // entries.
        Assert.Equal([("Diameter", ValueTypeEnum.LSL), ("Diameter", ValueTypeEnum.Value), ("Diameter", ValueTypeEnum.USL),
                      ("Length", ValueTypeEnum.LSL), ("Length", ValueTypeEnum.Value), ("Length", ValueTypeEnum.USL),
                      ("Batch", ValueTypeEnum.Value)],
                     list.Select(x => (x.Element.Name, x.ValueType)));
        // The entries of one variable share one Element instance.
        Assert.Same(list[0].Element, list[2].Element);
        Assert.Equal(ElementTypeEnum.T, list[6].Element.ElementType);
        Assert.Equal(("ns=2;s=Line1.Temperature", "Temperature"), (list[1].NodeOpc.NodeId, list[1].NodeOpc.Name));
        Assert.Equal((TypeGetDataEnum.Refresh, 5), (list[1].TypeGetData, list[1].TimeRefresh));
        // Only (100, V, Value) has a saved ElementNode, so the LSL entry has no node, while the
        // Value entry gets the node's name and its refresh settings.
        Assert.Null(list[0].NodeOpc);
        // Plan 11 has no steps or tags, so its list is empty.
        Assert.Empty(await _service.GetElementsConfigurations(11));
    }

    [Fact]
    public async Task SavingConfigurationStoresStatusNodesAndAuditsOnlyChanges()
    {
        // Elements are given only by id and type, which is enough for SaveConfiguration to build
        // the ElementNode keys.
        var diameter = new Variable { Id = 100, Name = "Diameter" };
        var config = new ConfigurationCollectionPlan
        {
            CollectionPlanId = 10,
            CollectionPlanDone = true,
            Configurations =
            [
                new() { Element = diameter, ValueType = ValueTypeEnum.Value, NodeOpc = new TagOpc { NodeId = "ns=2;s=Line1.Temperature" }, TypeGetData = TypeGetDataEnum.Suscribe },
                new() { Element = new Tag { Id = 200 }, ValueType = ValueTypeEnum.Value }
            ]
        };

        await _service.SaveConfiguration(config, "admin");
        config.Configurations[1].NodeOpc = new TagOpc { NodeId = "ns=2;s=Line1.Batch" };
        // The second save changes only the tag's node, and Done is still true, so it adds a single
        // update and no second status row.
        await _service.SaveConfiguration(config, "admin");

        using var context = new DataContext();
        Assert.True(context.CollectionPlansStatus.Single().Done);
        Assert.Equal(["ns=2;s=Line1.Temperature", "ns=2;s=Line1.Batch"], context.ElementsNode.OrderBy(x => x.ElementId).Select(x => x.NodeOpcId));
        var rows = AuditRows();
        // The first save writes both ElementNode rows before the status row.
        Assert.Equal([(ActionEnum.Create, "ElementNode"), (ActionEnum.Create, "ElementNode"), (ActionEnum.Create, "CollectionPlanStatus"), (ActionEnum.Update, "ElementNode")],
                     rows.Select(x => (x.Action, x.TableName)));
        // The key joins four fields, and ElementType is T because the element is a Tag.
        Assert.Equal("ElementId: 200 - ElementType: T - ValueType: Value - CollectionPlanId: 10", rows[3].PrimaryKey);
        var detail = Assert.Single(AuditDetails(rows[3]));
        // On the first save the tag had no node, so NodeOpcId goes from null to the new id.
        Assert.Equal(("NodeOpcId", null, "ns=2;s=Line1.Batch"), (detail.PropertyName, detail.OldValue, detail.NewValue));
    }

    [Fact]
    public async Task VariableConditionsAreReplacedAndReadWithNodeNames()
    {
        var diameter = new Variable { Id = 100 };
        var temperature = new TagOpc { NodeId = "ns=2;s=Line1.Temperature" };
        await _service.SaveVariableConditions(diameter, [new() { TagChannel = temperature, ChannelValue = "80", ConditionType = ConditionTypeEnum.GreaterThan }]);
        // The second call replaces the conditions of the first call, so the GreaterThan 80
        // condition is gone.
        await _service.SaveVariableConditions(diameter,
        [
            new() { TagChannel = temperature, ChannelValue = "20", ConditionType = ConditionTypeEnum.LessThan },
            new() { TagChannel = new TagOpc { NodeId = "ns=2;s=Unknown" }, ChannelValue = "A", ConditionType = ConditionTypeEnum.Equal }
        ]);

        var conditions = await _service.GetConditionsByVariable(100);

        // A condition on an unknown node is still returned, but its TagChannel has no name because
        // no NodeOpc row matches it.
        Assert.Equal([("Temperature", "20", ConditionTypeEnum.LessThan), (null, "A", ConditionTypeEnum.Equal)],
                     conditions.Select(x => (x.TagChannel.Name, x.ChannelValue, x.ConditionType)));
        Assert.Empty(await _service.GetConditionsByVariable(101));
    }

    [Fact]
    public async Task PlansReadyAreDoneWithNoWorkOrWithWorkResetFalse()
    {
        // Plan 10 is done with no work, plan 11 is done with Reset false, plan 12 is done with
        // Reset true, plan 13 is not done, and status 99 has no plan row.
        Seed(new Agent { Id = 1, Name = "Agent 1" },
             new CollectionPlan { Id = 13, Name = "Plan D", ParentId = 0 },
             new CollectionPlanStatus { CollectionPlanId = 10, Done = true },
             new CollectionPlanStatus { CollectionPlanId = 11, Done = true },
             new CollectionPlanStatus { CollectionPlanId = 12, Done = true },
             new CollectionPlanStatus { CollectionPlanId = 13, Done = false },
             new CollectionPlanStatus { CollectionPlanId = 99, Done = true },
             new CollectionPlanWork { CollectionPlanId = 11, AgentId = 1, Reset = false },
             new CollectionPlanWork { CollectionPlanId = 12, AgentId = 1, Reset = true });

        var ready = await _service.GetCollectionPlansReady();

        // Plans 12, 13 and 99 are left out, and the list is sorted by id because only its contents
        // are checked.
        Assert.Equal([(10, "Plan A"), (11, "Plan B")], ready.OrderBy(x => x.CollectionPlanId).Select(x => (x.CollectionPlanId, x.CollectionPlanName)));
    }

    [Fact]
    public async Task StatusesOfPlansDeletedInWinJALRATOAreRemoved()
    {
        Seed(new CollectionPlanStatus { CollectionPlanId = 10, Done = true },
             new CollectionPlanStatus { CollectionPlanId = 99, Done = true });

        await new FindAndRemoveDeletedCollectionPlans().Execute();

        using var context = new DataContext();
        // Status 10 matches a seeded plan and status 99 matches none, and only status 10 survives.
        Assert.Equal([10], context.CollectionPlansStatus.Select(x => x.CollectionPlanId));
    }
}
