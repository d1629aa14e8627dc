/*
 * Component exposing four Transform slots for other scripts to read.
 */
using UnityEngine;

[System.Serializable]
public class CharacterObjects : MonoBehaviour {
  public Transform Weapons;
  public Transform RightLeg;
  public Transform LeftLeg;
  public Transform Head;
}
