using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void GuestLoginReachesTheLobby()
    {
        GameHarness.Login();
        Assert.Equal(3, MainScreenManager.Instance.roomButtonsContainer.roomButtons.Count);
    }
}
