/*
 * Component exposing three Transform slots for other scripts to read.
 */
using UnityEngine;

[System.Serializable]
public class ConnecterObjects : MonoBehaviour {
   public Transform FullPlayer;
   public Transform ControllerPlayer;
   public Transform Character;
}
