/*
 * Holds Inspector-set GUI textures: an up image and a down image for each of four item slots, plus
 * four weapon images.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_Weapons_Textures
{
	public Texture2D GUI_Item1_Up;
	public Texture2D GUI_Item1_Down;
	public Texture2D GUI_Item2_Up;
	public Texture2D GUI_Item2_Down;
	public Texture2D GUI_Item3_Up;
	public Texture2D GUI_Item3_Down;
	public Texture2D GUI_Item4_Up;
	public Texture2D GUI_Item4_Down;
	public Texture2D GUI_Weapon_1;
	public Texture2D GUI_Weapon_2;
	public Texture2D GUI_Weapon_3;
	public Texture2D GUI_Weapon_4;
}
