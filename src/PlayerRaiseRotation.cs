/*
 * Each LateUpdate moves this transform's local rotation onto its parent, then keeps only the
 * resulting yaw.
 */
using UnityEngine;

public class PlayerRaiseRotation : MonoBehaviour
{
	void LateUpdate()
	{
		var lrot = transform.localRotation;
		transform.localRotation = Quaternion.identity;
		transform.parent.localRotation = transform.parent.localRotation * lrot;
		
		transform.parent.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
	}
}
