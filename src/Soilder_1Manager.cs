/*
 * Drives a networked soldier. SwitchWeapons reads number keys and Q/E for the local player and
 * plays a lower animation on the current weapon. When that animation nearly ends, it activates the
 * next weapon child and plays its raise animation, updating HUD icons and ammo text along the way.
 * WeaponsSounds maps short names such as "up" or "shoot" to clips on one AudioSource.
 * GrenadeExplosion waits out a fuse, pushes nearby rigidbodies and routes distance-scaled damage
 * through Soilder_1Manager.GetDamage, which keeps the owner's controller and the remote
 * OutsideView in step through streamed pose, server-side damage and broadcast RPCs.
 */
using UnityEngine;

[System.Serializable]
public class SwitchWeapons : MonoBehaviour {

	public Transform MainPlayerObject;
	public Transform PlayerControler;
	public GUI_Weapons_Textures GUIWeaponsTextures = new GUI_Weapons_Textures();
	public GUI_Weapons_Items GUIWeaponsItems = new GUI_Weapons_Items();
	/// <summary>
	/// One-based slot of the current weapon, where slot 4 is the grenade. It also indexes the
	/// movement component's weapon name and damage lists.
	/// </summary>
	public int Selected_Weapon = 1;
	/// <summary>
	/// Weapon child to activate once the lowering clip finishes. It is set when a switch starts and
	/// read on a later frame.
	/// </summary>
	private string NextWeapon = string.Empty;
	private string WeaponName = string.Empty;

	/// <summary>
	/// A switch spans several frames in two phases. The first picks a slot and lowers the old
	/// weapon. The second, once lowering is nearly done, swaps the active child and raises the new
	/// one.
	/// </summary>
	public virtual void Update () {
		Soilder_1Movments movments = (Soilder_1Movments)PlayerControler.GetComponent(typeof(Soilder_1Movments));
		// Presses are ignored while the lower or raise movement is active, so a key hit mid-switch
		// is dropped.
		if (movments.Movement != movments.WeaponUp && movments.Movement != movments.WeaponDown) {
			if (Input.GetKeyDown("1") || Input.GetKeyDown("2") || Input.GetKeyDown("3") || Input.GetKeyDown("4") || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.E)) {
				// Zero means no switch. Pressing the number of the weapon already held leaves it
				// at zero.
				int weaponNumber = 0;
				if (Input.GetKeyDown(KeyCode.Q)) {
					// Q cycles backward. For example, from slot 1 the value 0 wraps to 4 if
					// grenades remain, otherwise to 3.
					weaponNumber = Selected_Weapon - 1;
					if (weaponNumber <= 0 && movments.GrenadeCount > 0) {
						weaponNumber = 4;
					}
					else if (weaponNumber <= 0) {
						weaponNumber = 3;
					}
				}
				else if (Input.GetKeyDown(KeyCode.E)) {
					// E cycles forward. From slot 3 it skips to 1 when there are no grenades, and
					// from slot 4 the value 5 wraps to 1.
					weaponNumber = Selected_Weapon + 1;
					if (weaponNumber == 4 && movments.GrenadeCount <= 0) {
						weaponNumber = 1;
					}
					else if (weaponNumber == 5) {
						weaponNumber = 1;
					}
				}
				// Number keys are checked after Q/E, so a differing number pressed on the same
				// frame overrides the cycled choice.
				if (Input.GetKeyDown("1") && Selected_Weapon != 1) {
					weaponNumber = 1;
				}
				else if (Input.GetKeyDown("2") && Selected_Weapon != 2) {
					weaponNumber = 2;
				}
				else if (Input.GetKeyDown("3") && Selected_Weapon != 3) {
					weaponNumber = 3;
				}
				else if (Input.GetKeyDown("4") && Selected_Weapon != 4 && movments.GrenadeCount > 0) {
					weaponNumber = 4;
				}
				if (weaponNumber > 0) {
					// If the sniper scope overlay is up, zoom is undone before lowering. This
					// restores the cursor, the weapon model's local y, a field of view of 60 and
					// both mouse sensitivities.
					if (MainPlayerObject.Find("SniperScope").guiTexture.enabled) {
						MainPlayerObject.Find("SniperScope").guiTexture.enabled = false;
						MainPlayerObject.Find("Cursor").guiTexture.enabled = true;
						Vector3 weaponPosition = transform.Find(movments.CharPlayerName).localPosition;
						weaponPosition.y = -1.9f;
						transform.Find(movments.CharPlayerName).localPosition = weaponPosition;
						transform.parent.camera.fieldOfView = 60;
						movments.sensitivityX = 10;
						((MouseLook)transform.parent.GetComponent(typeof(MouseLook))).sensitivityY = 15;
					}
					((WeaponsSounds)transform.Find(movments.CharPlayerName).GetComponent(typeof(WeaponsSounds))).AudioPlay(movments.WeaponDown);
					Selected_Weapon = weaponNumber;
					GUIChangeWeapons(Selected_Weapon);
					movments.Movement = movments.WeaponDown;
					transform.Find(movments.CharPlayerName).animation.Play(movments.Movement);
					// Damage takes the new weapon's value immediately, before the new model is
					// shown.
					NextWeapon = (string)movments.ListWeapponNemes[Selected_Weapon];
					movments.Damage = System.Convert.ToInt32(movments.ListWeapponDamage[Selected_Weapon]);
					WeaponName = NextWeapon;
				}
			}
		}
		// Completion check: true once the lowering clip's time exceeds its length minus 0.02
		// seconds. It reads the old weapon's clip because CharPlayerName is only updated below.
		if (movments.Movement == movments.WeaponDown && !(transform.Find(movments.CharPlayerName).animation[movments.Movement].time <= transform.Find(movments.CharPlayerName).animation[movments.Movement].length - 0.02f)) {
			WeaponSwitch(NextWeapon);
			movments.CharPlayerName = WeaponName;
			// Setting WeaponUp keeps new switches blocked until Movement changes again.
			movments.Movement = movments.WeaponUp;
			transform.Find(NextWeapon).animation.Play(movments.Movement);
			((WeaponsSounds)transform.Find(NextWeapon).GetComponent(typeof(WeaponsSounds))).AudioPlay(movments.WeaponUp);
		}
	}

	/// <summary>
	/// Enables the child whose name matches and disables every other child. If no name matches, all
	/// children end up inactive.
	/// </summary>
	public virtual void WeaponSwitch (string name) {
		for (int i = 0; i <= transform.childCount - 1; i++) {
			if (transform.GetChild(i).name == name) {
				transform.GetChild(i).gameObject.SetActive(true);
			}
			else {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Resets all four item icons to their up texture and hides the grenade count, then marks only
	/// the chosen slot. A number outside 1 to 4 leaves every icon up.
	/// </summary>
	public virtual void GUIChangeWeapons (int WeaponNumber) {
		Soilder_1Movments movments = (Soilder_1Movments)PlayerControler.GetComponent(typeof(Soilder_1Movments));
		GUIWeaponsItems.GUI_Item1.guiTexture.texture = GUIWeaponsTextures.GUI_Item1_Up;
		GUIWeaponsItems.GUI_Item2.guiTexture.texture = GUIWeaponsTextures.GUI_Item2_Up;
		GUIWeaponsItems.GUI_Item3.guiTexture.texture = GUIWeaponsTextures.GUI_Item3_Up;
		GUIWeaponsItems.GUI_Item4.guiTexture.texture = GUIWeaponsTextures.GUI_Item4_Up;
		if (GameObject.Find("GrenadeNum")) {
			GameObject.Find("GrenadeNum").guiText.enabled = false;
		}
		if (WeaponNumber == 1) {
			GUIWeaponsItems.GUI_Item1.guiTexture.texture = GUIWeaponsTextures.GUI_Item1_Down;
			GUIWeaponsItems.GUI_Weapon.guiTexture.texture = GUIWeaponsTextures.GUI_Weapon_1;
			GameObject.Find("Bullets").guiText.enabled = false;
		}
		else if (WeaponNumber == 2) {
			GUIWeaponsItems.GUI_Item2.guiTexture.texture = GUIWeaponsTextures.GUI_Item2_Down;
			GUIWeaponsItems.GUI_Weapon.guiTexture.texture = GUIWeaponsTextures.GUI_Weapon_2;
			// The ammo label is ListWeapponStore and ListWeapponBullets for the slot, joined by a
			// slash. For example, 30 and 90 give "30/90".
			GameObject.Find("Bullets").guiText.text = movments.ListWeapponStore[2].ToString() + "/" + movments.ListWeapponBullets[2].ToString();
			GameObject.Find("Bullets").guiText.enabled = true;
		}
		else if (WeaponNumber == 3) {
			GUIWeaponsItems.GUI_Item3.guiTexture.texture = GUIWeaponsTextures.GUI_Item3_Down;
			GUIWeaponsItems.GUI_Weapon.guiTexture.texture = GUIWeaponsTextures.GUI_Weapon_3;
			GameObject.Find("Bullets").guiText.text = movments.ListWeapponStore[3].ToString() + "/" + movments.ListWeapponBullets[3].ToString();
			GameObject.Find("Bullets").guiText.enabled = true;
		}
		else if (WeaponNumber == 4) {
			// The grenade slot hides the ammo label and shows GrenadeCount instead.
			GUIWeaponsItems.GUI_Item4.guiTexture.texture = GUIWeaponsTextures.GUI_Item4_Down;
			GUIWeaponsItems.GUI_Weapon.guiTexture.texture = GUIWeaponsTextures.GUI_Weapon_4;
			GameObject.Find("Bullets").guiText.enabled = false;
			GameObject.Find("GrenadeNum").guiText.text = movments.GrenadeCount.ToString();
			GameObject.Find("GrenadeNum").guiText.enabled = true;
		}
	}

}

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class WeaponsSounds : MonoBehaviour {

	public AudioClip Run;
	public AudioClip WeaponUp;
	public AudioClip WeaponDown;
	public AudioClip Shoot;
	public AudioClip Zoom;
	public AudioClip DryFire;
	public AudioClip Reload;
	public AudioClip Hit;
	public AudioClip Die;

	public virtual void Start () {
	}

	/// <summary>
	/// "run" plays the parent's AudioSource, not this one. Every other known name swaps this
	/// source's clip and restarts it, cutting off whatever was playing. Unknown names play nothing.
	/// </summary>
	public virtual void AudioPlay (string SoundName) {
		if (SoundName == "run") {
			transform.parent.audio.Play();
		}
		if (SoundName == "zoom") {
			audio.clip = Zoom;
			audio.Play();
		}
		else if (SoundName == "shoot") {
			audio.clip = Shoot;
			audio.Play();
		}
		else if (SoundName == "dryfire") {
			audio.clip = DryFire;
			audio.Play();
		}
		else if (SoundName == "reload") {
			audio.clip = Reload;
			audio.Play();
		}
		else if (SoundName == "up") {
			audio.clip = WeaponUp;
			audio.Play();
		}
		else if (SoundName == "down") {
			audio.clip = WeaponDown;
			audio.Play();
		}
		else if (SoundName == "hit") {
			audio.clip = Hit;
			audio.Play();
		}
		else if (SoundName == "die") {
			audio.clip = Die;
			audio.Play();
		}
	}

}

[System.Serializable]
public class DestroyUrSelf : MonoBehaviour {

	/// <summary>
	/// Lifetime in seconds before the object removes itself.
	/// </summary>
	private int time = 10;

	public virtual void Awake () {
		// Invoke calls this component's Destroy method by name after the delay.
		Invoke("Destroy", time);
	}

	public virtual void Destroy () {
		UnityEngine.Object.Destroy(transform.gameObject);
	}

}

[System.Serializable]
public class GrenadeExplosion : MonoBehaviour {

	public Transform Explosion;
	/// <summary>
	/// Passed on as the killer's name with every damage call.
	/// </summary>
	public string ThrowingName = string.Empty;
	private float explosionRadius = 5.0f;
	private float explosionPower = 10;
	private float explosionDamage = 100;
	/// <summary>
	/// Fuse length in seconds before DestorySelf runs.
	/// </summary>
	private float explosionTime = 3;

	public virtual void Awake () {
		Invoke("DestorySelf", explosionTime);
	}

	public virtual void DestorySelf () {
		Vector3 explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		for (int i = 0; i < colliders.Length; i++) {
			Collider hit = colliders[i];
			if (!hit) {
				continue;
			}
			// Only colliders with a rigidbody receive force and damage. Static geometry inside the
			// radius is untouched.
			if (hit.rigidbody) {
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
				float distance = Vector3.Distance(transform.position, hit.transform.position);
				// Damage falls off linearly with distance. At 0 it is 100, at 2.5 it is 50, and at
				// 5 or more it is 0 after clamping.
				explosionDamage = Mathf.Clamp(100 - 100 * distance / explosionRadius, 0, 100);
				// Skips a collider named like the grenade itself. Other hits need a
				// Soilder_1Manager on the collider's parent, and the direction passed is the unit
				// vector from grenade to target.
				if (hit.collider.name != transform.name) {
					((Soilder_1Manager)hit.collider.transform.parent.GetComponent(typeof(Soilder_1Manager))).GetDamage("Grenade", (int)explosionDamage, (hit.transform.position - transform.position).normalized, ThrowingName);
				}
			}
		}
		// The explosion effect is spawned only after all damage has been sent, then the grenade
		// object is removed.
		Instantiate(Explosion, transform.position, Quaternion.identity);
		UnityEngine.Object.Destroy(gameObject);
	}

}

[System.Serializable]
public class Soilder_1Manager : MonoBehaviour {

	/// <summary>
	/// Player record of this object's network owner, looked up in Start.
	/// </summary>
	public MPPlayer thisplayer;
	public CharacterController Cotroller;
	/// <summary>
	/// First-person controller, enabled only on the owning peer while alive.
	/// </summary>
	public Transform ControllerTransform;
	/// <summary>
	/// Third-person model that other peers see. It is driven by the streamed pose and animation
	/// RPCs.
	/// </summary>
	public GameObject OutsideView;
	private string WeaponAnimation = string.Empty;
	/// <summary>
	/// The owner fills this pose from its controller. Other peers receive it in
	/// OnSerializeNetworkView and apply it to OutsideView.
	/// </summary>
	private Vector3 CurrentPosition;
	private Quaternion CurrentRotation;
	private string GroupNetworkPlayerName = "Multiplayer Manager";
	private float ColiderHeight = 0;
	/// <summary>
	/// Last weapon name shown on OutsideView, so CreateWeapon runs only when it changes.
	/// </summary>
	private string CurrentWeapon = string.Empty;

	[RPC]
	public virtual void DestroySelf () {
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Both views start hidden until Client_PlayerAlive. Leg animation layers must be configured
	/// before any ChangeAnimation call plays those clips.
	/// </summary>
	public virtual void Start () {
		thisplayer = MultiplayerManager.GetMPPlayer(networkView.owner);
		ControllerTransform.gameObject.SetActive(false);
		OutsideView.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		ManageAnimationsLayer();
	}

	[RPC]
	public virtual void Client_PlayerAlive () {
		if (networkView.isMine) {
			ControllerTransform.gameObject.SetActive(true);
			Soilder_1Movments movments = (Soilder_1Movments)ControllerTransform.GetComponent(typeof(Soilder_1Movments));
			for (int i = 2; i <= 3; i++) {
				movments.ListWeapponBullets[i] = movments.ListWeapponBulletsOrginal[i];
				movments.ListWeapponStore[i] = movments.ListWeapponStoreOrginal[i];
			}
			movments.GrenadeCount = movments.GrenadeCountOrginal;
			movments.StartWeapon(1);
		}
		else {
			OutsideView.SetActive(true);
		}
	}

	[RPC]
	public virtual void Client_PlayerDead () {
		if (networkView.isMine) {
			ControllerTransform.gameObject.SetActive(false);
		}
		else {
			OutsideView.SetActive(false);
		}
	}

	/// <summary>
	/// The owner records its pose only while alive. In every other case the last received pose is
	/// applied to OutsideView.
	/// </summary>
	public virtual void FixedUpdate () {
		if (networkView.isMine && thisplayer.PlayerIsAlive) {
			CurrentPosition = ControllerTransform.position;
			CurrentRotation = ControllerTransform.rotation;
		}
		else {
			OutsideView.transform.position = CurrentPosition;
			OutsideView.transform.rotation = CurrentRotation;
		}
	}

	/// <summary>
	/// Serialize with ref writes the field when sending and overwrites it when receiving. Position
	/// must precede rotation on both sides.
	/// </summary>
	public virtual void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info) {
		if (stream.isWriting) {
			stream.Serialize(ref CurrentPosition);
			stream.Serialize(ref CurrentRotation);
		}
		else {
			stream.Serialize(ref CurrentPosition);
			stream.Serialize(ref CurrentRotation);
		}
	}

	[RPC]
	public virtual void ServerDisconnectd () {
		Network.Disconnect();
	}

	/// <summary>
	/// Health changes happen only on the server. A client forwards the hit to the server by RPC
	/// instead of applying it.
	/// </summary>
	public virtual void GetDamage (string DamageName, int damage, Vector3 Direction, string KilledBy) {
		if (Network.isServer) {
			Server_GetDamage(DamageName, damage, Direction, KilledBy);
		}
		else {
			networkView.RPC("Server_GetDamage", RPCMode.Server, DamageName, damage, Direction, KilledBy);
		}
	}

	[RPC]
	public virtual void Scores (string PlayerName, int Killes, int Deathes, string KilledBy) {
		foreach (MPPlayer player in ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerList) {
			if (player.PlayerName == PlayerName) {
				player.PlayerKills = Killes;
				player.PlayerDeaths = Deathes;
			}
			else if (player.PlayerName == KilledBy) {
				player.PlayerKills = player.PlayerKills + 1;
			}
		}
		// An empty killer name shows no banner. Otherwise the banner clears after 3 seconds
		// through DeleteKillerName.
		if (KilledBy != string.Empty) {
			GameObject.Find("DiedBy").guiText.text = KilledBy + " ---> " + PlayerName;
			Invoke("DeleteKillerName", 3f);
		}
	}

	public virtual void DeleteKillerName () {
		GameObject.Find("DiedBy").guiText.text = string.Empty;
	}

	[RPC]
	public virtual void Server_GetDamage (string DamageName, int damage, Vector3 Direction, string KilledBy) {
		thisplayer.PlayerHealth = thisplayer.PlayerHealth - damage;
		// The alive check makes death fire once. For example, health 30 and damage 50 gives -20,
		// so deaths rise by one, Scores is broadcast and health is set to 0. Later hits take the
		// other branch.
		if (thisplayer.PlayerHealth <= 0 && thisplayer.PlayerIsAlive) {
			thisplayer.PlayerDeaths = thisplayer.PlayerDeaths + 1;
			networkView.RPC("Scores", RPCMode.All, thisplayer.PlayerName, thisplayer.PlayerKills, thisplayer.PlayerDeaths, KilledBy);
			Soilder_1Movments movments = (Soilder_1Movments)ControllerTransform.GetComponent(typeof(Soilder_1Movments));
			movments.Movement = movments.Died;
			thisplayer.PlayerIsAlive = false;
			thisplayer.PlayerHealth = 0;
			networkView.RPC("Client_PlayerDead", RPCMode.All);
			// Clients are told dead with health 0 rather than the negative value.
			GameObject.Find(GroupNetworkPlayerName).networkView.RPC("Client_UpdatePlayerHealthAndAlive", RPCMode.All, DamageName, thisplayer.PlayerNetwork, false, 0, Direction);
		}
		else {
			GameObject.Find(GroupNetworkPlayerName).networkView.RPC("Client_UpdatePlayerHealthAndAlive", RPCMode.All, DamageName, thisplayer.PlayerNetwork, thisplayer.PlayerIsAlive, thisplayer.PlayerHealth, Direction);
		}
	}

	[RPC]
	public virtual void CharacterAudioPlay (string SoundName) {
		((Soilder_1Sounds)OutsideView.GetComponent(typeof(Soilder_1Sounds))).AudioPlay(SoundName);
	}

	[RPC]
	public virtual void ChangeAnimation (string AnimationName, string WeaponName, string WeaponMovement, bool IsitRunning, bool IsitCrouchStanding) {
		if (CurrentWeapon != WeaponName) {
			CurrentWeapon = WeaponName;
			CreateWeapon(WeaponName, true);
		}
		if (IsitRunning && IsitCrouchStanding != false) {
			OutsideView.transform.animation.Play("crouch_run");
		}
		else if (IsitCrouchStanding) {
			OutsideView.transform.animation.Play("crouch_stand");
			((CapsuleCollider)OutsideView.GetComponent(typeof(CapsuleCollider))).height = 1.0f;
		}
		else if (IsitRunning && IsitCrouchStanding == false) {
			OutsideView.transform.animation.Play("run");
			((CapsuleCollider)OutsideView.GetComponent(typeof(CapsuleCollider))).height = 1.78f;
		}
		else if (IsitCrouchStanding == false && ((CapsuleCollider)OutsideView.GetComponent(typeof(CapsuleCollider))).height != 1.78f) {
			((CapsuleCollider)OutsideView.GetComponent(typeof(CapsuleCollider))).height = 1.78f;
			OutsideView.transform.animation.Play("stand");
		}
		// Other names get the weapon prefix. For example, weapon "W" with "fire" plays "W_fire".
		if (AnimationName != "run" && AnimationName != "crouch_stand" && AnimationName != "crouch_run" && AnimationName != "die") {
			AnimationName = WeaponName + "_" + AnimationName;
		}
		// Playing only when not already playing keeps repeated RPCs from restarting the clip.
		if (!OutsideView.transform.animation.IsPlaying(AnimationName)) {
			OutsideView.transform.animation.Play(AnimationName);
		}
		Transform weapon = ((CharacterObjects)OutsideView.GetComponent(typeof(CharacterObjects))).Weapons.transform.Find(WeaponName).transform;
		// The weapon's own clip plays only if that weapon has an Animation containing
		// WeaponMovement.
		if (weapon.animation && weapon.animation[WeaponMovement] && !weapon.animation.IsPlaying(WeaponMovement)) {
			weapon.animation.Play(WeaponMovement);
		}
	}

	/// <summary>
	/// Same pattern as WeaponSwitch: the named child under CharacterObjects.Weapons is enabled and
	/// all others are disabled.
	/// </summary>
	public virtual void CreateWeapon (string Name, bool Active) {
		Transform weapons = ((CharacterObjects)OutsideView.GetComponent(typeof(CharacterObjects))).Weapons.transform;
		for (int i = 0; i <= weapons.childCount - 1; i++) {
			if (weapons.GetChild(i).name == Name) {
				weapons.GetChild(i).gameObject.SetActive(true);
			}
			else {
				weapons.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Mixing transforms restrict these clips to both legs, so weapon clips can animate the upper
	/// body at the same time. crouch_run sits on layer 2, which takes priority over the layer-1 leg
	/// clips while it plays.
	/// </summary>
	public virtual void ManageAnimationsLayer () {
		Animation outsideAnimation = OutsideView.transform.animation;
		CharacterObjects characterObjects = (CharacterObjects)OutsideView.GetComponent(typeof(CharacterObjects));
		outsideAnimation["run"].AddMixingTransform(characterObjects.RightLeg);
		outsideAnimation["run"].AddMixingTransform(characterObjects.LeftLeg);
		outsideAnimation["run"].layer = 1;
		outsideAnimation["stand"].AddMixingTransform(characterObjects.RightLeg);
		outsideAnimation["stand"].AddMixingTransform(characterObjects.LeftLeg);
		outsideAnimation["stand"].layer = 1;
		outsideAnimation["crouch_run"].AddMixingTransform(characterObjects.RightLeg);
		outsideAnimation["crouch_run"].AddMixingTransform(characterObjects.LeftLeg);
		outsideAnimation["crouch_run"].layer = 2;
		outsideAnimation["crouch_stand"].AddMixingTransform(characterObjects.RightLeg);
		outsideAnimation["crouch_stand"].AddMixingTransform(characterObjects.LeftLeg);
		outsideAnimation["crouch_stand"].layer = 1;
	}

}
