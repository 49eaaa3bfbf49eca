using System.IO;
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

		// The resource pack on the device cut short (shorter than its header says): it still loads.
		string pack = Path.Combine(data, "GameRes.msr");
		File.WriteAllBytes(pack, File.ReadAllBytes(pack).Take(100).ToArray());
		Play.Start(data: data);
		Assert.True(Play.Until("mBtn4", 40));
		Assert.True(MSR.bLoaded);

		// Started with no server, the title's connects fail (refused, no exception) and the game runs
		// on; once the server is back, the title logs in.
		Play.Server.Stop();
		Play.Start(data: data);
		Assert.True(Play.Until(() => Ctrl.theMainApp != null && Ctrl.theMainApp.net != null && !Ctrl.theMainApp.isWaitingData(), 20));
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Exception"));
		Assert.True(Play.Shown("img en/BG/2 "));
		Play.Server.Start();
		Assert.True(Play.Until("mBtn4", 40));

		// The resource pack's download cut off: the server error, and no pack kept; no pack loaded,
		// a picture asked of it is none.
		Play.Server.CutPack = true;
		try {
			string cut = Play.Start();
			Assert.True(Play.Until("txt \"Server error.\\nPlease try again later.\"", 20));
			Assert.False(File.Exists(Path.Combine(cut, "GameRes.msr")));
			Assert.Null(Ctrl.theMSR.LoadTexture2D(MSR.H, "frame1"));
		} finally {
			Play.Server.CutPack = false;
		}
	}
}
