/*
 * Drives the local player's soldier: each frame Update reads input, fires or reloads the selected
 * weapon, moves the character controller, and plays and broadcasts the current animation. Weapon
 * stats live in parallel arrays indexed by the slot number that SwitchWeapons.Selected_Weapon
 * holds (1 knife, 2 P22, 3 L85A1, 4 grenade), and CharPlayerName holds that slot's name, which is
 * also the name of the active child under WeaponsHandel. The string field Movement is both the
 * animation clip to play and a state: while it is WeaponUp, WeaponDown or Reload, shooting and
 * manual reload are blocked until the clip stops and Update resets it to Stand. Damage goes to
 * other players through Soilder_1Manager.GetDamage, and sounds and animations reach other clients
 * through RPCs on the parent's networkView.
 */
using UnityEngine;
using System.Collections;
using System;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Soilder_1Movments : MonoBehaviour
{
	
	/// <summary>
	/// Parent of one child per weapon, each named like the matching ListWeapponNemes entry;
	/// StartWeapon activates only the matching child.
	/// </summary>
	public Transform WeaponsHandel;
	public Transform Grenade;
	public int GrenadeCount;
	public Transform Smoke;
	public Transform BulletSight;
	public Transform SoilderBlood;
	public float speed;
	public float jumpSpeed;
	public float gravity;
	public string Movement;
	public bool Hitting;
	public bool StopMovement;
	/// <summary>
	/// The four ListWeappon arrays are parallel and indexed by weapon slot; Awake fills only slots
	/// 1 to 4, and only slots 2 and 3 have bullets and stores.
	/// </summary>
	public Array ListWeapponNemes;
	public Array ListWeapponDamage;
	/// <summary>
	/// Rounds left in the current magazine per slot; ListWeapponStore counts spare magazines, and
	/// the HUD shows them as "store/bullets".
	/// </summary>
	public Array ListWeapponBullets;
	public Array ListWeapponStore;
	public string CharPlayerName;
	public int Damage;
	public int HeadDamage;
	/// <summary>
	/// Full magazine sizes, copied in Awake; Reloading refills ListWeapponBullets from these and
	/// only reloads when the magazine is below them.
	/// </summary>
	public Array ListWeapponBulletsOrginal;
	public Array ListWeapponStoreOrginal;
	public int GrenadeCountOrginal;
	/// <summary>
	/// ImRuning and ImCrouchStanding are sent with every ChangeAnimation RPC so other clients can
	/// mirror the pose.
	/// </summary>
	public bool ImRuning;
	public bool ImCrouchStanding;
	/// <summary>
	/// Yaw multiplier for Mouse X in Moving; the scope drops it from 10 to 2.
	/// </summary>
	public int sensitivityX;
	private Vector3 moveDirection;
	private Camera HeadCamera;
	private Transform RightHand;
	private Transform LeftHand;
	private Transform Head;
	public string Stand;
	public string Run;
	public string Shoot;
	public string Jump;
	public string Reload;
	public string WeaponUp;
	public string WeaponDown;
	public string Hited;
	public string Died;
	private Vector2 ScrollLobby;
	private bool ShowGUI;
	public Texture2D PlayersNames;
	public Texture2D KillsTimes;
	public Texture2D DeathesTimes;
	private string WeaponAnimation;
	/// <summary>
	/// FireRate and KnifeRate hold the earliest Time.time at which the next rifle shot or knife
	/// strike may land.
	/// </summary>
	private float FireRate;
	private float KnifeRate;
	/// <summary>
	/// GotHit moves the player one knockback step per frame while this counter is above zero,
	/// decrementing it each time.
	/// </summary>
	public int TimeThrowBack;
	public int SpeedFrontOrBack;
	public Vector3 Direction;
	private bool RePlaySound;
	/// <summary>
	/// Local Y saved when crouching starts, restored when the player stands back up.
	/// </summary>
	private float PlayerY;
	/// <summary>
	/// Full standing height of the CharacterController; crouching halves it to 1 and the stand-up
	/// checks compare against it.
	/// </summary>
	private float HeightOFController;
	/// <summary>
	/// Set when crouch is released so Moving raises the player a little each frame until full
	/// height is reached.
	/// </summary>
	private bool Crouch;
	
	public Soilder_1Movments() 
	{
		ListWeapponNemes = new Array();
		ListWeapponDamage = new Array();
		ListWeapponBullets = new Array();
		ListWeapponStore = new Array();
		CharPlayerName = string.Empty;
		ListWeapponBulletsOrginal = new Array();
		ListWeapponStoreOrginal = new Array();
		HeightOFController = 2f;
		GrenadeCount = 3;
		speed = 6;
		jumpSpeed = 20f;
		gravity = 20f;
		// Movement starts as "stand", the same value as Stand, so the first frame plays the idle
		// clip.
		Movement = "stand";
		Damage = 15;
		HeadDamage = 100;
		GrenadeCountOrginal = 3;
		sensitivityX = 10;
		moveDirection = Vector3.zero;
		Stand = "stand";
		Run = "run";
		Shoot = "shoot";
		Jump = string.Empty;
		Reload = "reload";
		WeaponUp = "up";
		WeaponDown = "down";
		Hited = "hit";
		Died = "die";
		WeaponAnimation = string.Empty;
	}
	
	public virtual void Awake()
	{
		// Slot numbers here must match SwitchWeapons.Selected_Weapon, because every lookup indexes
		// these arrays by that value.
		this.ListWeapponNemes[1] = "Knife";
		this.ListWeapponDamage[1] = 20;
		this.ListWeapponNemes[2] = "P22";
		this.ListWeapponDamage[2] = 15;
		this.ListWeapponBullets[2] = 12;
		this.ListWeapponStore[2] = 10;
		this.ListWeapponBulletsOrginal[2] = this.ListWeapponBullets[2];
		this.ListWeapponStoreOrginal[2] = this.ListWeapponStore[2];
		this.ListWeapponNemes[3] = "L85A1";
		this.ListWeapponDamage[3] = 15;
		this.ListWeapponBullets[3] = 30;
		this.ListWeapponStore[3] = 10;
		this.ListWeapponBulletsOrginal[3] = this.ListWeapponBullets[3];
		this.ListWeapponStoreOrginal[3] = this.ListWeapponStore[3];
		this.ListWeapponNemes[4] = "Grenade";
		this.ListWeapponDamage[4] = 100;
		this.GrenadeCount = 3;
		// Saved so a respawn or reset can restore the starting grenade count.
		this.GrenadeCountOrginal = this.GrenadeCount;
		// The main menu has no Blood_Screen, so sizing is only done in game levels.
		if (Application.loadedLevelName != "MainMenu")
		{
			// Sizes the overlay to the screen and shifts it by half its size so it is centred; on
			// 800x600 the inset becomes x -400, y -300, width 800, height 600 (odd widths round
			// down in the integer halving).
			Rect WidthInset = GameObject.Find("Blood_Screen").guiTexture.pixelInset;
			WidthInset.width = Screen.width;
			GameObject.Find("Blood_Screen").guiTexture.pixelInset = WidthInset;
			Rect HeightInset = GameObject.Find("Blood_Screen").guiTexture.pixelInset;
			HeightInset.height = Screen.height;
			GameObject.Find("Blood_Screen").guiTexture.pixelInset = HeightInset;
			Rect XInset = GameObject.Find("Blood_Screen").guiTexture.pixelInset;
			XInset.x = Screen.width / 2 * -1;
			GameObject.Find("Blood_Screen").guiTexture.pixelInset = XInset;
			Rect YInset = GameObject.Find("Blood_Screen").guiTexture.pixelInset;
			YInset.y = Screen.height / 2 * -1;
			GameObject.Find("Blood_Screen").guiTexture.pixelInset = YInset;
		}
	}
	
	public virtual void OnGUI()
	{
		// Scoreboard is drawn only while Tab is held, as toggled in Update.
		if (this.ShowGUI)
		{
			GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Box");
			this.ScrollLobby = GUILayout.BeginScrollView(this.ScrollLobby, GUILayout.Width(Screen.width));
			// Kills column sits at the midpoint of the width less 50, Deaths near the right edge;
			// at a width of 850, NamePos is 400 and the Deaths heading lands at 680.
			int NamePos = (Screen.width - 50) / 2;
			GUI.Label(new Rect(50, 0, 130, 60), "Players Names");
			GUI.Label(new Rect(NamePos, 0, 100, 60), "Kills");
			GUI.Label(new Rect(NamePos * 2 - 120, 0, 100, 60), "Deaths");
			// Row offset: each player row is 30 pixels below the last, starting under the
			// headings.
			int i = 30;
			foreach (MPPlayer player in GameObject.Find("Multiplayer Manager").GetComponent<MultiplayerManager>().PlayerList)
			{
				// The local player's own row is tinted yellow.
				if (player.PlayerNetwork == Network.player)
					GUI.color = Color.yellow;
				else 
					GUI.color = Color.white;
				GUI.Box(new Rect(40, i + 10, Screen.width - 80, 30), string.Empty);
				GUI.Label(new Rect(50, i + 15, 100, 50), player.PlayerName);
				GUI.Label(new Rect(NamePos + 10, i + 15, 100, 50), (player.PlayerKills).ToString());
				GUI.Label(new Rect(NamePos * 2 - 100, i + 15, 100, 50), (player.PlayerDeaths).ToString());
				i += 30;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}
	
	public virtual void Update()
	{
		// Input and movement are skipped in the main menu and while GamePlay.StopGame is set, but
		// hit recovery and animation syncing below still run.
		if (Application.loadedLevelName != "MainMenu" && !GameObject.Find("SceneCamera").GetComponent<GamePlay>().StopGame)
		{
			if (Input.GetKeyDown(KeyCode.Tab))
				this.ShowGUI = true;
			else 
				if (Input.GetKeyUp(KeyCode.Tab))
					this.ShowGUI = false;
			// Shoot, reload and weapon up/down are one-shot clips; once the clip ends, Movement
			// falls back to Stand, which unblocks shooting and reloading.
			if (!WeaponsHandel.Find(this.CharPlayerName).animation.isPlaying)
				this.Movement = this.Stand;
			// Input is locked while being knocked back or while a weapon switch or reload clip is
			// playing.
			if (!this.Hitting && this.Movement != this.WeaponUp && this.Movement != this.WeaponDown && this.Movement != this.Reload)
			{
				this.Shooting();
				// Manual reload applies only to the two firearm slots and needs at least one spare
				// magazine.
				if (Input.GetKeyDown(KeyCode.R))
					if (WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon == 2 || WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon == 3)
						if (System.Convert.ToInt32(ListWeapponStore[WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]) > 0)
							this.Reloading();
			}
			this.Moving();
		}
		if (this.Hitting)
			this.GotHit();
		// Only when the active weapon child exists is its clip played and the state sent to other
		// clients, every frame.
		if (WeaponsHandel.transform.Find(this.CharPlayerName))
		{
			WeaponsHandel.transform.Find(this.CharPlayerName).animation.Play(this.Movement);
			if (this.Movement == this.Shoot)
				this.WeaponAnimation = "shoot";
			else 
				this.WeaponAnimation = "stand";
			this.transform.parent.networkView.RPC("ChangeAnimation", RPCMode.Others, this.Movement, this.CharPlayerName, this.WeaponAnimation, this.ImRuning, this.ImCrouchStanding);
		}
	}
	
	public virtual void Shooting()
	{
		// Right-click release toggles the L85A1 scope; the scope texture's enabled flag is the
		// toggle's state.
		if (Input.GetMouseButtonUp(1) && object.Equals(this.CharPlayerName, this.ListWeapponNemes[3]))
		{
			if (!this.transform.parent.Find("SniperScope").GetComponent<GUITexture>().enabled)
			{
				// Zoomed in: lower look sensitivity, full-screen scope texture, hidden crosshair,
				// weapon raised to y 0 and field of view narrowed to 30.
				this.sensitivityX = 2;
				this.transform.Find("MainCamera").GetComponent<MouseLook>().sensitivityY = 2;
				WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay("zoom");
				Rect ScopeWidthInset = this.transform.parent.transform.Find("SniperScope").guiTexture.pixelInset;
				ScopeWidthInset.width = Screen.width;
				this.transform.parent.transform.Find("SniperScope").guiTexture.pixelInset = ScopeWidthInset;
				Rect ScopeHeightInset = this.transform.parent.transform.Find("SniperScope").guiTexture.pixelInset;
				ScopeHeightInset.height = Screen.height;
				this.transform.parent.transform.Find("SniperScope").guiTexture.pixelInset = ScopeHeightInset;
				this.transform.parent.transform.Find("SniperScope").guiTexture.enabled = true;
				GameObject.Find("Cursor").guiTexture.enabled = false;
				Vector3 WeaponPosition = WeaponsHandel.transform.Find(this.CharPlayerName).localPosition;
				WeaponPosition.y = 0;
				WeaponsHandel.transform.Find(this.CharPlayerName).localPosition = WeaponPosition;
				this.transform.Find("MainCamera").camera.fieldOfView = 30;
			}
			else 
			{
				// Zoomed out: restores sensitivity 10/15, the crosshair, weapon y -1.9 and field
				// of view 60; Reloading applies the same values.
				this.sensitivityX = 10;
				this.transform.Find("MainCamera").GetComponent<MouseLook>().sensitivityY = 15;
				this.transform.parent.transform.Find("SniperScope").guiTexture.enabled = false;
				GameObject.Find("Cursor").guiTexture.enabled = true;
				Vector3 WeaponPosition = WeaponsHandel.transform.Find(this.CharPlayerName).localPosition;
				WeaponPosition.y = -1.9f;
				WeaponsHandel.transform.Find(this.CharPlayerName).localPosition = WeaponPosition;
				this.transform.Find("MainCamera").camera.fieldOfView = 60;
			}
		}
		// Knife: holding the button keeps striking, but KnifeRate lets at most one strike every
		// 0.2 seconds reach KillByKnife.
		if (Input.GetMouseButton(0) && object.Equals(this.CharPlayerName, this.ListWeapponNemes[1]) && this.Movement != this.Shoot)
		{
			this.Movement = this.Shoot;
			if (!(Time.time <= this.KnifeRate))
			{
				this.KnifeRate = Time.time + .2f;
				this.KillByKnife();
			}
		}
		else 
			if (Input.GetMouseButtonDown(0) && object.Equals(this.CharPlayerName, this.ListWeapponNemes[2]) && this.Movement != this.Shoot)
				if (System.Convert.ToInt32(ListWeapponBullets[2]) > 0)
				{
					this.Movement = this.Shoot;
					ListWeapponBullets[2] = System.Convert.ToInt32(ListWeapponBullets[2]) - 1;
					GameObject.Find("Bullets").guiText.text =
						System.Convert.ToString(ListWeapponStore[2]) + "/" + System.Convert.ToString(ListWeapponBullets[2]);
					this.StartFire();
				}
				else 
					if (System.Convert.ToInt32(ListWeapponStore[2]) > 0)
						this.Reloading();
					else 
						WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay("dryfire");
			else 
				if (Input.GetMouseButton(0) && object.Equals(this.CharPlayerName, this.ListWeapponNemes[3]))
				{
					if (System.Convert.ToInt32(ListWeapponBullets[3]) > 0)
					{
						this.Movement = this.Shoot;
						if (!(Time.time <= this.FireRate))
						{
							ListWeapponBullets[3] = System.Convert.ToInt32(ListWeapponBullets[3]) - 1;
							GameObject.Find("Bullets").guiText.text =
								System.Convert.ToString(ListWeapponStore[3]) + "/" + System.Convert.ToString(ListWeapponBullets[3]);
							this.FireRate = Time.time + .2f;
							this.StartFire();
						}
					}
					else 
						if (System.Convert.ToInt32(ListWeapponStore[3]) > 0)
							this.Reloading();
						else 
							if (!WeaponsHandel.transform.Find(this.CharPlayerName).audio.isPlaying)
								WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay("dryfire");
				}
				else 
					if (Input.GetMouseButtonUp(0) && object.Equals(this.CharPlayerName, this.ListWeapponNemes[4]) && this.Movement != this.Shoot)
					{
						this.Movement = this.Shoot;
						this.StartCoroutine(this.ThrowGrenade());
					}
	}
	
	public virtual IEnumerator ThrowGrenade()
	{
		// Short delay before the grenade spawns.
		yield return new WaitForSeconds(.3f);
		// Spawned over the network at the camera's ShootPointer and pushed forward with a force of
		// 600.
		Transform nGrenade = (Transform) Network.Instantiate(this.Grenade, this.transform.Find("MainCamera").transform.Find("ShootPointer").transform.position, Quaternion.identity, 0);
		nGrenade.rigidbody.AddForce(this.transform.Find("MainCamera").transform.Find("ShootPointer").transform.forward * 600);
		((GrenadeExplosion)  nGrenade.GetComponent(typeof(GrenadeExplosion))).ThrowingName = ((Soilder_1Manager)  this.transform.parent.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerName;
		WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.Shoot);
		this.GrenadeCount--;
		GameObject.Find("GrenadeNum").guiText.text = System.Convert.ToString(this.GrenadeCount);
		// With no grenades left, the player is switched to the rifle in slot 3.
		if (GrenadeCount <= 0)
			this.StartWeapon(3);
	}
	
	public virtual void KillByKnife()
	{
		// Plays the swing locally and asks other clients to play the sound named weapon name plus
		// "_" plus Movement, for example "Knife_shoot".
		WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.Shoot);
		this.transform.parent.networkView.RPC("CharacterAudioPlay", RPCMode.Others, this.CharPlayerName + "_"
														 + this.Movement);
		Vector3 Direction = GameObject.Find("ShootPointer").transform.TransformDirection(Vector3.forward);
		RaycastHit hit = new RaycastHit();
		// The knife reaches only 0.3 units and only damages colliders tagged Player.
		if (Physics.Raycast(GameObject.Find("ShootPointer").transform.position, Direction, out hit, .3f) && hit.collider.tag == "Player")
		{
			((Soilder_1Manager) hit.collider.transform.parent.GetComponent(typeof(Soilder_1Manager))).GetDamage("Knife", this.Damage, Direction, ((Soilder_1Manager) this.transform.parent.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerName);
			UnityEngine.Object.Instantiate(this.SoilderBlood, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
		}
	}
	
	/// <summary>
	/// Hitscan shot: a 100-unit ray from the global ShootPointer object decides what was hit.
	/// </summary>
	public virtual void StartFire()
	{
		WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.Shoot);
		this.transform.parent.networkView.RPC("CharacterAudioPlay", RPCMode.Others, this.CharPlayerName + "_"
														 + this.Movement);
		Vector3 Direction = GameObject.Find("ShootPointer").transform.TransformDirection(Vector3.forward);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(GameObject.Find("ShootPointer").transform.position, Direction, out hit, 100))
			if (hit.collider.tag != "Player")
			{
				Network.Instantiate(this.Smoke, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), 0);
				Network.Instantiate(this.BulletSight, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal), 0);
			}
			else 
			{
				// Head colliders reach their player through ConnecterObjects.FullPlayer and add
				// HeadDamage; with the defaults that is 15 + 100 = 115.
				if (hit.collider.name == "CharacterHead")
					((Soilder_1Manager) ((ConnecterObjects) hit.collider.GetComponent(typeof(ConnecterObjects))).FullPlayer.GetComponent(typeof(Soilder_1Manager))).GetDamage("Bullet", this.Damage + this.HeadDamage, Direction, ((Soilder_1Manager) this.transform.parent.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerName);
				else 
					((Soilder_1Manager) hit.collider.transform.parent.GetComponent(typeof(Soilder_1Manager))).GetDamage("Bullet", this.Damage, Direction, ((Soilder_1Manager) this.transform.parent.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerName);
				// Blood is spawned with a local Instantiate, unlike the networked smoke and marks.
				UnityEngine.Object.Instantiate(this.SoilderBlood, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
			}
	}
	
	/// <summary>
	/// A reload uses up one spare magazine and refills the current one fully, dropping any rounds
	/// left; an L85A1 at 12/30 with 10 stores becomes 30 rounds and 9 stores, shown as "9/30".
	/// </summary>
	public virtual void Reloading()
	{
		if (System.Convert.ToInt32(ListWeapponBullets[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]) < System.Convert.ToInt32(ListWeapponBulletsOrginal[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]))
		{
			// Reloading while scoped first drops the scope and restores normal view settings.
			if (this.transform.parent.Find("SniperScope").GetComponent<GUITexture>().enabled)
			{
				this.transform.parent.Find("SniperScope").guiTexture.enabled = false;
				this.transform.parent.Find("Cursor").guiTexture.enabled = true;
				Vector3 WeaponPosition = WeaponsHandel.transform.Find(this.CharPlayerName).localPosition;
				WeaponPosition.y = -1.9f;
				WeaponsHandel.transform.Find(this.CharPlayerName).localPosition = WeaponPosition;
				this.transform.Find("MainCamera").camera.fieldOfView = 60;
				this.sensitivityX = 10;
				this.transform.Find("MainCamera").GetComponent<MouseLook>().sensitivityY = 15;
			}
			// The Reload state blocks shooting and manual reload in Update until the reload clip
			// finishes.
			this.Movement = this.Reload;
			this.transform.parent.networkView.RPC("CharacterAudioPlay", RPCMode.Others, this.CharPlayerName + "_"
															 + this.Movement);
			WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.Reload);
			ListWeapponStore[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon] = 
				System.Convert.ToInt32(ListWeapponStore[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]) - 1;
			ListWeapponBullets[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon] = ListWeapponBulletsOrginal[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon];
			GameObject.Find("Bullets").guiText.text =
				System.Convert.ToString(ListWeapponStore[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]) + "/" + System.Convert.ToString(ListWeapponBullets[this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon]);
		}
	}
	
	public virtual void GotHit()
	{
		// Knockback runs one step per frame along Direction, scaled by SpeedFrontOrBack; the hit
		// sound plays once per hit, guarded by RePlaySound.
		if (this.TimeThrowBack > 0)
		{
			CharacterController controller = (CharacterController) this.transform.GetComponent(typeof(CharacterController));
			controller.Move(this.Direction * Time.deltaTime * this.SpeedFrontOrBack);
			this.TimeThrowBack--;
			if (!this.RePlaySound)
			{
				this.RePlaySound = true;
				WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay("hit");
			}
		}
		else 
			if (this.Hitting && !(WeaponsHandel.transform.Find(this.CharPlayerName).animation[this.Movement].time <= WeaponsHandel.transform.Find(this.CharPlayerName).animation[this.Movement].length - 0.02f))
			{
				this.Hitting = false;
				this.RePlaySound = false;
			}
	}
	
	/// <summary>
	/// Makes the weapon in a slot current: selects it, shows only its model, sets Damage from the
	/// table and plays its raise clip.
	/// </summary>
	public virtual void StartWeapon( int WeaponIndex)
	{
		this.WeaponsHandel.GetComponent<SwitchWeapons>().Selected_Weapon = WeaponIndex;
		this.CharPlayerName = (string) this.ListWeapponNemes[WeaponIndex];
		for (int i = 0; i <= WeaponsHandel.transform.childCount - 1; i++)
			if (WeaponsHandel.transform.GetChild(i).name == this.CharPlayerName)
				WeaponsHandel.transform.GetChild(i).gameObject.SetActive(true);
			else 
				WeaponsHandel.transform.GetChild(i).gameObject.SetActive(false);
		this.Damage = System.Convert.ToInt32(this.ListWeapponDamage[WeaponIndex]);
		// The WeaponUp state blocks firing until the raise clip ends.
		this.Movement = this.WeaponUp;
		WeaponsHandel.transform.Find(this.CharPlayerName).animation.Play(this.Movement);
		WeaponsHandel.GetComponent<SwitchWeapons>().GUIChangeWeapons(WeaponIndex);
		WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.WeaponUp);
	}
	
	public virtual void MoveAfterHit(float Speed, float MovingTime)
	{
		// While MovingTime is positive, pushes the controller backwards along the player's facing
		// by Speed per second for this frame.
		if (!(MovingTime <= 0))
		{
			MovingTime -= .2f;
			CharacterController controller = (CharacterController) this.transform.GetComponent(typeof(CharacterController));
			controller.Move(-this.transform.forward * Time.deltaTime * Speed);
		}
	}
	
	public virtual void Moving()
	{
		bool IstheSuicide = false;
		// Falling below y -10 counts as suicide: 200 damage is applied and the rest of movement is
		// skipped this frame.
		if (this.transform.position.y < -10)
		{
			((Soilder_1Manager) this.transform.parent.GetComponent(typeof(Soilder_1Manager))).GetDamage("KillesSelf", 200, this.transform.position, "KillesSelf");
			IstheSuicide = true;
		}
		if (!IstheSuicide)
		{
			CharacterController controller = (CharacterController) this.GetComponent(typeof(CharacterController));
			// Input only steers on the ground; in the air the last horizontal velocity is kept and
			// only gravity changes it.
			if (controller.isGrounded)
			{
				moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				moveDirection = this.transform.TransformDirection(moveDirection);
				moveDirection *= speed;
				if (Input.GetButtonDown("Jump"))
				{
					moveDirection.y = jumpSpeed;
					// Jumping from a crouch snaps straight back to standing height and speed
					// rather than rising gradually.
					if (this.ImCrouchStanding)
					{
						Vector3 StandPosition = this.transform.localPosition;
						StandPosition.y = this.PlayerY;
						this.transform.localPosition = StandPosition;
						controller.height = this.HeightOFController;
						controller.slopeLimit = 80;
						this.Crouch = false;
						speed = 6;
						this.ImCrouchStanding = false;
					}
				}
				// Crouch starts only from full height: the controller shrinks to 1, slope limit
				// drops to 10 and speed halves to 3.
				if (Input.GetKeyDown(KeyCode.LeftControl) && controller.height == this.HeightOFController)
				{
					this.PlayerY = this.transform.localPosition.y;
					controller.height = 1;
					controller.slopeLimit = 10;
					speed = 3;
					this.ImCrouchStanding = true;
				}
			}
			// Releasing crouch starts the gradual rise below instead of snapping back.
			if (Input.GetKeyUp(KeyCode.LeftControl) && !(controller.height >= this.HeightOFController))
				this.Crouch = true;
			// Each frame adds 0.1 to the height and 0.08 to Y, so rising from 1 to 2 takes roughly
			// ten frames, after which the saved Y and standing values are restored.
			if (this.Crouch)
				if (!(controller.height >= this.HeightOFController))
				{
					controller.height = controller.height + 0.1f;
					Vector3 RisePosition = this.transform.localPosition;
					RisePosition.y = RisePosition.y + 0.08f;
					this.transform.localPosition = RisePosition;
				}
				else 
				{
					Vector3 StandPosition = this.transform.localPosition;
					StandPosition.y = this.PlayerY;
					this.transform.localPosition = StandPosition;
					controller.height = this.HeightOFController;
					controller.slopeLimit = 80;
					this.Crouch = false;
					speed = 6;
					this.ImCrouchStanding = false;
				}
			// Gravity builds downward velocity every frame, grounded or not, before the move is
			// applied.
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
			if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
			{
				// Running starts only from the idle state on the ground, which also plays and
				// broadcasts the run sound once per start.
				if (this.Movement == this.Stand && controller.isGrounded)
				{
					if (this.Movement != this.WeaponUp && this.Movement != this.WeaponDown && this.Movement != this.Reload)
						this.Movement = this.Run;
					WeaponsHandel.transform.Find(this.CharPlayerName).GetComponent<WeaponsSounds>().AudioPlay(this.Run);
					this.transform.parent.networkView.RPC("CharacterAudioPlay", RPCMode.Others, this.CharPlayerName + "_"
																	 + this.Run);
				}
				this.ImRuning = true;
			}
			else 
				if (this.ImRuning)
					this.ImRuning = false;
			// Horizontal mouse movement turns the whole body, scaled by sensitivityX, which the
			// scope lowers.
			this.transform.Rotate(0, Input.GetAxis("Mouse X") * this.sensitivityX, 0);
			GameObject.Find("MainCamera").transform.Rotate(0, 0, 0);
		}
	}
}
