/*
 * Tests the LoginWinJALRATO use case over the WinJALRATO data-collection wrapper: a known name and
 * password give a user with its id and name, and a wrong password gives null.
 */
using DorraZo.WinJALRATOWrapper;
using OPCUA.Admin.Usecase;
using OPCUA.Admin.WinJALRATORepository;

namespace OPCUA.Admin.Tests;

public class LoginTests
{
    private static LoginWinJALRATO Login() => new(new LoginWinJALRATORepository(new WinJALRATODataCollection()));

    [Fact]
    public async Task ListedUserGetsUserWithItsId()
    {
        var user = await Login().Execute("operator", "op");

        Assert.Equal(8, user.Id);
        Assert.Equal("operator", user.Name);
    }

    [Fact]
    public async Task WrongPasswordGivesNoUser()
    {
        Assert.Null(await Login().Execute("admin", "wrong"));
    }
}
