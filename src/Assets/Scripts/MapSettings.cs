/*
 * Map entry: the host menu shows MapName and MapLoadText.
 */
using UnityEngine;

[System.Serializable]
public class MapSettings  {
   public string MapName;
   /// <summary>
   /// Sent in the Client_LoadMultiplayerMap RPC when the server starts the game.
   /// </summary>
   public string MapLoadName;
   /// <summary>
   /// Counts the host; the host menu caps the other players at this minus one.
   /// </summary>
   public int MaxPlayers;
   public Texture MapLoadText;
}
