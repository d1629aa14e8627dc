// Replacement of Unity's standard MouseLook script, as the game uses it on the player's camera:
// the camera pitches with the "Mouse Y" axis times sensitivityY.
using UnityEngine;

/// <summary>
/// The pitch limits are fixed here, unlike Unity's script, which exposes them as minimumY and
/// maximumY.
/// </summary>
public class MouseLook : MonoBehaviour
{
	public float sensitivityY = 15;
	float rotationY;

	void Update()
	{
		rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY, -60, 60);
		transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
	}
}
