/*
 * Keeps the match roster for a networked game and drives joining, leaving, map loading, spawning
 * and damage feedback through Unity's legacy networking and RPCs. The server registers itself with
 * the master server. Each join request reaches the server, which broadcasts it so that each peer
 * appends the same MPPlayer to PlayerList, and the joining peer instantiates its own player
 * object. After a map loads on the server, a buffered RPC marks the match loaded on current and
 * later clients, and clients then request scores. Spawn and damage calls go out to all peers, and
 * the owning peer moves its controller and updates its HUD.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplayerManager : MonoBehaviour
{
	/// <summary>
	/// Game type string passed to MasterServer.RegisterHost when the server starts.
	/// </summary>
	private string RegisterHostName = "Survival_WarV_1.2";
	private string MatchName = string.Empty;
	private string MatchPassword = string.Empty;
	/// <summary>
	/// These are defaults only: StartServer overwrites MaxPlayersCount, and NetworkPort is the port
	/// the server listens on.
	/// </summary>
	private int MaxPlayersCount = 32;
	private int NetworkPort = 1383;
	private string GroupNetworkPlayerName = "Multiplayer Manager";
	public int oldprefix;
	public bool IfMatchStarted;
	public string PlayerName = string.Empty;
	public GameObject PlayerManagerPrefab;
	/// <summary>
	/// Roster shared by every peer. Entries are added only in Client_AddPlayerToList, removed in
	/// Client_RemovePlayer or cleared on disconnect, and looked up by NetworkPlayer in GetMPPlayer.
	/// </summary>
	public UnityScript.Lang.Array PlayerList = new UnityScript.Lang.Array();
	public MapSettings CurrentMap;
	public MapSettings[] MapList;
	public bool MatchLoaded;
	public MPPlayer MyPlayer;
	public GameObject[] Spawnpoints;
	public GameObject MyPlayerObject;
	private string Message;
	private bool StartGame;
	public Texture2D StartGameButton;
	public virtual void Start()
	{
		// Random.Range on ints excludes the upper bound, so the suffix is 1 to 249, e.g. "Ann 17",
		// which makes two peers with the same stored name less likely to collide.
		PlayerName = PlayerPrefs.GetString("PlayerName") + " " + UnityEngine.Random.Range(1, 250);
		CurrentMap = MapList[0];
		((MenuManager)GameObject.Find("Main Camera").GetComponent(typeof(MenuManager))).MaxPlayersCount = CurrentMap.MaxPlayers - 1;
		// The manager survives level loads, so PlayerList, CurrentMap and MyPlayerObject stay
		// valid after the map scene replaces the menu.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public virtual void StartServer(string ServerName, string ServerPassword, int MaxPlayers)
	{
		MatchName = ServerName;
		MatchPassword = ServerPassword;
		MaxPlayersCount = MaxPlayers;
		// The true argument asks for NAT punchthrough; registration with the master server follows
		// immediately.
		Network.InitializeServer(MaxPlayersCount, NetworkPort, true);
		MasterServer.RegisterHost(RegisterHostName, MatchName, string.Empty);
	}

	public virtual void OnServerInitialized()
	{
		// The host joins itself with a direct call rather than an RPC, so its entry goes through
		// the same broadcast as any client's.
		Server_PlayerJoinRequest(PlayerName, Network.player);
	}

	public virtual void OnConnectedToServer()
	{
		// A client can only ask the server; the server then broadcasts the new entry to all peers.
		networkView.RPC("Server_PlayerJoinRequest", RPCMode.Server, PlayerName, Network.player);
	}

	public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		if (Application.loadedLevelName == "MainMenu")
		{
			GameObject.Find("StatusWindow").guiTexture.enabled = true;
			GameObject.Find("StatusText").guiText.text = "Failed to connect to server";
			GameObject.Find("StatusText").guiText.enabled = true;
			Invoke("HideMessage", 1.5f);
		}
	}

	public virtual void HideMessage()
	{
		GameObject.Find("StatusWindow").guiTexture.enabled = false;
		GameObject.Find("StatusText").guiText.enabled = false;
	}

	public virtual void OnPlayerConnected(NetworkPlayer player)
	{
		// Sends the existing roster and the current map name only to the newcomer, so its
		// PlayerList and CurrentMap match the other peers.
		foreach (MPPlayer pl in PlayerList){
			networkView.RPC("Client_AddPlayerToList", player, pl.PlayerName, pl.PlayerNetwork);
		}
		networkView.RPC("Client_GetMultiplayerMatchSettings", player, CurrentMap.MapName, string.Empty, string.Empty);
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer id)
	{
		networkView.RPC("Client_RemovePlayer", RPCMode.All, id);
		// Drops RPCs buffered by the departed player, so clients that join later don't replay
		// them.
		Network.RemoveRPCs(id);
	}

	public virtual void OnDisconnectedFromServer()
	{
		PlayerList.Clear();
	}
	
	[RPC]
	public virtual void Server_PlayerJoinRequest(string PlayerName, NetworkPlayer player)
	{
		// RPCMode.All also runs the method on the server itself.
		networkView.RPC("Client_AddPlayerToList", RPCMode.All, PlayerName, player);
	}
	
	[RPC]
	public virtual void Client_AddPlayerToList(string PlayerName, NetworkPlayer player)
	{
		// A repeated name gets the NetworkPlayer's string form appended. This keeps names
		// distinct, so the name-based lookups in Client_RemovePlayer and
		// Client_UpdatePlayerHealthAndAlive find the right player.
		foreach (MPPlayer pl in PlayerList)
		{
		if (pl.PlayerName == PlayerName)
				PlayerName = PlayerName + player;
		}
		MPPlayer newPlayer = new MPPlayer();
		newPlayer.PlayerName = PlayerName;
		newPlayer.PlayerNetwork = player;
		PlayerList.Add(newPlayer);
		// The prefab is renamed before instantiation because Unity names clones after their source
		// plus "(Clone)", and Client_RemovePlayer finds objects by that name.
		PlayerManagerPrefab.name = PlayerName;
		// Only the peer that owns the joining NetworkPlayer spawns the networked object in group
		// 5, so each player object is created once and replicated to the others.
		if (Network.player == player)
		{
			MyPlayer = newPlayer;
			GameObject playerObject = Network.Instantiate(PlayerManagerPrefab, Vector3.zero, Quaternion.identity, 5) as GameObject;
			playerObject.name = PlayerName;
			MyPlayerObject = playerObject;
		}
	}

	[RPC]
	public virtual void Client_RemovePlayer(NetworkPlayer player)
	{
		MPPlayer MainCheckPlayer = null;
		// Scans the whole list; if several entries matched, the last one found would be removed.
		foreach (MPPlayer CheckPlayer in PlayerList)
		{
			if (CheckPlayer.PlayerNetwork == player)
			{
				MainCheckPlayer = CheckPlayer;
			}
		}
		// A player who is not in the list is ignored.
		if (!(MainCheckPlayer == null))
		{
			UnityEngine.Object.Destroy(GameObject.Find(MainCheckPlayer.PlayerName + "(Clone)").gameObject);
			PlayerList.Remove(MainCheckPlayer);
		}
	}
	
	[RPC]
	public virtual void Client_GetMultiplayerMatchSettings(string map, string mode, string others)
	{
		// Only the map name is used, and an unknown name sets CurrentMap to null through GetMap.
		CurrentMap = GetMap(map);
	}

	/// <summary>
	/// Linear search by MapName that returns the first match, or null when there is none.
	/// </summary>
	public virtual MapSettings GetMap(string name)
	{
		MapSettings RetMap = null;
		foreach (MapSettings map in MapList)
		{
			if (map.MapName == name)
			{
				RetMap = map;
				break;
			}
		}
		return RetMap;
	}
	[RPC]
	public virtual void Client_LoadMultiplayerMap(string map, int prefix)
	{
		Application.LoadLevel(map);
	}

	/// <summary>
	/// Finds the manager by the object name "Multiplayer Manager" and returns the roster entry for
	/// the given NetworkPlayer, or null if there is none.
	/// </summary>
	public static MPPlayer GetMPPlayer(NetworkPlayer player)
	{
		MultiplayerManager multiplayerManager = (MultiplayerManager)GameObject.Find("Multiplayer Manager").GetComponent(typeof(MultiplayerManager));
		foreach (MPPlayer MP in multiplayerManager.PlayerList)
		{
			if (MP.PlayerNetwork == player)
			{
				return MP;
			}
		}
		return null;
	}

	public virtual void OnLevelWasLoaded()
	{
		// Only the server reacts, and only when the loaded level is the current map's load name.
		// AllBuffered stores the call, so clients that connect later also receive it.
		if (Application.loadedLevelName == CurrentMap.MapLoadName && Network.isServer)
		{
			MatchLoaded = true;
			Spawnpoints = GameObject.FindGameObjectsWithTag("spawnpoint");
			networkView.RPC("Client_ServerLoaded", RPCMode.AllBuffered, IfMatchStarted);
		}
	}
	
	[RPC]
	public virtual void Client_ServerLoaded(bool started)
	{
		MatchLoaded = true;
		IfMatchStarted = started;
		// Clients, not the server, ask every other peer for scores, and each receiver replies with
		// a Scores RPC from its own player object.
		if (!Network.isServer)
			networkView.RPC("SendAMessage", RPCMode.Others, "GiveMeTheScores");
	}
	
	[RPC]
	public virtual void SendAMessage(string Text)
	{
		Message = Text;
		// Any other text is only stored in Message.
		if (Text == "GiveMeTheScores")
		{
			MyPlayerObject.networkView.RPC("Scores", RPCMode.All,
((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerName,
((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerKills,
((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).thisplayer.PlayerDeaths,
string.Empty);
		}
	}

	public virtual void OnGUI()
	{
		// Shows the spawn button while the local player is dead, the match is loaded, StartGame is
		// false and the menu scene is not active.
		if (!MyPlayer.PlayerIsAlive && MatchLoaded && !StartGame && Application.loadedLevelName != "MainMenu")
			SpawnMenu();
	}

	public virtual void SpawnMenu()
	{
		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 100), StartGameButton))
			networkView.RPC("Server_SpawnPlayer", RPCMode.Server, Network.player);
	}
	
	[RPC]
	public virtual void Server_SpawnPlayer(NetworkPlayer player)
	{
		// The int Range excludes its upper bound, so with 4 spawn points the selector runs 1 to 4
		// and points at objects named spawnpoint1 to spawnpoint4. Each horizontal axis also gets
		// an integer offset of -2 to 2.
		int SpawnpointSelector = UnityEngine.Random.Range(1, Spawnpoints.Length + 1);
		networkView.RPC
("Client_SpawnPlayer", RPCMode.All, player, GameObject.Find("spawnpoint" +
SpawnpointSelector).transform.position+new Vector3(UnityEngine.Random.Range(-2, 3), 0, UnityEngine.Random.Range(-2, 3)),
GameObject.Find("spawnpoint" +
SpawnpointSelector).transform.rotation);
	}
	
	[RPC]
	public virtual void Client_SpawnPlayer(NetworkPlayer player, Vector3 position, Quaternion rotation)
	{
		// Every peer marks the player alive at full health.
		GetMPPlayer(player).PlayerIsAlive = true;
		GetMPPlayer(player).PlayerHealth = 100;
		// The spawned player's own peer sets its health text, moves its controller and announces
		// itself alive to everyone.
		if (player == MyPlayer.PlayerNetwork)
		{
			GameObject.Find("Player_Health").guiText.text = "100";
			((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).ControllerTransform.position = position;
			((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).ControllerTransform.rotation = rotation;
			((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).networkView.RPC
("Client_PlayerAlive", RPCMode.All);
		}
		else if (MyPlayer.PlayerIsAlive)
			((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).networkView.RPC
("Client_PlayerAlive", RPCMode.Others);
	}
	[RPC]
	public virtual void Client_UpdatePlayerHealthAndAlive(string DamageName, NetworkPlayer targetplayer, bool IsAlive, int
CurrentHealth, Vector3 Direction)
	{
		MPPlayer target = GetMPPlayer(targetplayer);
		target.PlayerIsAlive = IsAlive;
		target.PlayerHealth = CurrentHealth;
		// Players are matched by name, which Client_AddPlayerToList keeps distinct. Only the hit
		// player's own peer updates the health text and plays the hit reaction.
		if (MyPlayer.PlayerName == target.PlayerName)
		{
			GameObject.Find("Player_Health").guiText.text = target.PlayerHealth.ToString();
			StartCoroutine_Auto(GetDamage(DamageName, Direction));
		}
	}

	public virtual System.Collections.IEnumerator GetDamage(string DamageName, Vector3 Direction)
	{
		// Grenade knockback lasts TimeThrowBack seconds converted to frames at speed 10. With a
		// deltaTime of 0.02 that is 25 frames, while bullets and knives use a fixed 2 and 2.
		float SpeedFrontOrBack = 10f;
		float TimeThrowBack = 0.5f;
		Soilder_1Movments movments = (Soilder_1Movments)((Soilder_1Manager)MyPlayerObject.GetComponent(typeof(Soilder_1Manager))).ControllerTransform.GetComponent(typeof(Soilder_1Movments));
		if (DamageName == "Bullet" || DamageName == "Knife")
		{
			// Bullets and knives don't interrupt reload or weapon raise and lower movements, but a
			// grenade always switches to the hit state.
			if (movments.Movement != movments.Reload && movments.Movement != movments.WeaponUp && movments.Movement != movments.WeaponDown)
				movments.Movement = movments.Hited;
			movments.Hitting = true;
			movments.TimeThrowBack = 2;
			movments.SpeedFrontOrBack = 2;
			movments.Direction = Direction;
		}
		else if (DamageName == "Grenade")

		{
			movments.Movement = movments.Hited;
			movments.Hitting = true;
			movments.TimeThrowBack = (int)(TimeThrowBack / Time.deltaTime);
			movments.SpeedFrontOrBack = (int)SpeedFrontOrBack;
			movments.Direction = Direction;
		}
		// The blood overlay is shown for 0.2 seconds.
		GameObject.Find("Blood_Screen").guiTexture.enabled = true;
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("Blood_Screen").guiTexture.enabled = false;
	}
}
