using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void J1_RegisterReachesMainMenuWithTheNewOwner()
	{
		Assert.Contains("versionLabel \"v1.0.0\"", Screen);
		var acc = Register();
		string screen = Screen;
		Assert.Contains("MainMenu_UserInfo_View", screen);
		Assert.Contains(acc.owner, screen);
		AssertNoErrors();
	}
}
