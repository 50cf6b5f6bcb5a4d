using Xunit;

public class TitleTests
{
	[Fact]
	public void TheLogoAnimatesThenATapAsksForTheMenu()
	{
		string output = PlayerRun.Play("wait 6\ntap 568 320\nwait 3\nquit\n", "TitleScene");
		Assert.Contains("scene: TitleScene", output);
		Assert.Contains("error: scene 'MenuScene' is not in the build", output);
	}
}
