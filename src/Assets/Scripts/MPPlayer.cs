/*
 * Per-player record; the lobby lists each PlayerName and highlights the entry whose PlayerNetwork
 * equals the local Network.player.
 */
using UnityEngine;

[System.Serializable]
public class MPPlayer {
 public string PlayerName = string.Empty;
 public NetworkPlayer PlayerNetwork;
 public int PlayerHealth = 100;
 public bool PlayerIsAlive = false;
 public int PlayerKills = 0;
 public int PlayerDeaths = 0;
}
