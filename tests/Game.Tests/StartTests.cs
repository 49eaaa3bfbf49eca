using System.Linq;
using Xunit;

// The start as the player program does it, against the server stand-in.
public class StartTests
{
	[Fact]
	public void NewPlayerReachesHomeAndTheNextStartLogsStraightIn()
	{
		string data = Play.NewPlayer("Zed");
		Assert.True(Play.Shown("txt \"Zed\""));
		Assert.True(Play.Shown("txt \"10,000\""));
		Assert.True(Play.Sent("CreateRuler.asp?name=WmVk"));
		Assert.True(Play.Sent("DN_DicList_en.asp"));

		int creates = Play.Server.Received.Count(r => r.Contains("CreateRuler.asp"));
		Play.Start(data: data);
		Assert.True(Play.Until("mBtn4", 40));
		Assert.True(Play.Shown("txt \"Zed\""));
		Assert.Equal(creates, Play.Server.Received.Count(r => r.Contains("CreateRuler.asp")));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));

		// Started with no server, the title's connects fail (refused, no exception) and the game runs
		// on; once the server is back, the title logs in.
		Play.Server.Stop();
		Play.Start(data: data);
		Assert.True(Play.Until(() => Ctrl.theMainApp != null && Ctrl.theMainApp.net != null && !Ctrl.theMainApp.isWaitingData(), 20));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
		Assert.True(Play.Shown("img en/BG/2 "));
		Play.Server.Start();
		Assert.True(Play.Until("mBtn4", 40));
	}
}
