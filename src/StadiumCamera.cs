/*
 * Sways a camera around its starting x and y along a sine wave and keeps it facing a point offsetY
 * above the object tagged Stadium, if Start finds one.
 */
using UnityEngine;

public class StadiumCamera : MonoBehaviour
{
	private GameObject lookAtObject;
	public float movX = 0.1f;
	public float movY = 0.1f;
	public float offsetY = 2f;
	public float speed = 0.2f;
	
	private float accumTime = 0;
	private float originalPosX;
	private float originalPosY;
	private Vector3 lookAtPos;

	// Use this for initialization
	void Start()
	{
		originalPosX = transform.position.x;
		originalPosY = transform.position.y;
		
		if(lookAtObject == null)
		{
			lookAtObject = GameObject.FindWithTag("Stadium");
		}

		if(lookAtObject != null)
		{
			lookAtPos = new Vector3(lookAtObject.transform.position.x, lookAtObject.transform.position.y + offsetY, lookAtObject.transform.position.z);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		accumTime += UnityEngine.Time.deltaTime * speed;
		// Both axes share one sine, so the motion is a diagonal back-and-forth. One cycle takes
		// 2π/speed scaled seconds, about 31 s at speed 0.2, and the motion stops while timeScale
		// is 0.
		transform.position = new Vector3(originalPosX + Mathf.Sin(accumTime) * movX, originalPosY + Mathf.Sin(accumTime) * movY, transform.position.z);
		if(lookAtObject != null)
		{
			transform.LookAt(lookAtPos);
		}
	}
}
