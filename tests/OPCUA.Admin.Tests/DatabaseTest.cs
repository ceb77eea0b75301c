/*
 * Base for the tests that use the database: they share one database file, so they run one at a
 * time, and each helper opens its own short-lived DataContext.
 */
using OPCUA.Admin.Repository;
using OPCUA.Admin.Service;
using DORRAZO.Audit;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Tests;

/// <summary>
/// Without this, test classes run in parallel and would delete each other's database.
/// </summary>
[CollectionDefinition("Database", DisableParallelization = true)]
public class DatabaseCollection
{
}

// Each test starts on a fresh SQLite file (appsettings.json of the output folder) with the schema of DataContext.
[Collection("Database")]
public abstract class DatabaseTest
{
    protected readonly AuditService AuditService = new(new JalratoAuditService());

    protected DatabaseTest()
    {
        using var context = new DataContext();
        // The file is deleted before it is created, so no rows from an earlier test remain.
        context.Database.EnsureDeleted();
        context.Database.EnsureCreated();
    }

    protected static void Seed(params object[] entities)
    {
        using var context = new DataContext();
        // AddRange takes entities of mixed types, so one call can seed related tables together.
        context.AddRange(entities);
        context.SaveChanges();
    }

    protected static List<AuditRow> AuditRows()
    {
        using var context = new DataContext();
        // Sorting by Id gives the rows in the order they were saved.
        return context.AuditRows.OrderBy(x => x.Id).ToList();
    }

    protected static List<AuditDetail> AuditDetails(AuditRow row)
    {
        using var context = new DataContext();
        return context.AuditDetails.Where(x => x.AuditRowId == row.Id).OrderBy(x => x.Id).ToList();
    }
}
