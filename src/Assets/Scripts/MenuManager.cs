using UnityEngine;

[System.Serializable]
public class MenuManager : MonoBehaviour {
 /// <summary>
 /// Host type string for the master server; RequestHostList only returns hosts registered under
 /// this exact text.
 /// </summary>
 string RegisterHostName = "Survival_WarV_1.2";
  public AudioClip MenuButton;
 public Arabic_Language ArabicLanguage = new Arabic_Language();
 public string CurrentMenu;
 public string MatchName = string.Empty;
 public string MatchPassword = string.Empty;
 public int MaxPlayersCount = 32;
  public Vector2 ScrollLobby;
 /// <summary>
 /// Must equal the name of the GameObject that carries MultiplayerManager and NetworkView.
 /// </summary>
 string GroupNetworkPlayerName = "Multiplayer Manager";
 int NetworkPort = 1383;
 string iptemp = "127.0.0.1";
  public Font Fonts;

  public Vector2 ScrollGames = new Vector2();

    public virtual void Start () {
        // Center background image for all resolution
        Rect Inset = GameObject.Find("Background").guiTexture.pixelInset;
        // The inset is sized to the screen and shifted back by half; 1280x720 gives x -640, y
        // -360, width 1280, height 720.
        Inset.width = Screen.width;
        GameObject.Find("Background").guiTexture.pixelInset = Inset;

        // Center background image for all resolution
        Inset = GameObject.Find("Background").guiTexture.pixelInset;
        Inset.height = Screen.height;
        GameObject.Find("Background").guiTexture.pixelInset = Inset;

        // Center background image for all resolution
        Inset = GameObject.Find("Background").guiTexture.pixelInset;
        // Integer division: a width of 1025 gives x -512, so the odd pixel falls on the right.
        Inset.x = Screen.width / 2 * (-1);
        GameObject.Find("Background").guiTexture.pixelInset = Inset;

        // Center background image for all resolution
        Inset = GameObject.Find("Background").guiTexture.pixelInset;
        Inset.y = Screen.height / 2 * (-1);
        GameObject.Find("Background").guiTexture.pixelInset = Inset;

        // The status window and text stay hidden until a connect attempt shows them.
        GameObject.Find("StatusWindow").guiTexture.enabled = false;

        GameObject.Find("StatusText").guiText.enabled = false;

        // Player roots survive scene loads, so on return to the menu any leftover Client objects
        // are removed.
        GameObject[] Clients = GameObject.FindGameObjectsWithTag("Client");

        // Only runs when an active Player-tagged object exists; the player's remote views carry
        // that tag.
        if (GameObject.FindGameObjectsWithTag("Player").Length > 0)
        {
            for (int i = 0; i <= GameObject.FindGameObjectsWithTag("Client").Length - 1; i++)
                Destroy(Clients[i].gameObject);
        }
        CurrentMenu = "Main";
        // This will make the match name random
        MatchName = "Game " + Random.Range(0, 5000);
    }
    /// <summary>
    /// An unknown CurrentMenu value draws nothing.
    /// </summary>
    public virtual void OnGUI () {
        // What menu it will draw
        if (CurrentMenu == "Main")
            Menu_Main();
        else if (CurrentMenu == "Lobby")
            Menu_Lobby();
        else if (CurrentMenu == "Host")
            Menu_HostGame();
        else if (CurrentMenu == "ChoMap")
            Menu_ChooseMap();
        else if (CurrentMenu == "SearchGames")
            Search_Games();
        else if (CurrentMenu == "AboutGames")
            About_Games();
    }
    // Navigate to a menu
    public virtual void NavigateTo (string MenuName ) {
        // Names must match the strings tested in OnGUI.
        CurrentMenu = MenuName;
    }
    // Main Menu
    public virtual void Menu_Main () {
            // This to change user font
            GUI.skin.font = Fonts;
            // This is player frame
            GUI.Box(new Rect(Screen.width - 250, 0, 350, Screen.height),string.Empty);
            // Player Name label displaying
            GUI.Label(new Rect(Screen.width - 185, 0, 110, 65), "Player Name");
            // Get reference to the text area
           ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerName =  GUI.TextField (new Rect(Screen.width - 225, 50 , 200, 40), ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerName, 25); 
            // Save Button with some code
            GUI.color = Color.white;
        // The name field above caps input at 25 characters; Save stores it in PlayerPrefs under
        // "PlayerName".
        if(GUI.Button(new Rect(Screen.width - 225, 95 , 200, 60), "Save")){
            
        // Save the user data
        PlayerPrefs.SetString("PlayerName", ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerName);
        // Every button plays MenuButton through the AudioSource on the same camera object.
        audio.clip = MenuButton;
        audio.Play();


        }
            GUI.color = Color.yellow;
// Create Button with some code 
            if (GUI.Button(new Rect(Screen.width - 225, 180, 200, 80), "Create Game"))
            {
            NavigateTo("Host");
            audio.clip = MenuButton;
            audio.Play();
            }
            GUI.color = Color.green;
        // Search For Game Button with some code
            if (GUI.Button(new Rect(Screen.width - 225, 280, 200, 80), "Search For Game"))
            {

            // The host list request is answered asynchronously; Search_Games polls the result
            // every frame.
            NavigateTo("SearchGames");

            // This to Request list
            MasterServer.RequestHostList(RegisterHostName);
            audio.clip = MenuButton;
            audio.Play();
            }


            GUI.color = Color.white;
        // About Game Button with some code
            if (GUI.Button ( new Rect(Screen.width-225, Screen.height - 100, 200, 80), "About" ) ) {

                NavigateTo("AboutGames");
                // Hidden again by the back button in About_Games.
                GameObject.Find("About").guiTexture.enabled = true;
                audio.clip = MenuButton;
                audio.Play();


            }
    }
    // Host Game UI
    public virtual void Menu_HostGame () {
            // This is player frame
            GUI.Box(new Rect(Screen.width - 415, 0, Screen.width , Screen.height),string.Empty);
            // Game name label displaying
            GUI.Label(new Rect(Screen.width - 430 + 25, 25, 130, 100 ), "Game's Name");
            // Get reference to the text area
            MatchName = GUI.TextField (new Rect(Screen.width -400 + 120 , 20 , 260, 40), MatchName, 25); 
            // Max players Label
            GUI.Label(new Rect(Screen.width - 410 + 5, 105, 130, 100 ), "Max Players :");
            // The shown number is MaxPlayersCount + 1, so the host is counted.
            GUI.Box(new Rect(Screen.width -400 + 125, 100 , 50,45),string.Empty);
            // The other players + you
            GUI.Label(new Rect(Screen.width - 400 + 143, 110, 130, 100 ), (MaxPlayersCount + 1).ToString());
            // Get the max players from map
            int Max = ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MaxPlayers - 1;
            // The clamp runs before the buttons, so a step of 2 past the limit is pulled back on
            // the next OnGUI call; Desert's 8 allows 1 to 7, shown as 2 to 8.
            MaxPlayersCount = (int)Mathf.Clamp(MaxPlayersCount ,1, Max);
            // Max players plus button
            if (GUI.Button(new Rect(Screen.width -400 + 175 , 100 , 25 , 25), "+")) {
                MaxPlayersCount += 2;
                audio.clip = MenuButton;
                audio.Play();
            }
            // Max players minus button
            if (GUI.Button(new Rect(Screen.width -400 + 175 , 120 , 25 , 25), "-")) {
                MaxPlayersCount -= 2;
                audio.clip = MenuButton;
                audio.Play();
            }

            // Map Text Box
            GUI.Box ( new Rect(Screen.width - 400 + 225 , 75 , 160, 180 ), string.Empty);

            // Map Texture draw in the right
            GUI.DrawTexture(new Rect(Screen.width - 400 + 230, 80, 150, 150), ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MapLoadText);
            // Map Name Text
            GUI.Label ( new Rect(Screen.width -400 + 280 , 230 , 150, 80 ), ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MapName);
            // Choose Map Button
            if (GUI.Button ( new Rect(Screen.width - 400 + 10 , 185 , 200, 65 ), "Choose Map" ) ) {
                NavigateTo("ChoMap");
                audio.clip = MenuButton;
                audio.Play();
            }
            // StartServer gets MaxPlayersCount, which does not include the host.
            GUI.color = Color.yellow;
            // Create Game Button
            if (GUI.Button ( new Rect(Screen.width -400 + 10 , 300 , 375, 65 ), "Create The Game" ) ) {
                ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).StartServer(MatchName, MatchPassword, MaxPlayersCount );
                audio.clip = MenuButton;
                audio.Play();
                
          
            }
            GUI.color = Color.white;
             if (GUI.Button ( new Rect(Screen.width -400 + 10 , Screen.height - 70 , 375, 65 ), "Back To Main Menu" ) ) {
                NavigateTo("Main");
                audio.clip = MenuButton;
                audio.Play();
            }
    }
    // Lobby Menu
    public virtual void Menu_Lobby () {
        // Players List
        // The scroll view
        ScrollLobby = GUILayout.BeginScrollView(ScrollLobby, GUILayout.Width(200));
            // The colour is reset after each entry, so only the local player's box is yellow.
            foreach(MPPlayer CurPlayer in ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerList) {
                // If this player, set the color to yellow that you don't get mad when you can't read the text!
                if (CurPlayer.PlayerNetwork == Network.player )
                    GUI.color = Color.yellow;
                // This box that contain the player, can be a button, this is an example!
                GUILayout.Box(CurPlayer.PlayerName);
                GUI.color = Color.white;

            }
        GUILayout.EndScrollView();

        // Name Of The Map Box controling stuff
        GUI.Box(new Rect(250 , 10 , 200 , 40), ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MapName);
        if (Network.isServer) {
            // Start Button Btw this button just for the server to start!
            GUI.color = Color.yellow;
        // AllBuffered keeps the RPC on the server for clients that connect later; the prefix sent
        // is oldprefix + 1 and is then stored, so each start carries a higher number.
        if (GUI.Button (new Rect( Screen.width -225, Screen.height - 150, 225, 70), "Start Game" ) ) {
        
            ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).networkView.RPC("Client_LoadMultiplayerMap", RPCMode.AllBuffered, ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MapLoadName, ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).oldprefix + 1);
            ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).oldprefix =     ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).oldprefix + 1;
            ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).IfMatchStarted = true;
            audio.clip = MenuButton;
            audio.Play();
            }
        }
        // Dissconnect Button Also Just quit to main menu
        GUI.color = Color.white;
        if (GUI.Button (new Rect( Screen.width -225, Screen.height - 75, 225, 70), "Quit" ) ) {
            // Destroys the object named after the local player before disconnecting;
            // OnDisconnectedFromServer then returns to Main.
            GameObject Player = GameObject.Find(((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).PlayerName);
            Destroy(Player);
            Network.Disconnect();
            audio.clip = MenuButton;
            audio.Play();
        }


    }
    // Choose map menu
    public virtual void Menu_ChooseMap () {
        // This is the map's group frame
        GUI.Box(new Rect(Screen.width - 400 + 40, 0, Screen.width , Screen.height),string.Empty);

        // Map Text Box
        GUI.Box ( new Rect(Screen.width - 400 + 225 , 15 , 160, 170 ), string.Empty);

        // Map Texture draw in the right
        GUI.DrawTexture(new Rect(Screen.width - 400 + 230, 20, 150, 150), ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap.MapLoadText);
        // Draw Buttons For Maps
        GUILayout.BeginArea(new Rect( Screen.width - 400 + 70 , 20, 150, Screen.height));
        int i = 0;
        // Choosing a map sets MaxPlayersCount to its limit minus the host, so Harbour's 4 gives 3.
        MapSettings[] CurrentMapList = ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).MapList;
        for(;i<CurrentMapList.Length;i++) 
            if (GUILayout.Button(CurrentMapList[i].MapName)) {
            audio.clip = MenuButton;
            audio.Play();
                ((MultiplayerManager)GameObject.Find(GroupNetworkPlayerName).GetComponent(typeof(MultiplayerManager))).CurrentMap = CurrentMapList[i];
            // This to update max players
               MaxPlayersCount = CurrentMapList[i].MaxPlayers -  1;
            }
            GUILayout.EndArea();


            // Apply only navigates; the map was already set when its button was clicked.
            if (GUI.Button(new Rect(Screen.width -400 + 70 , Screen.height - 70 , 310, 60), "Apply" ) ) {

                NavigateTo("Host");

                // Sound
                audio.clip = MenuButton;
                audio.Play();

            }
    }
    // About Games menu
    public virtual void About_Games () {
        // Back To Main Button
        if (GUI.Button(new Rect(Screen.width - 278, Screen.height - 82, 200, 60), "Back To MainMenu")) {
            NavigateTo("Main");
            GameObject.Find("About").guiTexture.enabled = false;
            audio.clip = MenuButton;
            audio.Play();
        }
    }
    // Search Games menu
    public virtual void Search_Games () {
            GUI.Box(new Rect(Screen.width -575, 100 , 225 ,145 ), string.Empty);
            // Refresh Button
        if(GUI.Button(new Rect(Screen.width-565, 110 , 205, 60), "Refresh")) {
            MasterServer.ClearHostList();
            MasterServer.RequestHostList(RegisterHostName);
            audio.clip = MenuButton;
            audio.Play();
        }
            // Back To Main Button
        if (GUI.Button(new Rect(Screen.width-565, 175 , 205, 60), "Back To MainMenu")) {
            NavigateTo("Main");
            audio.clip = MenuButton;
            audio.Play();
        }


        // Games Selection
        GUILayout.BeginArea(new Rect(Screen.width - 350, 0, 350 , Screen.height), "Games List", "Box");
        GUILayout.Space(20);
        ScrollGames = GUILayout.BeginScrollView(ScrollGames, GUILayout.Width(Screen.width-460));
        // Get array of games
        HostData[] data = MasterServer.PollHostList();
        int i = 0;
        for (;i<data.Length;i++)
        {
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label(data[i].gameName);
            if (GUILayout.Button("Connect"))
            {
                HostData[] HostData = MasterServer.PollHostList();
                GameObject.Find("StatusWindow").guiTexture.enabled = true;
                GameObject.Find("StatusText").guiText.text = "Trying to connect to server";
                GameObject.Find("StatusText").guiText.enabled = true;
                // The message hides after 2 seconds; a full server cancels that and restarts the
                // timer at 1.5 seconds for the new text.
                Invoke("HideMessage",2);
                int y=0;
                // A single-element array, so the loop runs once for the clicked row.
                HostData[] EachHostData = { HostData[i] };
                for(;y<EachHostData.Length;y++) {
                    Debug.Log(EachHostData[y].connectedPlayers + " max spots: " + EachHostData[y].playerLimit);
                        // Connects only while the connected players are below the server's limit.
                        if (EachHostData[y].connectedPlayers < EachHostData[y].playerLimit)
                            Network.Connect(data[i]);
                        else {
                            CancelInvoke("HideMessage");
                            GameObject.Find("StatusText").guiText.text = "Server is full";
                            Invoke("HideMessage",1.5f);
                        }
                }
                // Menu sound
                audio.clip = MenuButton;
                audio.Play();
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }
    // Hide the msg that displaying the server is full or so
    public virtual void HideMessage () {
        // Invoked by name from Search_Games, so renaming it means changing those strings too.
        GameObject.Find("StatusWindow").guiTexture.enabled = false;
        GameObject.Find("StatusText").guiText.enabled = false;
    }

    // Called when ther server created
    public virtual void OnServerInitialized () {
        NavigateTo("Lobby");
    }
    // Called when a client connected to server+
    public virtual void OnConnectedToServer () {
        NavigateTo("Lobby");
    }
    // Called when a client or the server closed the connection
    public virtual void OnDisconnectedFromServer (NetworkDisconnection info ) {
        NavigateTo("Main");
    }
}
