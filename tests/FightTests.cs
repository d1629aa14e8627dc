/*
 * Plays whole matches through the host's text commands across two or three windows. Helpers from
 * Play open windows, run command lines and read positions and screens. Each test then compares
 * health, the scoreboard, GUI text, sounds and transforms as the windows see them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FightTests : Play
{
	// Turns a window's soldier, from its spawn heading, to face the other soldier.
	void Aim(int window, string self, string target)
	{
		float[] from = Position(window, self), to = Position(window, target);
		// Gives the heading clockwise from +z, in degrees, and each mouse x unit turns 10°. A
		// target straight along +x gives 90°, sent as "mouse 9 0", which the last test checks as a
		// 90° turn.
		double yaw = Math.Atan2(to[0] - from[0], to[2] - from[2]) * 180 / Math.PI;
		Run(string.Format(CultureInfo.InvariantCulture, "{0}: mouse {1} 0", window, yaw / 10));
	}

	[Fact]
	public void ShotsHurtUntilDeathAndScoreTheKillEverywhere()
	{
		Match(2);
		float[] before = Position(2, "P2/Controller");
		Aim(1, "Ann/Controller", "P2(Clone)/OutsideView");
		// One shot takes P2 from 100 to 85 and shows the blood screen. The blood screen is gone
		// 0.3 s later.
		string hit = Run("1: press 3", "wait 1", "1: press Mouse0", "wait 0.06", "2: show");
		Assert.Contains("text Player_Health: 85", hit);
		Assert.Contains("texture Blood_Screen", hit);
		Assert.NotEqual(before, Position(2, "P2/Controller"));
		Assert.DoesNotContain("Blood_Screen", Run("wait 0.3", "2: show"));
		Run("1: hold Mouse0", "wait 1.4", "1: release Mouse0");
		string dead = Show(2);
		Assert.Contains("text Player_Health: 0", dead);
		Assert.Contains("Button: StartGameButton", dead);
		Assert.Contains("text DiedBy: Ann ---> P2", dead);
		Assert.Contains("text DiedBy: Ann ---> P2", Show(1));
		Assert.EndsWith("inactive", Show(1, "P2(Clone)/OutsideView"));
		string board = Run("1: hold Tab", "1: show");
		// Scoreboard rows read name, kills, deaths. The viewer's own row is yellow, so Ann's row
		// shows 1 kill and P2's row shows 1 death.
		Assert.Contains("Label: Ann (yellow)\nLabel: 1 (yellow)\nLabel: 0 (yellow)", board);
		Assert.Contains("Label: P2\nLabel: 0\nLabel: 1", board);
		// The DiedBy line clears within three more seconds.
		Assert.DoesNotContain("Ann ---> P2", Run("wait 3", "2: show"));
		string again = Run("2: click StartGameButton", "wait 0.1", "2: hold Tab", "2: show");
		Assert.Contains("text Player_Health: 100", again);
		Assert.Contains("Label: P2 (yellow)\nLabel: 0 (yellow)\nLabel: 1 (yellow)", again);
		NoErrors();
	}

	double Apart(int window, string self, string target)
	{
		float[] a = Position(window, self), b = Position(window, target);
		return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[2] - b[2]) * (a[2] - b[2]));
	}

	[Fact]
	public void TheKnifeReachesThirtyCentimetres()
	{
		Match(2);
		Aim(1, "Ann/Controller", "P2(Clone)/OutsideView");
		Run("1: press Mouse0", "wait 0.5");
		Assert.Contains("text Player_Health: 100", Show(2));
		// The walk is counted in steps of 0.12 units, each 0.02 s of waiting, stopping about 1.1
		// from the target. At 2.9 apart that is round(1.8 / 0.12) = 15 steps, a 0.28 s hold. A
		// knife hit at that range takes 20.
		int steps = (int)Math.Round((Apart(1, "Ann/Controller", "P2(Clone)/OutsideView") - 1.1) / 0.12);
		Run("1: hold W", "wait " + (steps - 1) * 0.02, "1: release W", "1: press Mouse0", "wait 0.5");
		Assert.Contains("text Player_Health: 80", Show(2));
	}

	[Fact]
	public void AHeadshotAddsAHundred()
	{
		Match(2);
		Aim(1, "Ann/Controller", "P2(Clone)/OutsideView");
		double pitch = Math.Atan(0.3 / (Apart(1, "Ann/Controller", "P2(Clone)/OutsideView") - 0.5)) * 180 / Math.PI;
		Run(string.Format(CultureInfo.InvariantCulture, "1: mouse 0 {0}", pitch / 15), "1: press 3", "wait 1", "1: press Mouse0", "wait 0.1");
		Assert.Contains("text Player_Health: 0", Show(2));
	}

	[Fact]
	public void AJoinerDuringTheMatchSeesTheScores()
	{
		Open(3);
		Run("1: type Ann", "1: click Create Game", "1: click Create The Game");
		Run("2: type P2", "2: click Search For Game", "2: click Connect", "wait 0.1", "1: click Start Game", "wait 0.1");
		Run("1: click StartGameButton", "2: click StartGameButton", "wait 0.5", "2: hold W", "wait 6");
		Run("3: type P2", "3: click Search For Game", "3: click Connect", "wait 0.5", "3: click StartGameButton", "wait 0.5");
		string board = Run("3: hold Tab", "3: show");
		Assert.Contains("window 3: Desert", board);
		Assert.Contains("Label: P2\nLabel: 0\nLabel: 1", board);
		// A joiner with a taken name gets the same new name on every machine.
		string joiner = Regex.Match(board, @"Label: (P2\d+) \(yellow\)").Groups[1].Value;
		Assert.Contains("Label: " + joiner + "\n", Run("1: hold Tab", "1: show"));
	}

	[Fact]
	public void AGrenadeHarmsBySoldiersDistanceAndRunsOut()
	{
		Match(2);
		// Mouse y -4 gives -60 after the factor of 15, MouseLook's limit, so the grenade is thrown
		// at the ground. The count drops from 3 to 2.
		Run("2: press 4", "wait 1", "2: mouse 0 -4", "2: press Mouse0", "wait 0.5");
		Assert.Contains("text GrenadeNum: 2", Show(2));
		float[] thrower = Position(2, "P2/Controller");
		// Each victim, the window that sees it, and where it stood there before the blast.
		var seen = new[] { (2, 1, Position(1, "P2(Clone)/OutsideView")), (1, 2, Position(2, "Player(Clone)/OutsideView")) };
		Run("wait 3");
		double Along(float[] a, float[] b) => Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[2] - b[2]) * (a[2] - b[2]));
		// The blast throws the thrower away from it, along the ground.
		float[] explosion = Position(2, "Explosion(Clone)");
		Assert.True(Along(Position(2, "P2/Controller"), explosion) > Along(thrower, explosion) + 1);
		// Each window moves its own copy of the grenade, and harms the others' soldiers that it sees.
		foreach (var (victim, seenIn, at) in seen)
		{
			float[] blast = Position(seenIn, "Explosion(Clone)");
			double distance = Math.Sqrt(blast.Zip(at, (a, b) => (a - b) * (a - b)).Sum());
			// Within 5 units the harm is int(100 - 20 × distance). At distance 2 that is 60, which
			// leaves 40; at 5 or more health stays 100.
			Assert.Contains("text Player_Health: " + (distance < 5 ? 100 - (int)(100 - 100 * distance / 5) : 100) + "\n", Show(victim));
		}
		Aim(1, "Ann/Controller", "P2(Clone)/OutsideView");
		// Turning 18 units is 180°. Window 1 then throws all three of its grenades, and the weapon
		// icon is left at GUI_Weapon_3, even after pressing E and Q.
		Run("1: mouse 18 0", "1: press 4", "wait 1", "1: press Mouse0", "wait 1", "1: press Mouse0", "wait 1", "1: press Mouse0", "wait 1");
		string none = Show(1);
		Assert.Contains("texture GUI_Weapon: GUI_Weapon_3", none);
		Assert.Contains("GUI_Weapon_3", Run("1: press E", "wait 1", "1: press Q", "wait 1", "1: show"));
	}

	[Fact]
	public void AGrenadeJustReachingASoldierDoesNoHarmNorHeals()
	{
		Match(2);
		float[] at = Position(1, "P2(Clone)/OutsideView");
		// A grenade, Prefabs[1], is made with plain Instantiate in window 1 only, 5.3 along x from
		// P2's body there. Health must read exactly 100, neither lowered nor raised.
		Host.Windows[0].Run(() => UnityEngine.Object.Instantiate(Host.Windows[0].Prefabs[1], new Vector3(at[0] + 5.3f, at[1], at[2]), Quaternion.identity));
		Assert.Contains("text Player_Health: 100\n", Run("wait 3.5", "2: show"));
	}

	[Fact]
	public void TheOthersSeeTheSoldierMoveAnimateSoundAndLookAround()
	{
		Match(2);
		// Up from a crouch into a run: the others' hitbox stands up again.
		Run("1: press 2", "wait 1", "1: mouse 9 0", "1: mouse 0 2", "1: hold LeftControl", "wait 0.3", "1: hold W", "1: release LeftControl", "wait 0.5", "1: press Mouse0", "wait 0.04");
		Assert.Contains("sound OutsideView: P22_shoot", Show(2));
		// In window 2 the active OutsideView is the copy of Ann's soldier.
		GameObject outside = Host.Windows[1].Objects.First(g => g.name == "OutsideView" && g.activeInHierarchy);
		Assert.Equal(Position(1, "Ann/Controller"), Position(2, "Player(Clone)/OutsideView"));
		Assert.Equal(90, outside.transform.rotation.eulerAngles.y, 1);
		Assert.True(outside.animation.IsPlaying("run") && outside.animation.IsPlaying("P22_shoot"));
		// Run is on layer 1 in the copy, so the P22_shoot clip plays alongside it.
		Assert.Equal(1, outside.animation["run"].layer);
		Assert.Equal(1.78f, outside.GetComponent<CapsuleCollider>().height);
		Assert.True(outside.transform.Find("Weapons/P22").gameObject.activeSelf);
		Assert.False(outside.transform.Find("Weapons/Knife").gameObject.activeSelf);
		// The head turns with the 30° pitch from "mouse 0 2".
		Assert.NotEqual(0, outside.transform.Find("Head").localRotation.eulerAngles.z, 1);
		NoErrors();
	}
}
