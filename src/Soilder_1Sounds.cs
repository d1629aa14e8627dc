using UnityEngine;

// The outside view's sounds, played for the other players: "WEAPON_shoot", "WEAPON_reload", "WEAPON_run".
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class Soilder_1Sounds : MonoBehaviour {

	public AudioClip[] Sounds;

	public virtual void AudioPlay (string SoundName) {
		foreach (AudioClip sound in Sounds) {
			if (sound.name == SoundName) {
				audio.clip = sound;
				audio.Play();
			}
		}
	}

}
