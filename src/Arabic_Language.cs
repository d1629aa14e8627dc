/*
 * Holds the Texture2D images, assigned in the Inspector, that stand in for text labels and buttons
 * on the player-name, game-creation, game-list, connection and menu screens.
 */
using UnityEngine;

[System.Serializable]
public class Arabic_Language 
{
	public Texture2D PlayerNameText;
	public Texture2D SavePlayerName;
	public Texture2D CreateNewGame;
	public Texture2D SearchForGame;
	public Texture2D GameNameText;
	public Texture2D MaxPlayersText;
	public Texture2D ChooseMap;
	public Texture2D CreateTheGame;
	public Texture2D BackToMainMenu ; 
	public Texture2D Refresh ;
	public Texture2D GamesListText ;
	public Texture2D Connect;
	public Texture2D Disconnect;
	public Texture2D StartGame;
	public Texture2D Apply;
	public Texture2D About;
}
