/*
 * Moves a camera from its scene pose to the main camera's pose over unscaled time while a circle
 * transition plays, fires an animator trigger partway through, and reports Finished once a
 * countdown started at that trigger runs out. Start records both poses and calls Reset;
 * StartMovement then begins the move, and callers poll Finished.
 */
using UnityEngine;

public class IntroSignCamera : MonoBehaviour
{
    private string animationTrigger = string.Empty;

	public Transform mainCameraTransform;
	public Animator signCameraAnimator;
	
	public CircleTransition circleTransition;
	/// <summary>
	/// The move takes cameraMovementTime / cameraMovementSpeed unscaled seconds, which is 3 / 0.3 =
	/// 10 s with these defaults.
	/// </summary>
	public float cameraMovementTime = 3.0f;
	public float cameraMovementSpeed = 0.3f;
	/// <summary>
	/// The fraction of the move at which the trigger fires; 0.5 means halfway, 5 s into the move
	/// with the defaults.
	/// </summary>
	public float animationPlayMoment = 0.5f;
	public float finishTime = 0.5f;
	
	private Vector3 initialPosition;
	private Vector3 finalPosition;
	private Quaternion initialRotation;
	private Quaternion finalRotation;
	private float accumTime = 0;
	private bool movingCamera = false;	
	private bool signAnimationStarted = false;
	private bool finished = false;
	private CounterTimer finishTimer;
	private bool finishCountdown;


	// Use this for initialization
	void Start()
	{
		finishTimer = new CounterTimer(finishTime);
		initialPosition = transform.position;
		finalPosition = mainCameraTransform.position;
		
		initialRotation = transform.localRotation;
		finalRotation = mainCameraTransform.localRotation;
		Reset();
	}
	
	/// <summary>
	/// Restores the starting pose and clears all progress so StartMovement can run the sequence
	/// again; the animator is rebound to its default state.
	/// </summary>
	public void Reset()
	{
		transform.position = initialPosition;
		transform.rotation = initialRotation;
		movingCamera = false;
		signAnimationStarted = false;
		finishCountdown = false;
		finishTimer.Reset();
		finished = false;
		signCameraAnimator.Rebind();
		accumTime = 0;
		
		circleTransition.gameObject.SetActive(true);
		circleTransition.Reset();
	}
	
	public void StartMovement(string triggerName)
	{
		animationTrigger = triggerName;
		movingCamera = true;
		circleTransition.StartTransition();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(movingCamera)
		{
			accumTime += UnityEngine.Time.unscaledDeltaTime * cameraMovementSpeed;

			float percentTime = accumTime/cameraMovementTime;
			
			transform.position = Vector3.Lerp(initialPosition, finalPosition, percentTime);
			transform.rotation = Quaternion.Lerp(initialRotation, finalRotation, percentTime);
			
			if(!signAnimationStarted && percentTime >= animationPlayMoment)
			{
				signAnimationStarted = true;
				signCameraAnimator.SetTrigger(animationTrigger);
				finishTimer.Reset();
				finishCountdown = true;
			}
			
			// Reaching the end only stops the movement; finished depends solely on the countdown
			// below.
			if(percentTime >= 1)
			{
				transform.position = finalPosition;
				transform.localRotation = finalRotation;
				movingCamera = false;
			}
		}
		
		// The countdown runs whether or not the camera is still moving, so Finished can become
		// true before the move is complete.
		if(finishCountdown == true)
		{
			finishTimer.Update(UnityEngine.Time.unscaledDeltaTime);
			
			if(finishTimer.Finished == true)
			{
				finishCountdown = false;
				finished = true;
			}
		}
	}
	
	public bool Finished()
	{
		return finished;
	}
}
