/*
 * Sets the object's world height to 1 on start, keeping x and z.
 */
using UnityEngine;

public class ExpulsionPoint : MonoBehaviour {
	void Start() {
		this.transform.position = new Vector3(this.transform.position.x, 1f, this.transform.position.z);
	}
	
}
