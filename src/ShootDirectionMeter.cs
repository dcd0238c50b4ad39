/*
 * A singleton penalty aim meter: a marker sweeps back and forth across the container, while a goal
 * area sized by skill marks the target zone. Show sizes the goal area, sets the marker speed and
 * starts the sweep. Stop freezes the marker, and Hide waits one second before HideNow deactivates
 * the container. GetMarkerPos reports the marker relative to the goal area. Update does nothing
 * when no match is available or the match is paused, which also pauses the hide countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootDirectionMeter : MonoBehaviorSingleton<ShootDirectionMeter>
{
	/// <summary>
	/// Show interpolates these ranges by skill, so higher skill gives a wider goal area and a
	/// faster marker.
	/// </summary>
	private const float GoalAreaMinWidth = 150.0f;
	private const float GoalAreaMaxWidth = 300.0f;
	private const float MarkerMinSpeed = 300.0f;
	private const float MarkerMaxSpeed = 600.0f;

	public GameObject meterContainer;
	public Image goalArea;
	public Image shootMarker;

	private float accumTimeToHide = 0.0f;

	private int dir = 1;
	private float markerSpeed;

	private enum State
	{
		Inactive,
		ActiveRunning,
		ActiveNotRunning,
		Hiding
	};
	private State state = State.Inactive;

	/// <summary>
	/// These half widths are measured in the container's units. The sweep turns around at plus or
	/// minus meterContainerWidthDiv2.
	/// </summary>
	private float meterContainerWidthDiv2;
	private float goalAreaWidthDiv2;

	private RectTransform meterContainerRT;
	private RectTransform goalAreaRT;
	private RectTransform shootMarkerRT;

	private void Start()
	{
		meterContainerRT = meterContainer.GetComponent<RectTransform>();
		// The container width is measured only once, so later resizing is not picked up.
		meterContainerWidthDiv2 = meterContainerRT.rect.width / 2;

		goalAreaRT = goalArea.GetComponent<RectTransform>();
		goalAreaWidthDiv2 = goalAreaRT.rect.width / 2;

		shootMarkerRT = shootMarker.transform.GetComponent<RectTransform>();

		HideNow();
	}

	private void OnDestroy()
	{
		base.OnDestroy();
	}

	private void Update()
	{
		if (!MatchManager.IsAvailable())
		{
			return;
		}

		if (MatchManager.Instance.IsPaused())
		{
			return;
		}

		switch (state)
		{
			case State.Hiding:
				accumTimeToHide += Time.deltaTime;
				if (accumTimeToHide >= 1.0f)
				{
					HideNow();
				}
				break;
			case State.ActiveRunning:
				float delta1 = Time.deltaTime * markerSpeed;
				// The marker clamps at the right edge and reverses. With a half width of 200, the
				// marker at 190, speed 600 and a 0.02 s frame, delta is 12. 202 is not below 200,
				// so the marker snaps to 200 and dir becomes -1.
				if (dir == 1)
				{
					if (shootMarkerRT.anchoredPosition.x + delta1 < meterContainerWidthDiv2)
					{
						shootMarkerRT.anchoredPosition = new Vector2(shootMarkerRT.anchoredPosition.x + delta1, shootMarkerRT.anchoredPosition.y);
					}
					else
					{
						shootMarkerRT.anchoredPosition = new Vector2(meterContainerWidthDiv2, shootMarkerRT.anchoredPosition.y);
						dir = -1;
					}
				}
				else if (dir == -1)
				{
					if (shootMarkerRT.anchoredPosition.x - delta1 > -meterContainerWidthDiv2)
					{
						shootMarkerRT.anchoredPosition = new Vector2(shootMarkerRT.anchoredPosition.x - delta1, shootMarkerRT.anchoredPosition.y);
					}
					else
					{
						shootMarkerRT.anchoredPosition = new Vector2(-meterContainerWidthDiv2, shootMarkerRT.anchoredPosition.y);
						dir = 1;
					}
				}
				break;
		}
	}

	public void Show(float penaltySkillNormalized, float ypos = 0.0f)
	{
		// A skill of 0.5 gives a goal area width of 225 and, below, a marker speed of 450.
		goalAreaRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(GoalAreaMinWidth, GoalAreaMaxWidth, penaltySkillNormalized));
		goalAreaWidthDiv2 = goalAreaRT.rect.width / 2;

		RectTransform rt = GetComponent<RectTransform>();
		// The whole meter is placed at the goal area's x and the given y.
		rt.anchoredPosition = new Vector2(goalAreaRT.anchoredPosition.x, ypos);

		markerSpeed = Mathf.Lerp(MarkerMinSpeed, MarkerMaxSpeed, penaltySkillNormalized);

		meterContainer.SetActive(true);
		state = State.ActiveRunning;
	}

	public void Hide()
	{
		accumTimeToHide = 0.0f;
		state = State.Hiding;
	}

	public void HideNow()
	{
		meterContainer.SetActive(false);
		state = State.Inactive;
	}

	public void Stop()
	{
		state = State.ActiveNotRunning;
	}

	public float GetMarkerPos()
	{
		// A result between -1 and 1 means the marker is inside the goal area. A marker at 90 with
		// a half width of 112.5 gives 0.8.
		return (shootMarkerRT.anchoredPosition.x / goalAreaWidthDiv2);
	}
}
