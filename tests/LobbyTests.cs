/*
 * Checks the lobby that sits between the main menu and a match. It covers creating a game, which
 * registers it with the master server, and other windows finding and joining it. It also covers
 * full games refusing joins, quitting removing a player, and Start Game loading the map
 * everywhere. Tests build their windows with Lobby or Open and read each window's show text. Some
 * also query the Unity master server or a window's object list directly.
 */
using System.Linq;
using Xunit;

public class LobbyTests : Play
{
	[Fact]
	public void CreatingTheGameListsItOnTheMasterServer()
	{
		Lobby(1);
		string lobby = Show();
		Assert.Contains("Box: Ann (yellow)", lobby);
		Assert.Contains("Box: Desert", lobby);
		Assert.Contains("Button: Start Game (yellow)", lobby);
		UnityEngine.HostData game = null;
		Host.Windows[0].Run(() =>
		{
			UnityEngine.MasterServer.RequestHostList("Survival_WarV_1.2");
			// Element 0 of the polled list must be the game just created in window 1.
			game = UnityEngine.MasterServer.PollHostList()[0];
		});
		// Tuple equality checks port, connected players and player limit in one assertion.
		Assert.Equal((1383, 0, 7), (game.port, game.connectedPlayers, game.playerLimit));
		// The host's player object is named after the typed name Ann.
		Assert.True(Host.Windows[0].Objects.Exists(g => g.name == "Ann"));
	}

	[Fact]
	public void SearchListsHostedGamesAndRefreshAsksAgain()
	{
		Open(2);
		Assert.DoesNotContain("Button: Connect", Run("2: click Search For Game", "2: show"));
		Run("1: click Create Game", "1: type Desert Fight", "1: click Create The Game");
		// The list in window 2 does not update on its own; only the Refresh below asks again and
		// shows the game.
		Assert.DoesNotContain("Desert Fight", Show(2));
		string found = Run("2: click Refresh", "2: show");
		Assert.Contains("Label: Desert Fight", found);
		Assert.Contains("Button: Connect", found);
		// The Save button marks the main menu, so Back To MainMenu left the search screen.
		Assert.Contains("Button: Save", Run("2: click Back To MainMenu", "2: show"));
	}

	[Fact]
	public void JoiningListsEveryPlayerInEveryLobbyWithTheHostsMap()
	{
		Open(2);
		// Harbour is picked so the joiner must show the host's map rather than the default Desert.
		Run("1: type Ann", "1: click Create Game", "1: click Choose Map", "1: click Harbour", "1: click Apply", "1: click Create The Game");
		Run("2: type Ann", "2: click Search For Game");
		Assert.Contains("text StatusText: Trying to connect to server", Run("2: click Connect", "2: show"));
		string joiner = Run("wait 0.1", "2: show");
		// Both windows typed Ann. The host's box is plain Ann, while the joiner's own box gets
		// digits appended and is shown in yellow.
		Assert.Matches(@"Box: Ann\n", joiner);
		Assert.Matches(@"Box: Ann\d+ \(yellow\)", joiner);
		Assert.Contains("Box: Harbour", joiner);
		Assert.DoesNotContain("Start Game", joiner);
		// The host lists the joiner under the same numbered name.
		Assert.Matches(@"Box: Ann\d+\n", Show(1));
		// Two seconds later the connection status text has gone from window 2.
		Assert.DoesNotContain("StatusText", Run("wait 2", "2: show"));
		NoErrors();
	}

	[Fact]
	public void AFullGameAnswersServerIsFull()
	{
		Open(4);
		// Each minus steps max players down by 2 (see the host settings test), so three clicks
		// take 8 to 6, 4 and 2. Window 2 joining then fills the game.
		Run("1: click Create Game", "1: click -", "1: click -", "1: click -", "1: click Create The Game");
		Run("2: click Search For Game", "2: click Connect", "wait 0.1");
		string third = Run("3: click Search For Game", "3: click Connect", "3: show");
		Assert.Contains("text StatusText: Server is full", third);
		// No Box lines appear, so window 3 never entered the lobby.
		Assert.DoesNotContain("Box:", Run("wait 0.1", "3: show"));
		// Another game with room is listed after it: Connect on the full one still only answers that it is full.
		Run("4: click Create Game", "4: click Create The Game", "3: click Refresh", "2: click Quit", "wait 2");
		// The answer stays the same after window 4's game was listed by Refresh and window 2 quit.
		Assert.Contains("text StatusText: Server is full", Run("3: click Connect", "3: show"));
		Assert.DoesNotContain("Box:", Run("wait 0.1", "3: show"));
	}

	[Fact]
	public void QuitFromTheLobbyDropsThePlayerEverywhere()
	{
		Lobby(2);
		// The host holds a P2(Clone) object for the joined player before the quit.
		Assert.True(Host.Windows[0].Objects.Exists(g => g.name == "P2(Clone)"));
		string left = Run("2: click Quit", "wait 0.1", "2: show");
		Assert.Contains("Button: Save", left);
		Assert.DoesNotContain("Box: P2", Show(1));
		Assert.False(Host.Windows[0].Objects.Exists(g => g.name == "P2(Clone)"));
		// Window 2 also loses its own P2 object after quitting.
		Assert.False(Host.Windows[1].Objects.Exists(g => g.name == "P2"));
		NoErrors();
	}

	[Fact]
	public void APlayerWhoLeftIsNotMadeForThoseWhoJoinLater()
	{
		Open(3);
		Run("1: click Create Game", "1: click Create The Game", "2: click Search For Game", "2: click Connect", "wait 0.1");
		Run("2: click Quit", "wait 0.1", "3: click Search For Game", "3: click Connect", "wait 0.1");
		// The component test uses Unity's implicit bool on objects, counting those that have a
		// Soilder_1Manager. Two remain: the host's and window 3's, with none for the player who
		// quit.
		Assert.Equal(2, Host.Windows[2].Objects.Count(g => g.GetComponent<Soilder_1Manager>()));
	}

	[Fact]
	public void StartGameLoadsTheMapEverywhereWithTheSpawnMenu()
	{
		Lobby(2);
		Run("1: click Start Game", "wait 0.1");
		// Each window shows the map name, and the spawn button on the next line.
		Assert.Contains("window 1: Desert\nButton: StartGameButton", Show(1));
		Assert.Contains("window 2: Desert\nButton: StartGameButton", Show(2));
		NoErrors();
	}
}
