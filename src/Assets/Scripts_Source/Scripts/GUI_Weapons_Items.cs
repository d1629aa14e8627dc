/*
 * Holds the scene objects for four item slots and one weapon slot, set in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_Weapons_Items
{
	public GameObject GUI_Item1;
	public GameObject GUI_Item2;
	public GameObject GUI_Item3;
	public GameObject GUI_Item4;
	public GameObject GUI_Weapon;
}
