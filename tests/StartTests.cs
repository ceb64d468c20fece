using Xunit;

public class StartTests : Play
{
	[Fact]
	public void StartShowsLocationAndMain()
	{
		string shown = Run("wait 1", "show");
		Assert.Contains("[Location]", shown);
		Assert.Contains("[Main]", shown);
	}
}
