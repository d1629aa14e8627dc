using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

// The rules of the engine stand-in and the UnityScript Array replacement that the game rests on.
public class EngineRulesTests
{
	/// <summary>
	/// The window has no prefabs. Its "Test" level is built from the given action, and an empty
	/// "Other" level lets a test load something else.
	/// </summary>
	static Engine Window(Action level) => new Engine(1, 1, () => new GameObject[0], new Dictionary<string, Action> { ["Test"] = level, ["Other"] = () => { } }, "Test");

	[Fact]
	public void UnityScriptArraysGrowWhenSetPastTheEnd()
	{
		var list = new Array();
		list[2] = "P22";
		// Setting index 2 on an empty array fills indices 0 and 1 with null first.
		Assert.Equal(new object[] { null, null, "P22" }, new ArrayList(list).ToArray());
	}

	[Fact]
	public void InstantiateCopiesDeepAndPointsIntoTheCopy()
	{
		GameObject prefab = null;
		Engine window = Window(() =>
		{
			prefab = new GameObject("Soldier");
			var head = new GameObject("Head");
			head.transform.parent = prefab.transform;
			Soilder_1Manager manager = prefab.AddComponent<Soilder_1Manager>();
			manager.OutsideView = head;
			manager.thisplayer.PlayerName = "Ann";
		});
		window.Run(() =>
		{
			var copy = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity);
			var manager = copy.GetComponent<Soilder_1Manager>();
			Assert.Equal("Soldier(Clone)", copy.name);
			Assert.Same(copy.transform.Find("Head").gameObject, manager.OutsideView);
			Assert.Equal("Ann", manager.thisplayer.PlayerName);
			Assert.NotSame(prefab.GetComponent<Soilder_1Manager>().thisplayer, manager.thisplayer);
			// Head sits at local zero under a copy placed at (1, 2, 3), so its world y is 2.
			Assert.Equal(2, manager.OutsideView.transform.position.y);
			Assert.Null(copy.transform.Find(""));
			UnityEngine.Object.Destroy(copy);
		});
		window.Frame();
		// Destroy takes effect at the frame, not at the call.
		Assert.True(window.Objects.TrueForAll(g => g.name != "Soldier(Clone)"));
	}

	[Fact]
	public void ClipsPlayOnTheirLayerAndStopAfterTheirLength()
	{
		Animation animation = null;
		Engine window = Window(() =>
		{
			animation = new GameObject("Gun").AddComponent<Animation>();
			animation.AddClip("shoot", 0.04f);
			animation.AddClip("run", 1);
			animation.AddClip("stand", 1);
		});
		// Putting run on layer 1 means playing shoot on layer 0 stops stand but leaves run alone.
		animation["run"].layer = 1;
		Assert.False(animation.Play("jump"));
		animation.Play("stand");
		animation.Play("run");
		animation.Play("shoot");
		Assert.True(animation.IsPlaying("run") && animation.IsPlaying("shoot") && !animation.IsPlaying("stand"));
		window.Frame();
		window.Frame();
		animation.Play("shoot");
		// After two frames shoot sits at its 0.04 length but still counts as playing, as Advance
		// allows, so Play does not restart it. The third frame stops it.
		Assert.Equal(0.04f, animation["shoot"].time);
		window.Frame();
		Assert.False(animation.IsPlaying("shoot"));
	}

	[Fact]
	public void RaysSkipTheBoxTheyStartInAndStopAtTheNearest()
	{
		Engine window = Window(() =>
		{
			new GameObject("Self").AddComponent<BoxCollider>();
			foreach (float z in new[] { 5f, 3f })
				new GameObject("Wall" + z) { transform = { position = new Vector3(0, 0, z) } }.AddComponent<BoxCollider>();
		});
		window.Run(() =>
		{
			Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out RaycastHit hit, 10));
			// The ray starts inside Self's box, so that box is skipped. Wall3's unit box has its
			// near face at z 2.5, and its normal points back along -z.
			Assert.Equal(("Wall3", 2.5f, -1f), (hit.collider.name, hit.point.z, hit.normal.z));
			// A 2-unit ray ends before that 2.5 face.
			Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 2));
			Assert.Equal(2, Physics.OverlapSphere(new Vector3(0, 0, 1.6f), 1).Length);
		});
	}

	[Fact]
	public void LoadingALevelKeepsOnlyWhatIsNotDestroyedOnLoadAndScriptErrorsLetTheFrameGoOn()
	{
		Engine window = Window(() =>
		{
			new GameObject("Menu").AddComponent<MenuManager>();
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("Kept"));
		});
		window.Frame();
		// A bare MenuManager throws during the frame. The error is recorded in Errors and the
		// frame carries on.
		Assert.Contains(window.Errors, e => e.StartsWith("NullReferenceException"));
		window.Run(() => Application.LoadLevel("Other"));
		window.Frame();
		// LoadLevel takes effect at the next frame, and only the object marked DontDestroyOnLoad
		// survives it.
		Assert.Equal(("Other", "Kept"), (window.LevelName, string.Join(",", window.Objects.ConvertAll(g => g.name))));
	}
}
