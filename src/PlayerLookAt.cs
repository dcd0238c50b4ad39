/*
 * Points the Animator's IK look-at at the ball, or at any transform given to LookAtThis, and picks
 * the ball up in Update if it was missing at Awake. Update also pins this object to its parent's
 * origin every frame.
 */
using UnityEngine;

public class PlayerLookAt : MonoBehaviour
{
	Transform lookAtTransf;
	Animator anmctrl;

	public bool lookAtBall = true;
	public float minDistance = 1.0f;	

	// Use this for initialization
	void Awake ()
	{
		anmctrl = GetComponent<Animator> ();
		if (Ball.IsAvailable ()) {
			lookAtTransf = Ball.Instance.transform;
		}
	}

	void Update ()
	{
		transform.localPosition =Vector3.zero;

		if (lookAtTransf == null) {
			if (Ball.IsAvailable ()) {
				lookAtTransf = Ball.Instance.transform;
			}
		}
	}

	void OnAnimatorIK (int layerIndex)
	{
		if (lookAtTransf != null) {
			if (lookAtBall) {
				var pos = transform.position;
				// Distance is measured on the XZ plane only. When the target is within
				// minDistance, no look-at is set for that IK pass.
				if (Vector3.Distance(new Vector3(pos.x, 0.0f, transform.position.z),
				                     new Vector3(lookAtTransf.position.x, 0.0f, lookAtTransf.position.z)) > minDistance) {
					anmctrl.SetLookAtPosition (lookAtTransf.position);
					anmctrl.SetLookAtWeight (1.0f);
				}
			} 
		} 
	}

	public void LookAtThis (Transform transf)
	{
		lookAtTransf = transf;
	}

	public void LookAtBall (bool val)
	{
		lookAtBall = val;
		if (lookAtBall) {
			lookAtTransf = Ball.Instance.transform;
		}
	}
}
