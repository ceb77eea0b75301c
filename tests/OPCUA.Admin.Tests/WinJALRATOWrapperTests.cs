/*
 * Tests the WinJALRATO wrapper objects directly: a name and password log in and set UserID,
 * creating records needs a login, and after Logout IsLoggedIn is false and a later Login succeeds
 * again.
 */
using DorraZo.WinJALRATOWrapper;

namespace OPCUA.Admin.Tests;

public class WinJALRATOWrapperTests
{
    [Fact]
    public void PartCreatesPartsAndVariablesForALoggedInUser()
    {
        var part = new WinJALRATOPart();

        Assert.True(part.Login("admin", "secret"));
        Assert.Equal(7, part.UserID);
        var partId = part.Create("Shaft", 1);
        var otherId = part.Create("Gear", 1);
        var variableId = part.CreateVariable("Diameter", partId);

        // Ids are positive, and each created part gets its own id.
        Assert.True(partId > 0 && otherId > 0 && variableId > 0);
        Assert.NotEqual(partId, otherId);
        // Update returns the id of the record it changed.
        Assert.Equal(partId, part.Update(partId, "Shaft 2"));
        part.Logout();
        Assert.False(part.IsLoggedIn);
        Assert.True(part.Login("admin", "secret"));
    }

    [Fact]
    public void CollectionPlanIsCreatedOnlyAfterLoginAndLogsInAgainAfterLogout()
    {
        var plan = new WinJALRATOCollectionPlan();

        // Create returns -1 while no user is logged in.
        Assert.Equal(-1, plan.Create("Plan A", 1));
        Assert.True(plan.Login("operator", "op", false));
        var planId = plan.Create("Plan A", 1);

        Assert.True(planId > 0);
        Assert.Equal(planId, plan.Update(planId, "Plan A2"));
        plan.Logout();
        Assert.False(plan.IsLoggedIn);
        Assert.True(plan.Login("operator", "op", false));
    }

    [Fact]
    public void DataCollectionLogsInAgainAfterLogout()
    {
        var collection = new WinJALRATODataCollection();

        // A wrong password fails, and the correct one then logs in on the same object.
        Assert.False(collection.Login("admin", "wrong", false));
        Assert.True(collection.Login("admin", "secret", false));
        collection.Logout();
        Assert.False(collection.IsLoggedIn);

        // Logging in again with the last argument set to true also succeeds and sets the same
        // UserID as before.
        Assert.True(collection.Login("admin", "secret", true));
        Assert.Equal(7, collection.UserID);
    }
}
