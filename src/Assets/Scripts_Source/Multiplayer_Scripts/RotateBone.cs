/*
 * Copies the local first-person camera's orientation onto a player bone and mirrors it to other
 * peers by RPC. Remote copies reapply the last received angles every LateUpdate, which runs after
 * animation, so the bone stays overridden each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateBone : MonoBehaviour
{
	public Transform playerBoneToMove = null;
	public Transform camera1st = null;
	private float rotationX;
	private float rotationY;
	private float rotationZ;

	public virtual void LateUpdate()
	{
		if (!networkView.isMine)
		{
			changeBoneOrientation(this.rotationX, this.rotationY,this.rotationZ);
		}
		else if (this.camera1st.gameObject.activeSelf)
		{
			// Angles are negated and read in the order z, x, y.
			float pitch = -this.camera1st.localRotation.eulerAngles.z;

			float yaw = -this.camera1st.localRotation.eulerAngles.x;

			float roll = -this.camera1st.localRotation.eulerAngles.y;

			this.changeBoneOrientation(pitch, yaw, roll);
			if (networkView.isMine)
				networkView.RPC("changeBoneOrientation", RPCMode.Others, pitch, yaw, roll);
		}
	}

	[RPC]
	public virtual void changeBoneOrientation(float newRotationX
, float newRotationY, float newRotationZ)
	{
		rotationX = newRotationX;
		rotationY = newRotationY;
		rotationZ = newRotationZ;
		// Y and Z are swapped here, e.g. arguments (10, 20, 30) give the bone (10, 30, 20).
		Vector3 rotationVector = new Vector3(rotationX, rotationZ, rotationY);

		Quaternion localRotation = this.playerBoneToMove.localRotation;
		localRotation.eulerAngles = rotationVector;
		this.playerBoneToMove.localRotation = localRotation;
	}

}
