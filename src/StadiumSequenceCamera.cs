/*
 * After StartSequence, flies a camera from one marker's position toward another and jumps back to
 * the start each time it arrives, looping without end, while it faces a point offsetY above the
 * object tagged Stadium.
 */
using UnityEngine;

public class StadiumSequenceCamera : MonoBehaviour
{
	public GameObject startPointGO;
	public GameObject endPointGO;
	private GameObject lookAtObject;

	public float offsetY = 2f;
	public float speed = 0.2f;
	private Vector3 startPosition;
	private Vector3 endPosition;

	private float accumTime;
	private Vector3 lookAtPos;
	private Vector3 currentTarget;
	
	private bool active = false;

	// Use this for initialization
	void Start()
	{
		startPosition = startPointGO.transform.position;
		endPosition = endPointGO.transform.position;
		transform.position = startPosition;
		currentTarget = endPosition;
		
		if(lookAtObject == null)
		{
			lookAtObject = GameObject.FindWithTag("Stadium");
		}
		
		if(lookAtObject != null)
		{
			lookAtPos = new Vector3(lookAtObject.transform.position.x, lookAtObject.transform.position.y + offsetY, lookAtObject.transform.position.z);
		}
	}
	
	public void StartSequence()
	{
		active = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!active) return;
		
		// The stadium may load after Start, so the lookup is retried and lookAtPos is
		// computed once it is found.
		if(lookAtObject == null)
		{
			lookAtObject = GameObject.FindWithTag("Stadium");
			if(lookAtObject != null)
			{
				lookAtPos = new Vector3(lookAtObject.transform.position.x, lookAtObject.transform.position.y + offsetY, lookAtObject.transform.position.z);
			}
		}
		accumTime += UnityEngine.Time.deltaTime * speed;
		// The lerp starts from the current position with a growing factor, so each frame covers a
		// rising share of the remaining gap. At speed 0.2 the factor reaches 1 after 5 scaled
		// seconds, and the camera then lands on the target.
		transform.position = Vector3.Lerp(transform.position, currentTarget, accumTime);

		// Vector3 equality is Unity's approximate comparison, so arrival is detected once the
		// camera is within a tiny distance of the target.
		if(transform.position == currentTarget)
		{
			transform.position = startPosition;
			currentTarget = endPosition;
			accumTime = 0;
		}

		if(lookAtObject != null)
		{
			transform.LookAt(lookAtPos);
		}
	}
}
