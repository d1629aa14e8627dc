/*
 * Drives one GUITexture menu button, with its look, sound and click action set by Inspector flags.
 * Start renames the GameObject after the first true function flag, so buttons and dialogs can find
 * each other with GameObject.Find; every named button must have run Start before any click that
 * looks those names up. Mouse callbacks swap textures, tint, pulse the scale, nudge the position
 * and play clips on the required AudioSource. OnMouseUp then opens or answers the exit and
 * main-menu confirm dialogs, or toggles the in-game menu through ShowHideGamePlayMenu, which also
 * sets GamePlay.StopGame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start and OnMouseUp test these flags in a fixed order, so if several are true only the first one
/// takes effect.
/// </summary>
[System.Serializable]
public class Button_Function
{
	public bool Exit ;
	public bool BackToMainMenu;
	public bool ConfirmExitYes;
	public bool ConfirmExitNo;
	public bool ConfirmMainMenuYes ; 
	public bool ConfirmMainMenuNo ; 
	public bool GoToMainMenu;
	public bool Resume;
	public Texture2D  BackgoundTexture ;
}
[System.Serializable]
public class Change_Colors
{
	public bool Change ;
	/// <summary>
	/// Tint applied on mouse enter; mouse exit always resets the tint to 0.5 gray, not to these
	/// values.
	/// </summary>
	public float R = 0.6f;
	public float G = 0.6f;
	public float B = 0.6f;
}
[System.Serializable]
public class Scale_Button
{
	public bool Scale ;
	/// <summary>
	/// MaxScale is compared only with localScale.x; ScaledValue is added to both x and y once per
	/// OnMouseOver frame.
	/// </summary>
	public float MaxScale = 0.100f;
	public float ScaledValue = 0.005f;
}
[System.Serializable]
public class Button_Position
{
	public bool ChangePosition;
	/// <summary>
	/// Subtracted from y on press and added back on release, so a press and release together leave
	/// the button where it started.
	/// </summary>
	public float Y = 0.005f;
}
[System.Serializable]
public class Button_Sounds
{
	public AudioClip Mouse_Enter;
	public AudioClip Mouse_Exit;
	public AudioClip Mouse_Down;
	public AudioClip Mouse_Up;
}
[System.Serializable]
public class Button_Texture
{
	public Texture2D MouseEnter;
	public Texture2D MouseExit;
	public Texture2D MouseDown;
	public Texture2D MouseUp;
}

[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class MenuItem : MonoBehaviour
{
	/// <summary>
	/// Names of the dialog background objects; the dialog's Yes and No buttons are found by the
	/// names Start gives them.
	/// </summary>
	public string GuiBackgroundName = "MenuBackground" ;
	public string GuiConfirmExitName = "GUI_ConfirmExit" ;
	public string GUIConfirmMainMenu = "GUI_ConfirmMainMenu";
	public Button_Function ButtonsFunctions = new Button_Function();
	public Change_Colors ChangeColors = new Change_Colors();
	public Scale_Button ScaleButton  = new Scale_Button();
	public Button_Position ButtonPosition = new Button_Position();
	public Button_Sounds ButtonSounds = new Button_Sounds();
	public Button_Texture ButtonTexture = new Button_Texture();
	
	/// <summary>
	/// Rest scale captured in Start and restored in OnMouseExit, which undoes the hover pulse.
	/// </summary>
	private float ButtonWidth ;
	private float ButtonHeight;
	/// <summary>
	/// Pulse direction: false while growing, true while shrinking.
	/// </summary>
	private bool Scaled ;
	
	public void Start()
	{
		ButtonWidth = transform.localScale.x;
		ButtonHeight = transform.localScale.y;
		if(ButtonsFunctions.Exit == true)
		{
			transform.name= "ExitGame";
		}
		else if(ButtonsFunctions.BackToMainMenu == true)
		{
			transform.name = "BackToMainMenu";
		}
		else if(ButtonsFunctions.ConfirmExitYes == true)
		{
			transform.name = "ConfirmExit_Yes";
		}
		else if(ButtonsFunctions.ConfirmExitNo == true)
		{
			transform.name = "ConfirmExit_No";
		}
		else if(ButtonsFunctions.ConfirmMainMenuYes == true)
		{
			transform.name = "ConfirmMainMenu_Yes";
		}
		else if(ButtonsFunctions.ConfirmMainMenuNo == true)
		{
			transform.name = "ConfirmMainMenu_No";
		}
		else if(ButtonsFunctions.GoToMainMenu == true)
		{
			transform.name = "GoToMainMenu";
		}
		else if(ButtonsFunctions.Resume == true)
		{
			transform.name = "ResumeGame" ;
		}
	}
	
	public void OnMouseUp()
	{
	// Raises the button back by the offset OnMouseDown took away.
	if(ButtonPosition.ChangePosition ==  true)
	{
		Vector3 position = transform.position;
		position.y = transform.position.y + ButtonPosition.Y;
		transform.position = position;
	}
	// Resume program
				if(ButtonsFunctions.Resume == true)
				{
					// The ResumeGame button's visibility stands for whether the in-game menu is
					// open: if it is open, the menu is hidden and the cursor is locked; otherwise
					// the menu is shown.
					if(GameObject.Find("ResumeGame").guiTexture.enabled == true)
					{
						StartCoroutine(ShowHideGamePlayMenu(false));
						Screen.lockCursor = true;
					}
					else 
					StartCoroutine(ShowHideGamePlayMenu(true)); 
				}
				else if (ButtonsFunctions.GoToMainMenu == true)
				{
	
					GameObject.Find(GUIConfirmMainMenu).guiTexture.enabled = true;
					GameObject.Find("ConfirmMainMenu_Yes").guiTexture.enabled = true;
					GameObject.Find("ConfirmMainMenu_No").guiTexture.enabled = true;
				}
				else if(ButtonsFunctions.Exit == true)
				{
					
					GameObject.Find(GuiConfirmExitName).guiTexture.enabled = true;
					GameObject.Find("ConfirmExit_Yes").guiTexture.enabled = true;
					GameObject.Find("ConfirmExit_No").guiTexture.enabled =  true;
				}
				else if (GameObject.Find(GuiConfirmExitName).guiTexture.enabled == true)  // Show/Hide confirm exit
				{
									if(ButtonsFunctions.ConfirmExitYes == true)
									{
										// Exit Game
										Application.Quit();
									}
									else if(ButtonsFunctions.ConfirmExitNo == true) 
									{
										GameObject.Find(GuiConfirmExitName).guiTexture.enabled = false;
										GameObject.Find("ConfirmExit_Yes").guiTexture.enabled = false;
										GameObject.Find("ConfirmExit_No").guiTexture.enabled = false;
										
										StartCoroutine(ShowHideGamePlayMenu(true))	;
									}
				}
				
				// Show/Hide confirm Main Menu
				else if(GameObject.Find(GUIConfirmMainMenu).guiTexture.enabled == true)
				{
				
					if(ButtonsFunctions.ConfirmMainMenuYes == true)
					{
						// The local player's avatar is found by the player name. DestroySelf is
						// sent to all peers before Network.Disconnect, because after disconnecting
						// the RPC could not reach them. The manager is then destroyed so a fresh
						// one can exist in the MainMenu scene.
						string PlayerName = GameObject.Find("Multiplayer Manager").GetComponent<MultiplayerManager>().MyPlayer.PlayerName;
						
						
						GameObject.Find(PlayerName).GetComponent<Soilder_1Manager>().networkView.RPC("DestroySelf",RPCMode.All);
						
						Network.Disconnect();
						
						Destroy(GameObject.Find("Multiplayer Manager").gameObject);
						
						MasterServer.UnregisterHost();
						
						Application.LoadLevel("MainMenu");
					}
					else if(ButtonsFunctions.ConfirmMainMenuNo == true)
					{
						// Declining brings the in-game menu back and hides all three parts of the
						// dialog.
						StartCoroutine(ShowHideGamePlayMenu(true));
						GameObject.Find(GUIConfirmMainMenu).guiTexture.enabled = false;
						GameObject.Find("ConfirmMainMenu_Yes").guiTexture.enabled = false;
						GameObject.Find("ConfirmMainMenu_No").guiTexture.enabled = false;
					}
				}
	
	
	// change texture
	if(ButtonTexture.MouseUp != null)
	{
		this.guiTexture.texture = ButtonTexture.MouseUp;
	}
	
		// Play sound
		if(ButtonSounds.Mouse_Up != null)
		{
			this.audio.clip = ButtonSounds.Mouse_Up;
			this.audio.Play();
		}
	
	}
	
	
	public IEnumerator ShowHideGamePlayMenu(bool State)
	{
		// Each button is toggled only if it exists in the scene. StopGame is set equal to State,
		// so showing the menu stops the game and hiding it resumes play.
		if(GameObject.Find("ResumeGame"))GameObject.Find("ResumeGame").guiTexture.enabled = State;
		if(GameObject.Find("GoToMainMenu"))GameObject.Find("GoToMainMenu").guiTexture.enabled = State; 
		if(GameObject.Find("ExitGame"))GameObject.Find("ExitGame").guiTexture.enabled = State; 
		Screen.showCursor = State;
		// The game's stop flag changes 0.2 seconds after the buttons and cursor change.
		yield return new WaitForSeconds(0.2f);
		GameObject.Find("SceneCamera").GetComponent<GamePlay>().StopGame = State;
	}
	
	public void OnMouseOver()
	{
		// Scale button 
		if(ScaleButton.Scale == true)
		{
			// Pulses while hovered. For example, with x = 0.08, MaxScale 0.1 and ScaledValue
			// 0.005, x grows 0.085, 0.09 … up to 0.1. That frame sets Scaled, and the button then
			// shrinks by 0.005 each frame until x ≤ 0, which clears Scaled and makes it grow
			// again. Only x is checked, and y moves by the same amount.
			if(	transform.localScale.x < ScaleButton.MaxScale && Scaled == false ) // Scale Button Up
			{
				Vector3 scale = transform.localScale;
				scale.x = transform.localScale.x + ScaleButton.ScaledValue;
				transform.localScale = scale;
				scale = transform.localScale;
				scale.y = transform.localScale.y + ScaleButton.ScaledValue;
				transform.localScale = scale;
			}
			else
			{
				Scaled = true;
			}
			// Scale Button Normal 
			if(!(transform.localScale.x <= 0) && Scaled == true)
			{
				Vector3 scale = transform.localScale;
				scale.x -= ScaleButton.ScaledValue;
				transform.localScale = scale;
				scale = transform.localScale;
				scale.y -= ScaleButton.ScaledValue;
				transform.localScale = scale;
			}
			else
			{
				Scaled = false;
			}
		}
		
	}
	public void OnMouseDown()
	{
	
		if(ButtonPosition.ChangePosition ==  true)
		{
			// Press sinks the button by ButtonPosition.Y; OnMouseUp raises it again.
			Vector3 position = transform.position;
			position.y = transform.position.y - ButtonPosition.Y;
			transform.position = position;
		}
		// change texture
		if(ButtonTexture.MouseDown != null)
		{
			this.guiTexture.texture = ButtonTexture.MouseDown;
		}
	
		// Play sound
		if(ButtonSounds.Mouse_Down != null)
		{
			this.audio.clip = ButtonSounds.Mouse_Down;
			this.audio.Play();
		}

	}

	public void OnMouseEnter()
	{
		// Change Colors
		if(ChangeColors.Change == true)
		{
			// Only RGB is replaced; alpha keeps its current value.
			Color color = this.guiTexture.color;
			color.r = ChangeColors.R;
			color.g = ChangeColors.G;
			color.b = ChangeColors.B;
			this.guiTexture.color = color;
		}
		
		// change texture
		if(ButtonTexture.MouseEnter != null)
		{
			this.guiTexture.texture = ButtonTexture.MouseEnter;
		}
		
		// Play sound
		if(ButtonSounds.Mouse_Enter != null)
		{
			this.audio.clip = ButtonSounds.Mouse_Enter;
			this.audio.Play();
		}
	}
	
	public void OnMouseExit()
	{
		// Reverse Change colors 
		if(ChangeColors.Change == true)
		{
			float R = 0.5f;
			float G = 0.5f;
			float B = 0.5f;
			
			Color color = this.guiTexture.color;
			color.r = R;
			color.g = G;
			color.b = B;
			this.guiTexture.color = color;
		}
		
		// Back button scale to normal
		if(ScaleButton.Scale == true)
		{
			// Snaps both axes straight back to the Start values, wherever the pulse was.
			Vector3 scale = transform.localScale;
			scale.x = ButtonWidth;
			scale.y = ButtonHeight;
			transform.localScale = scale;
		}
		
		// change texture
		if(ButtonTexture.MouseExit != null)
		{
			this.guiTexture.texture = ButtonTexture.MouseExit;
		}
		
		// Play sound
		if(ButtonSounds.Mouse_Exit != null)
		{
			this.audio.clip = ButtonSounds.Mouse_Exit;
			this.audio.Play();
		}
	}
}
