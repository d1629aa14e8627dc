using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host's windows with typed commands, as a player does.
public abstract class Play
{
	protected Host Host;

	/// <summary>
	/// Each test gets its own temporary file as the host's prefs path.
	/// </summary>
	protected void Open(int windows = 1) => Host = new Host(windows, Path.GetTempFileName());

	/// <summary>
	/// Replies come back in command order, joined by newlines.
	/// </summary>
	protected string Run(params string[] commands) => string.Join("\n", commands.Select(c => Host.Command(c)));

	/// <summary>
	/// An empty name shows the whole window.
	/// </summary>
	protected string Show(int window = 1, string name = "") => Host.Command(window + ": show " + name);

	/// <summary>
	/// If there is no position in the reply, the groups are empty and float.Parse throws.
	/// </summary>
	protected float[] Position(int window, string name) =>
		Regex.Match(Show(window, name), @"position \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)").Groups.Values.Skip(1)
			.Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();

	// Window 1 (Ann) hosts a game that every other window (P2, P3 ...) finds and joins.
	protected void Lobby(int windows)
	{
		Open(windows);
		Run("1: type Ann", "1: click Create Game", "1: click Create The Game");
		// Each joiner waits 0.1 s so that it is in the lobby before the next one connects.
		for (int i = 2; i <= windows; i++)
			Run(i + ": type P" + i, i + ": click Search For Game", i + ": click Connect", "wait 0.1");
	}

	// The match started and every window's soldier spawned, holding the knife.
	protected void Match(int windows)
	{
		Lobby(windows);
		Run("1: click Start Game", "wait 0.1");
		for (int i = 1; i <= windows; i++) Run(i + ": click StartGameButton", "wait 0.1");
		Run("wait 0.5");
	}

	protected void NoErrors() => Assert.All(Host.Windows, w => Assert.Empty(w.Errors));
}
