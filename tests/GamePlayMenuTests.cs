/*
 * Checks the pause menu inside a running match. Each test starts a match through the Play helpers,
 * opens the menu with Escape and presses its buttons with typed commands. Results are read from
 * the text that show returns. NoGoesBack answers No to a confirmation first, so the Yes path that
 * follows runs from the menu it reopened.
 */
using Xunit;

public class GamePlayMenuTests : Play
{
	[Fact]
	public void EscapeOpensTheMenuAndStopsTheGameUntilResume()
	{
		Match(1);
		float[] start = Position(1, "Controller");
		// W is held for half a second while the menu is open, and the position check below shows
		// that this did not move the soldier.
		string menu = Run("press Escape", "wait 0.3", "hold W", "wait 0.5", "release W", "show");
		Assert.Contains("texture ResumeGame: Resume (", menu);
		Assert.Contains("texture GoToMainMenu: GoToMainMenu (", menu);
		Assert.Contains("texture ExitGame: Exit (", menu);
		// Assert.Equal compares the float arrays element by element, so a change in any one
		// coordinate fails the test.
		Assert.Equal(start, Position(1, "Controller"));
		string resumed = Run("click ResumeGame", "wait 0.3", "show");
		Assert.DoesNotContain("texture ResumeGame", resumed);
		Assert.True(Host.Windows[0].LockCursor);
		Run("hold W", "wait 0.5");
		// The same W input that did nothing under the menu now moves the soldier, so resuming
		// restarted the game.
		Assert.NotEqual(start, Position(1, "Controller"));
	}

	// In window 1: opens the menu, asks for a confirmation with the button and answers No: the menu is back.
	void NoGoesBack(string button, string confirm, string no)
	{
		Run("1: press Escape", "wait 0.3");
		// Click and show run in one Run, so the returned text holds both outputs joined by a
		// newline, and the confirmation texture must be in it.
		Assert.Contains("texture " + confirm, Run("1: click " + button, "1: show"));
		string back = Run("1: click " + no, "wait 0.3", "1: show");
		// This checks the bare name, so no trace of the confirmation may remain once No is
		// pressed.
		Assert.DoesNotContain(confirm, back);
		Assert.Contains("texture ResumeGame", back);
	}

	[Fact]
	public void MainMenuConfirmedLeavesTheMatchEverywhere()
	{
		Match(2);
		NoGoesBack("GoToMainMenu", "GUI_ConfirmMainMenu", "ConfirmMainMenu_No");
		Run("1: click GoToMainMenu", "1: click ConfirmMainMenu_Yes", "wait 0.1");
		Assert.Contains("window 1: MainMenu", Show(1));
		// Window 2 no longer has the Player(Clone) object, so leaving in window 1 removed that
		// window's soldier on the other side too.
		Assert.StartsWith("no object", Show(2, "Player(Clone)"));
		Host.Windows[0].Run(() => Assert.False(UnityEngine.Network.isServer));
		// Searching from window 1 lists no Connect button, so the game it hosted is no longer
		// listed.
		Assert.DoesNotContain("Button: Connect", Run("1: click Search For Game", "1: show"));
		NoErrors();
	}

	[Fact]
	public void ExitConfirmedClosesTheWindow()
	{
		Match(1);
		NoGoesBack("ExitGame", "GUI_ConfirmExit", "ConfirmExit_No");
		Assert.EndsWith("window 1: closed", Run("click ExitGame", "click ConfirmExit_Yes", "show"));
	}

	[Fact]
	public void ButtonsAnswerTheMouseAsTheyAreSet()
	{
		Match(1);
		Run("press Escape", "wait 0.3");
		string over = Run("hover ResumeGame", "show");
		Assert.Contains("texture ResumeGame: ResumeOver (0.60, 0.60, 0.60)", over);
		Assert.Contains("sound ResumeGame: ButtonEnter", over);
		// Hovering changes the texture and plays a sound but does not give the button the scale
		// that a click sets below.
		Assert.DoesNotContain("scale (0.08, 0.05, 1.00)", Show(1, "ResumeGame"));
		string clicked = Run("click GoToMainMenu", "show");
		Assert.Contains("texture GoToMainMenu: GoToMainMenu (0.50, 0.50, 0.50)", clicked);
		Assert.Contains("sound GoToMainMenu: ButtonExit", clicked);
		Assert.Contains("position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (0.08, 0.05, 1.00)", Show(1, "GoToMainMenu"));
	}
}
