/*
 * Plays a one-shot pulse: StartEffect scales the object along a half sine over 0.1 s of unscaled
 * time, and EndEffect stops it at scale one.
 */
using UnityEngine;

public class ActionSlotAnimEffect : MonoBehaviour
{
	float accumTime = 0.0f;
	bool startEffect = false;
	float speed = 10.0f;

	void Update()
	{
		if (startEffect)
		{
			accumTime += Time.unscaledDeltaTime * speed;
			// accumTime runs 0 to 1, so the sine spans 0 to 180 degrees, and the scale peaks at
			// 1.1 at the midpoint.
			float s = 1.0f + Mathf.Sin(accumTime * Mathf.Deg2Rad * 180.0f) * 0.1f;
			transform.localScale = new Vector3(s, s, s);
			if (accumTime > 1.0f)
			{
				transform.localScale = Vector3.one;
				startEffect = false;
			}
		}
	}

	public void StartEffect()
	{
		startEffect = true;
		accumTime = 0.0f;
	}

	public void EndEffect()
	{
		startEffect = false;
		transform.localScale = Vector3.one;
	}
}
