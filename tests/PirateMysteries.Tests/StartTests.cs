using System.IO;
using Xunit;

namespace PirateMysteries.Tests
{
	public class StartTests
	{
		// Unregistered, the nag comes first with the minutes left; "Maybe later" leads through the loading
		// screen and the (empty) logo screen to the title, which welcomes the default player; both files are saved.
		[Fact]
		public void NagThenTitleWelcomesDefaultPlayer()
		{
			var lines = Game.Run("wait 1", "press ScreenNag ButtonMaybeLater", "wait 3");

			int nag = lines.IndexOf("level ScreenNag");
			// The nag comes after GameStart.
			Assert.True(nag > lines.IndexOf("level GameStart"));
			// A new config shows 59 minutes left.
			Assert.Contains("text LabelTimeLeft: 59", lines);
			Assert.Contains("text ButtonMaybeLater: Maybe later", lines);
			int logo = lines.IndexOf("level ScreenLogo");
			// The loading screen directly precedes the logo screen.
			Assert.True(logo > nag && lines[logo - 1] == "level ScreenLoad");
			int title = lines.IndexOf("level ScreenTitle");
			Assert.True(title > logo);
			Assert.Contains("text WelcomeMessage: Welcome, Player!", lines);
			Assert.Contains("panel PanelMain in", lines);
			Assert.True(File.Exists(Game.ConfigFolder + "config.dat"));
			Assert.True(File.Exists(Game.ConfigFolder + "player1.dat"));
		}
	}
}
