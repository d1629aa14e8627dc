// The game's scenes and prefabs, built in code as the Unity editor would have saved them, with blank
// placeholder art: textures, sounds and clips are named stand-ins with lengths.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every level and prefab from code. MainMenu reads Engine.Current.Prefabs, and Prefabs'
/// players point at the effects made alongside them, so the prefab list has to exist before any
/// level is built.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The weapons in this order become the view-model children under WeaponsHandel, the outside
	/// view's WEAPON_move clips and sounds, and the models under its Weapons object.
	/// </summary>
	static readonly string[] Weapons = { "Knife", "P22", "L85A1", "Grenade" };

	/// <summary>
	/// Each call gives a fresh map from level name to builder. The keys "Desert" and "Harbour"
	/// equal the MapLoadName values that MainMenu puts in MapList. Desert gets four spawn points
	/// and Harbour two.
	/// </summary>
	public static Dictionary<string, Action> Levels() => new Dictionary<string, Action>
	{
		["MainMenu"] = MainMenu,
		["Desert"] = () => Map(new Vector3(-6, 1, 0), new Vector3(6, 1, 0), new Vector3(0, 1, -6), new Vector3(0, 1, 6)),
		["Harbour"] = () => Map(new Vector3(-8, 1, -8), new Vector3(8, 1, -8)),
	};

	/// <summary>
	/// The parent is set before localPosition, so `at` is relative to that parent. With no parent
	/// it is a world position.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, Vector3 at = default(Vector3))
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = at;
		return g;
	}

	static Texture2D Texture(string name) => new Texture2D { name = name };
	static AudioClip Clip(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

	/// <summary>
	/// The texture takes the object's name, so the GUI record shows each picture under that name.
	/// </summary>
	static GUITexture Picture(string name, bool enabled, Transform parent = null)
	{
		GUITexture t = Make(name, parent).AddComponent<GUITexture>();
		t.texture = Texture(name);
		t.enabled = enabled;
		return t;
	}

	static GUIText Text(string name, bool enabled = true)
	{
		GUIText t = Make(name).AddComponent<GUIText>();
		t.enabled = enabled;
		return t;
	}

	/// <summary>
	/// PlayerManagerPrefab is Prefabs[0], which is the Player by the order Prefabs returns. The
	/// main menu lists two maps, capped at 8 and 4 players.
	/// </summary>
	static void MainMenu()
	{
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		MenuManager menu = camera.AddComponent<MenuManager>();
		menu.MenuButton = Clip("MenuButton", 0.2f);
		menu.Fonts = new Font { name = "Font" };
		Picture("Background", true);
		Picture("StatusWindow", true);
		Picture("About", false);
		Text("StatusText");
		GameObject manager = Make("Multiplayer Manager");
		MultiplayerManager multiplayer = manager.AddComponent<MultiplayerManager>();
		manager.AddComponent<NetworkView>();
		multiplayer.PlayerManagerPrefab = Engine.Current.Prefabs[0];
		multiplayer.StartGameButton = Texture("StartGameButton");
		multiplayer.MapList = new[]
		{
			new MapSettings { MapName = "Desert", MapLoadName = "Desert", MaxPlayers = 8, MapLoadText = Texture("DesertPicture") },
			new MapSettings { MapName = "Harbour", MapLoadName = "Harbour", MaxPlayers = 4, MapLoadText = Texture("HarbourPicture") },
		};
	}

	/// <summary>
	/// The floor box is 1 high, centred at y -0.5, so its top is at y 0. The wall spans z 14.5 to
	/// 15.5. Spawn points are named spawnpoint1, spawnpoint2 and so on, and are tagged
	/// "spawnpoint".
	/// </summary>
	static void Map(params Vector3[] spawnpoints)
	{
		GameObject camera = Make("SceneCamera", null, new Vector3(0, 10, -20));
		camera.AddComponent<Camera>();
		camera.AddComponent<GamePlay>();
		Make("Floor", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		Make("Wall", null, new Vector3(0, 2, 15)).AddComponent<BoxCollider>().size = new Vector3(40, 4, 1);
		for (int i = 0; i < spawnpoints.Length; i++) Make("spawnpoint" + (i + 1), null, spawnpoints[i]).tag = "spawnpoint";
		Picture("Blood_Screen", false);
		foreach (string name in new[] { "Player_Health", "Bullets", "GrenadeNum", "DiedBy" }) Text(name);
		Picture("GUI_ConfirmExit", false);
		Picture("GUI_ConfirmMainMenu", false);
		// Each name must be a public field of Button_Function: GetField returns null for any other
		// name, and the SetValue call then throws.
		foreach (string function in new[] { "Resume", "GoToMainMenu", "Exit", "ConfirmExitYes", "ConfirmExitNo", "ConfirmMainMenuYes", "ConfirmMainMenuNo" })
		{
			GUITexture button = Picture(function, false);
			button.transform.localScale = new Vector3(0.08f, 0.05f, 1);
			MenuItem item = button.gameObject.AddComponent<MenuItem>();
			typeof(Button_Function).GetField(function).SetValue(item.ButtonsFunctions, true);
			// The chained assignment turns on all three effects: colour change, scaling and
			// position change.
			item.ChangeColors.Change = item.ScaleButton.Scale = item.ButtonPosition.ChangePosition = true;
			item.ButtonSounds = new Button_Sounds { Mouse_Enter = Clip("ButtonEnter"), Mouse_Exit = Clip("ButtonExit"), Mouse_Down = Clip("ButtonDown"), Mouse_Up = Clip("ButtonUp") };
			// The hover and release states share the "Over" texture. Leaving the button shows the
			// plain one, and pressing it shows "Down".
			item.ButtonTexture = new Button_Texture { MouseEnter = Texture(function + "Over"), MouseExit = Texture(function), MouseDown = Texture(function + "Down"), MouseUp = Texture(function + "Over") };
		}
	}

	// In the same order in every window: the player, grenade, smoke, bullet mark, blood, explosion.
	public static IEnumerable<GameObject> Prefabs()
	{
		// The list ends up ordered grenade, Smoke, BulletMark, Blood, Explosion. The Player built
		// below and GrenadeExplosion index into that order.
		GameObject grenade = Make("Grenade");
		grenade.AddComponent<SphereCollider>().radius = 0.1f;
		grenade.AddComponent<Rigidbody>();
		grenade.AddComponent<NetworkView>().observed = grenade.transform;
		var effects = new List<GameObject> { grenade };
		foreach (string name in new[] { "Smoke", "BulletMark", "Blood", "Explosion" })
		{
			effects.Add(Make(name));
			effects.Last().AddComponent<DestroyUrSelf>();
		}
		// effects[4] is the Explosion, which the grenade spawns.
		grenade.AddComponent<GrenadeExplosion>().Explosion = effects[4].transform;
		// Player is built last because its movement script takes effects[0] to effects[3]. It is
		// then put in front of them, which gives the prefab indices 0 Player, 1 Grenade, up to 5
		// Explosion.
		return new[] { Player(effects) }.Concat(effects);
	}

	static Animation Clips(GameObject g, params (string name, float length)[] clips)
	{
		Animation animation = g.AddComponent<Animation>();
		foreach (var (name, length) in clips) animation.AddClip(name, length);
		return animation;
	}

	static GameObject Player(List<GameObject> effects)
	{
		GameObject root = Make("Player");
		root.tag = "Client";
		NetworkView view = root.AddComponent<NetworkView>();
		Soilder_1Manager manager = root.AddComponent<Soilder_1Manager>();
		view.observed = manager;
		RotateBone bone = root.AddComponent<RotateBone>();

		GameObject controller = Make("Controller", root.transform);
		manager.Cotroller = controller.AddComponent<CharacterController>();
		manager.ControllerTransform = controller.transform;
		GameObject camera = Make("MainCamera", controller.transform, new Vector3(0, 0.7f, 0));
		camera.AddComponent<Camera>();
		camera.AddComponent<MouseLook>();
		bone.camera1st = camera.transform;
		Make("ShootPointer", camera.transform, new Vector3(0, 0, 0.5f));
		GameObject handle = Make("WeaponsHandel", camera.transform, new Vector3(0.3f, -0.3f, 0.5f));
		handle.AddComponent<AudioSource>().clip = Clip("Run", 0.4f);
		foreach (string weapon in Weapons)
		{
			GameObject w = Make(weapon, handle.transform, new Vector3(0, -1.9f, 0));
			// Only the L85A1 gets a 0.1 s shoot clip; every other weapon's shoot clip is 0.3 s.
			Clips(w, ("stand", 1), ("run", 0.8f), ("shoot", weapon == "L85A1" ? 0.1f : 0.3f), ("reload", 1), ("up", 0.4f), ("down", 0.3f), ("hit", 0.3f));
			WeaponsSounds sounds = w.AddComponent<WeaponsSounds>();
			sounds.WeaponUp = Clip(weapon + "_up");
			sounds.WeaponDown = Clip(weapon + "_down");
			sounds.Shoot = Clip(weapon + "_shoot", 0.1f);
			sounds.Zoom = Clip(weapon + "_zoom", 0.1f);
			sounds.DryFire = Clip(weapon + "_dryfire", 0.1f);
			sounds.Reload = Clip(weapon + "_reload", 1);
			sounds.Hit = Clip(weapon + "_hit");
			sounds.Die = Clip(weapon + "_die");
		}
		Soilder_1Movments movments = controller.AddComponent<Soilder_1Movments>();
		movments.WeaponsHandel = handle.transform;
		movments.Grenade = effects[0].transform;
		movments.Smoke = effects[1].transform;
		movments.BulletSight = effects[2].transform;
		movments.SoilderBlood = effects[3].transform;
		SwitchWeapons switcher = handle.AddComponent<SwitchWeapons>();
		switcher.MainPlayerObject = root.transform;
		switcher.PlayerControler = controller.transform;
		GUI_Weapons_Items items = switcher.GUIWeaponsItems;
		items.GUI_Item1 = Picture("GUI_Item1", true, controller.transform).gameObject;
		items.GUI_Item2 = Picture("GUI_Item2", true, controller.transform).gameObject;
		items.GUI_Item3 = Picture("GUI_Item3", true, controller.transform).gameObject;
		items.GUI_Item4 = Picture("GUI_Item4", true, controller.transform).gameObject;
		items.GUI_Weapon = Picture("GUI_Weapon", true, controller.transform).gameObject;
		// Each public field of GUI_Weapons_Textures gets a texture named after that field, so
		// names such as GUI_Weapon_3 are what the screen record shows.
		foreach (var field in typeof(GUI_Weapons_Textures).GetFields())
			field.SetValue(switcher.GUIWeaponsTextures, Texture(field.Name));

		Picture("SniperScope", false, root.transform);
		Picture("Cursor", true, root.transform);

		// OutsideView is the body that the other windows see and hit. It uses a 1.78-high capsule
		// and a kinematic rigidbody.
		GameObject outside = Make("OutsideView", root.transform);
		outside.tag = "Player";
		manager.OutsideView = outside;
		outside.AddComponent<CapsuleCollider>().height = 1.78f;
		outside.AddComponent<Rigidbody>().isKinematic = true;
		// Five general clips plus seven WEAPON_move clips for each of the four weapons gives 33
		// clips, each 0.5 s long.
		var clips = new List<(string, float)> { ("stand", 1), ("run", 0.8f), ("crouch_run", 0.8f), ("crouch_stand", 1), ("die", 1) };
		foreach (string weapon in Weapons)
			foreach (string move in new[] { "stand", "run", "shoot", "reload", "up", "down", "hit" }) clips.Add((weapon + "_" + move, 0.5f));
		Clips(outside, clips.ToArray());
		// There are three clips per weapon, twelve in all, named as AudioPlay looks them up.
		outside.AddComponent<Soilder_1Sounds>().Sounds = Weapons
			.SelectMany(w => new[] { Clip(w + "_shoot", 0.1f), Clip(w + "_reload", 1), Clip(w + "_run", 0.4f) }).ToArray();
		CharacterObjects parts = outside.AddComponent<CharacterObjects>();
		parts.Weapons = Make("Weapons", outside.transform).transform;
		foreach (string weapon in Weapons) Clips(Make(weapon, parts.Weapons), ("stand", 1), ("shoot", 0.3f));
		parts.RightLeg = Make("RightLeg", outside.transform).transform;
		parts.LeftLeg = Make("LeftLeg", outside.transform).transform;
		parts.Head = Make("Head", outside.transform, new Vector3(0, 0.9f, 0)).transform;
		bone.playerBoneToMove = parts.Head;
		// The head collider's centre is 0.1 above Head, which puts it 1.0 above OutsideView's
		// origin. It is tagged "Player" like the body, and ConnecterObjects links it back to the
		// root, the controller and the body.
		GameObject head = Make("CharacterHead", parts.Head, new Vector3(0, 0.1f, 0));
		head.tag = "Player";
		head.AddComponent<SphereCollider>().radius = 0.15f;
		ConnecterObjects connecter = head.AddComponent<ConnecterObjects>();
		connecter.FullPlayer = root.transform;
		connecter.ControllerPlayer = controller.transform;
		connecter.Character = outside.transform;
		return root;
	}
}
