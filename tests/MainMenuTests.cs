/*
 * Checks the main menu and the Create Game settings. It covers the saved player name, the max
 * players limits, the map choice and the About screen. Two tests store a name in the PlayerPrefs
 * file and then build a new Host on that same path, so the new window starts from what was stored.
 */
using System.IO;
using Xunit;

public class MainMenuTests : Play
{
	[Fact]
	public void StartShowsTheMainMenuWithTheSavedNameAndANumber()
	{
		Open();
		File.WriteAllText(UnityEngine.PlayerPrefs.Path, "PlayerName=Zed\n");
		// The new Host replaces the one from Open and starts from the file holding the Zed line.
		Host = new Host(1, UnityEngine.PlayerPrefs.Path);
		string screen = Show();
		// The saved name is shown followed by a space and a number.
		Assert.Matches(@"TextField: Zed \d+\n", screen);
		Assert.Contains("Button: Create Game (yellow)", screen);
		Assert.Contains("Button: Search For Game (green)", screen);
		Assert.DoesNotContain("StatusWindow", screen);
		Assert.DoesNotContain("StatusText", screen);
		Assert.Contains("texture Background", screen);
		Assert.Contains("Background: position", Show(1, "Background"));
		UnityEngine.Rect inset = Host.Windows[0].Objects.Find(g => g.name == "Background").guiTexture.pixelInset;
		// The inset is minus half of 1024 by 768 in x and y, which centres the texture on its
		// position.
		Assert.Equal((-512f, -384f, 1024f, 768f), (inset.x, inset.y, inset.width, inset.height));
		// The default match name is Game followed by a number.
		Host.Windows[0].Run(() => Assert.Matches(@"^Game \d+$", UnityEngine.GameObject.Find("Main Camera").GetComponent<MenuManager>().MatchName));
		NoErrors();
	}

	[Fact]
	public void SavedNameIsReadByANewWindow()
	{
		Open();
		// Pressing Save plays the MenuButton sound on the Main Camera.
		Assert.Contains("sound Main Camera: MenuButton", Run("type Ann", "click Save", "show"));
		Host = new Host(1, UnityEngine.PlayerPrefs.Path);
		Assert.Matches(@"TextField: Ann \d+\n", Show());
	}

	[Fact]
	public void HostSettingsHoldMaxPlayersWithinTheMap()
	{
		Open();
		string screen = Run("click Create Game", "show");
		Assert.Contains("Label: Game's Name", screen);
		Assert.Contains("Label: 8", screen);
		Assert.Contains("Texture: DesertPicture", screen);
		Assert.Contains("Label: Desert", screen);
		// Two plus clicks leave 8 at 8, so 8 is Desert's maximum.
		Assert.Contains("Label: 8", Run("click +", "click +", "show"));
		Assert.Contains("Label: 6", Run("click -", "show"));
		// Three more minus clicks from 6 give 4, then 2, then 2 again, so 2 is the floor.
		Assert.Contains("Label: 2", Run("click -", "click -", "click -", "show"));
		Assert.Contains("Button: Create Game", Run("click Back To Main Menu", "show"));
	}

	[Fact]
	public void ChoosingAMapSetsItsPlayerCount()
	{
		Open();
		string maps = Run("click Create Game", "click Choose Map", "show");
		Assert.Contains("Button: Desert", maps);
		Assert.Contains("Button: Harbour", maps);
		string host = Run("click Harbour", "click Apply", "show");
		Assert.Contains("Label: Harbour", host);
		Assert.Contains("Texture: HarbourPicture", host);
		// Applying Harbour sets max players to 4.
		Assert.Contains("Label: 4", host);
	}

	[Fact]
	public void AboutShowsAndHides()
	{
		Open();
		Assert.Contains("texture About", Run("click About", "show"));
		string back = Run("click Back To MainMenu", "show");
		Assert.DoesNotContain("texture About", back);
		Assert.Contains("Button: Save", back);
	}
}
