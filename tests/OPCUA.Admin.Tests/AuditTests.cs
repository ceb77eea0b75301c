/*
 * Tests JalratoAuditService.GetChanges on its own, without a database, and then AuditService
 * saving and querying rows in a fresh database. GetChanges compares an old and a new version of
 * one entity: a null old value means a create, a null new value means a delete, otherwise it is an
 * update holding only the audited properties that changed. If nothing audited changed, the result
 * is null. Null on both sides, or entities of different types, throw.
 */
using DORRAZO.Audit;
using DORRAZO.Audit.Entity;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.Tests;

public class JalratoAuditServiceTests
{
    private readonly JalratoAuditService _audit = new();

    /// <summary>
    /// Returns the same values on every call, so tests can clone it and change a single field.
    /// </summary>
    private static CollectionPlanWork Work() => new()
    {
        CollectionPlanId = 10,
        AgentId = 2,
        FullPath = "Line 1/Plan A",
        Error = "none",
        Status = CollectionPlanStatusEnum.Running
    };

    [Fact]
    public void CreatedRowJoinsKeysAndSkipsIgnoredProperties()
    {
        var row = _audit.GetChanges(null, Work(), "admin");

        Assert.Equal(ActionEnum.Create, row.Action);
        Assert.Equal(nameof(CollectionPlanWork), row.TableName);
        Assert.Equal("CollectionPlanId: 10 - AgentId: 2", row.PrimaryKey);
        Assert.Equal("admin", row.UserName);
        // The details list only audited properties in this order: FullPath and Error are left out
        // although they are set, and the two key fields appear only in PrimaryKey.
        Assert.Equal(["Reset", "FormattedLastSample", "Status"], row.Details.Select(x => x.PropertyName));
        Assert.All(row.Details, x => Assert.Null(x.OldValue));
        Assert.Equal("Running", row.Details.Single(x => x.PropertyName == "Status").NewValue);
    }

    [Fact]
    public void UpdatedRowHoldsOnlyChangedProperties()
    {
        var old = Work();
        var changed = (CollectionPlanWork)old.Clone();
        changed.Status = CollectionPlanStatusEnum.StopRequested;
        // Error also changes, but it is not audited, so a single detail remains.
        changed.Error = "ignored";

        var row = _audit.GetChanges(old, changed, "admin");

        Assert.Equal(ActionEnum.Update, row.Action);
        var detail = Assert.Single(row.Details);
        Assert.Equal(("Status", "Running", "StopRequested"), (detail.PropertyName, detail.OldValue, detail.NewValue));
    }

    [Fact]
    public void DeletedRowHoldsOldValues()
    {
        var row = _audit.GetChanges(new Agent { Id = 3, Name = "Agent 3" }, null, "admin");

        Assert.Equal(ActionEnum.Delete, row.Action);
        Assert.Equal("Id: 3", row.PrimaryKey);
        Assert.Equal("Agent 3", row.Details.Single(x => x.PropertyName == "Name").OldValue);
        Assert.All(row.Details, x => Assert.Null(x.NewValue));
    }

    [Fact]
    public void NoChangeGivesNoRow()
    {
        var old = Work();
        var same = (CollectionPlanWork)old.Clone();
        // Changing only an unaudited property counts as no change at all.
        same.FullPath = "ignored property";

        Assert.Null(_audit.GetChanges(old, same, "admin"));
    }

    [Fact]
    public void BothNullOrDifferentTypesThrow()
    {
        // Assert.Throws matches the exact type, so both calls must throw the base Exception and
        // not a subclass of it.
        Assert.Throws<Exception>(() => _audit.GetChanges(null, null, "admin"));
        Assert.Throws<Exception>(() => _audit.GetChanges(Work(), new Agent(), "admin"));
    }
}

public class AuditServiceTests : DatabaseTest
{
    [Fact]
    public async Task LoginRowIsSavedAndFoundByActionAndDates()
    {
        await AuditService.SaveAuditLoggin("admin");
        await AuditService.SaveAudit(null, new Agent { Id = 1, Name = "Agent 1" }, "admin");
        // A window of one minute on either side of now brackets both rows just saved.
        var from = DateTime.Now.AddMinutes(-1);
        var to = DateTime.Now.AddMinutes(1);

        var logins = await AuditService.Get(ActionEnum.Loggin, from, to);
        var all = await AuditService.Get(null, from, to);
        var earlier = await AuditService.Get(null, from.AddDays(-1), from);

        var login = Assert.Single(logins);
        Assert.Equal("admin", login.UserName);
        Assert.Empty(login.Details);
        Assert.Equal(2, all.Count);
        // The Agent create lists Name and LastActivity but not Id, which forms the key instead.
        Assert.Equal(["Name", "LastActivity"], all.Single(x => x.Action == ActionEnum.Create).Details.Select(x => x.PropertyName));
        Assert.Empty(earlier);
    }
}
