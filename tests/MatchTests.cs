/*
 * Checks play in a started match. It covers spawning, walking, jumping and crouching, weapon
 * switching, firing and reloading, the scope, the Tab scoreboard and the timed removal of effects.
 * Most tests start from Match, steer window 1 with key, mouse and wait commands, and read
 * positions, HUD text and sounds from show output. Live reads a Unity object straight from a
 * window's object list when a camera or rotation value is needed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : Play
{
	/// <summary>
	/// Returns the first active object with that name in the given 1-based window. First throws
	/// when there is none.
	/// </summary>
	GameObject Live(string name, int window = 1) => Host.Windows[window - 1].Objects.First(g => g.name == name && g.activeInHierarchy);

	[Fact]
	public void SpawnPutsYouAtASpawnpointWithTheKnifeSeenByTheOthers()
	{
		Lobby(2);
		Run("1: click Start Game", "wait 0.1", "1: click StartGameButton", "wait 0.5");
		string screen = Show(1);
		Assert.Contains("text Player_Health: 100", screen);
		Assert.Contains("texture GUI_Weapon: GUI_Weapon_1", screen);
		Assert.DoesNotContain("StartGameButton", screen);
		float[] at = Position(1, "Ann/Controller");
		// The soldier must be within 2 units on x and z of one of four points, each 6 units from
		// the origin on one axis.
		Assert.Contains(new[] { (-6, 0), (6, 0), (0, -6), (0, 6) }, s => Math.Abs(at[0] - s.Item1) <= 2 && Math.Abs(at[2] - s.Item2) <= 2);
		// The precision of 2 compares the height to two decimal places.
		Assert.Equal(1, at[1], 2);
		Assert.Contains("Button: StartGameButton", Show(2));
		// Window 2 shows window 1's soldier from outside, at the same position as Ann's
		// Controller.
		Assert.EndsWith("active", Show(2, "Player(Clone)/OutsideView"));
		Assert.Equal(at, Position(2, "Player(Clone)/OutsideView"));
		// Window 2 has not pressed its spawn button, so its outside view stays inactive in window
		// 1.
		Assert.EndsWith("inactive", Show(1, "P2(Clone)/OutsideView"));
		NoErrors();
	}

	[Fact]
	public void MovingWalksTurnsJumpsCrouchesAndFallingKills()
	{
		Match(1);
		Run("press 2", "wait 1", "press Mouse0", "wait 0.4");
		float[] start = Position(1, "Controller");
		Run("hold W", "wait 1", "release W");
		// One second of W moves about 6 units along z.
		Assert.InRange(Position(1, "Controller")[2] - start[2], 5.5f, 6.5f);
		Run("mouse 9 0", "hold W", "wait 0.5", "release W");
		// After mouse 9 0, half a second of W moves about 3 units along x, so the soldier now
		// faces x.
		Assert.InRange(Position(1, "Controller")[0] - start[0], 2.5f, 3.5f);
		Run("press Space", "wait 0.1");
		Assert.True(Position(1, "Controller")[1] > 1.5f);
		Run("wait 2", "hold LeftControl", "wait 0.3");
		float[] crouched = Position(1, "Controller");
		// Crouching lowers the controller from 1 to 0.5.
		Assert.Equal(0.5f, crouched[1], 2);
		Run("hold W", "wait 1", "release W");
		// A crouched second of walking covers about 3 units, half the standing distance.
		Assert.InRange(Position(1, "Controller")[0] - crouched[0], 2.5f, 3.5f);
		Run("release LeftControl", "wait 1");
		Assert.Equal(1, Position(1, "Controller")[1], 2);
		Run("hold W", "wait 6");
		// Six seconds of walking ends with the Controller inactive and the spawn button shown
		// again.
		Assert.EndsWith("inactive", Show(1, "Controller"));
		Assert.Contains("Button: StartGameButton", Show());
		Assert.Contains("GUI_Weapon_1", Run("release W", "click StartGameButton", "wait 0.5", "show"));
		// After respawning, the P22 shows a full 10/12 again.
		Assert.Contains("text Bullets: 10/12", Run("press 2", "wait 1", "show"));
		NoErrors();
	}

	[Fact]
	public void SwitchingWeaponsPlaysDownAndUpAndShowsTheHud()
	{
		Match(1);
		// The knife's down sound plays on the key press, and the P22's up sound half a second
		// later.
		Assert.Contains("sound Knife: Knife_down", Run("press 2", "show"));
		string p22 = Run("wait 0.5", "show");
		Run("wait 0.5");
		Assert.Contains("sound P22: P22_up", p22);
		Assert.Contains("texture GUI_Item2: GUI_Item2_Down", p22);
		Assert.Contains("texture GUI_Weapon: GUI_Weapon_2", p22);
		// The P22 starts at 10/12.
		Assert.Contains("text Bullets: 10/12", p22);
		Assert.Contains("GUI_Weapon_1", Run("press Q", "wait 1", "show"));
		Assert.Contains("text GrenadeNum: 3", Run("press Q", "wait 1", "show"));
		Assert.Contains("GUI_Weapon_1", Run("press E", "wait 1", "show"));
		Assert.Contains("GUI_Weapon_3", Run("press 3", "wait 1", "show"));
	}

	[Fact]
	public void FiringMarksTheWallReloadsAnEmptyMagazineAndDryFiresWhenOut()
	{
		Match(1);
		Run("press 2", "wait 1", "press Mouse0", "wait 0.4");
		Assert.Contains("text Bullets: 10/11", Show());
		// The smoke and the bullet mark both appear at z 14.5, where the shot hit.
		Assert.Equal(14.5f, Position(1, "Smoke(Clone)")[2], 2);
		Assert.Equal(14.5f, Position(1, "BulletMark(Clone)")[2], 2);
		for (int i = 0; i < 11; i++) Run("press Mouse0", "wait 0.4");
		// Twelve shots in all take the second number from 12 to 0, one per shot.
		Assert.Contains("text Bullets: 10/0", Show());
		// The next press reloads, so the second number refills to 12 and the first drops from 10
		// to 9.
		Assert.Contains("text Bullets: 9/12", Run("press Mouse0", "wait 0.1", "show"));
		// Holding fire on the L85A1 for 90 seconds uses up every round, after which it dry-fires.
		string empty = Run("press 3", "wait 1", "hold Mouse0", "wait 90", "show");
		Assert.Contains("text Bullets: 0/0", empty);
		Assert.Contains("sound L85A1: L85A1_dryfire", empty);
		NoErrors();
	}

	[Fact]
	public void ReloadRefillsTheMagazineAndClosesTheScope()
	{
		Match(1);
		Run("press 3", "wait 1", "hold Mouse0", "wait 0.5", "release Mouse0", "wait 0.3", "press Mouse1", "wait 0.1");
		string reloaded = Run("press R", "wait 0.1", "show");
		// Reloading gives a full 30 in the magazine and one fewer in the first number.
		Assert.Contains("text Bullets: 9/30", reloaded);
		Assert.Contains("sound L85A1: L85A1_reload", reloaded);
		Assert.DoesNotContain("SniperScope", reloaded);
		// Reloading with the scope open closes it, and the field of view returns to 60.
		Assert.Equal(60, Live("MainCamera").camera.fieldOfView);
	}

	[Fact]
	public void TheScopeZoomsAndSlowsTheTurnThenCloses()
	{
		Match(1);
		Run("press 3", "wait 1", "press Mouse1", "wait 0.1");
		Assert.Contains("texture SniperScope", Show());
		// The scope halves the field of view from 60 to 30.
		Assert.Equal(30, Live("MainCamera").camera.fieldOfView);
		Run("mouse 45 0");
		// Mouse 45 0 with the scope open gives a yaw of 90 degrees, checked to one decimal place.
		Assert.Equal(90, Live("Controller").transform.rotation.eulerAngles.y, 1);
		Run("press Mouse1", "wait 0.1");
		Assert.DoesNotContain("SniperScope", Show());
		Assert.Equal(60, Live("MainCamera").camera.fieldOfView);
	}

	[Fact]
	public void HoldingTabShowsEveryPlayersScoreWithYouInYellow()
	{
		Match(2);
		string board = Run("2: hold Tab", "2: show");
		Assert.Contains("Label: Players Names", board);
		Assert.Contains("Label: P2 (yellow)", board);
		// Ann's row reads her name and two zeros, while window 2's own name is shown in yellow.
		Assert.Contains("Label: Ann\nLabel: 0\nLabel: 0", board);
		Assert.DoesNotContain("Players Names", Run("2: release Tab", "2: show"));
	}

	[Fact]
	public void EffectsGoAfterTenSeconds()
	{
		Match(1);
		Run("press 2", "wait 1", "press Mouse0", "wait 9.5");
		// At 9.5 seconds the smoke is still active.
		Assert.EndsWith("active", Show(1, "Smoke(Clone)"));
		Run("wait 0.5");
		// By 10 seconds both the smoke and the bullet mark have been removed.
		Assert.StartsWith("no object", Show(1, "Smoke(Clone)"));
		Assert.StartsWith("no object", Show(1, "BulletMark(Clone)"));
	}
}
