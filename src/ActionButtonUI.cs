/*
 * A special-action meter button runs a four-state machine on unscaled time, so it keeps animating
 * while the game's time scale is zero. NotFilled animates the meter toward values pushed through
 * UpdateToValue. When the meter is full, ShowRandom flashes random icons for one second, settles
 * on one special action and notifies the team action manager. ReadyToUse then sweeps a highlight
 * back and forth until StartUnfill switches to UnFill, which drains a timer bar and calls Reset to
 * return to NotFilled. Enable and DisableAndHide gate both Show and UpdateToValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButtonUI : MonoBehaviour
{
	/// <summary>
	/// Indices into icons. GetSelectedAction maps 1 to 4 to these actions, and any other index,
	/// including 0, to SuperShoot.
	/// </summary>
	public const int StuntIndex = 1;
	public const int SuperSpeedIndex = 2;
	public const int GoalX2Index = 3;
	public const int PenaltyIndex = 4;

	/// <summary>
	/// Multiplies unscaled delta time for the fill lerp, so each fill step finishes in 0.1 s of
	/// real time.
	/// </summary>
	private const float Speed = 10.0f;

	public Image fillMeter;
	public Image iconImage;
	public Image arrowTutorial;
	public Image highlightImage;

	public Sprite[] icons;

	public GameObject actionGO;

	public Image timeLeftBar;

	private float initialValue;
	private float targetValue;
	private bool isVisible = false;
	private float accumTime = 0.0f;
	private float highlightX1;
	private float highlightX2;
	private bool enable = true;
	bool highlightMoveRight = true;
	State state;

	float accumTimeRandomIcon = 0;
	int selectedActionIndex = 0;

	float unfillSpeed;
	float accumTimeUnfill;

	TeamActionManager teamActionMeter;

	public bool IsVisible
	{
		get { return isVisible; }
	}

	public int GetSelectedActionIndex()
	{
		return selectedActionIndex;
	}

	void Awake()
	{
		isVisible = false;
		DisableTutorialArrow();
		accumTime = 0.0f;
		initialValue = 0.0f;
		targetValue = 0.0f;
		if (highlightImage != null)
		{
			highlightImage.enabled = false;
			// These are the highlight sweep bounds: the meter's centre x minus and plus 90% of its
			// scaled half width. For example, centre 0, width 200 and scale 1 give -90 and 90.
			highlightX1 = fillMeter.rectTransform.anchoredPosition.x - (fillMeter.rectTransform.sizeDelta.x / 2.0f) * fillMeter.rectTransform.localScale.x * 0.9f;
			highlightX2 = fillMeter.rectTransform.anchoredPosition.x + (fillMeter.rectTransform.sizeDelta.x / 2.0f) * fillMeter.rectTransform.localScale.x * 0.9f;
		}
		actionGO.SetActive(false);
		Reset();
	}

	void Update()
	{
		switch (state)
		{
			case State.NotFilled :
				// Lerps from initialValue to targetValue over 1/Speed seconds. When accumTime
				// reaches 1, both values snap to the target, so the next UpdateToValue starts from
				// there.
				if (initialValue < targetValue)
				{
					accumTime += Time.unscaledDeltaTime * Speed;
					fillMeter.fillAmount = Mathf.Lerp(initialValue, targetValue, accumTime);
					if (accumTime >= 1)
					{
						accumTime = 0;
						initialValue = fillMeter.fillAmount = targetValue;
					}
				}

				// A meter above 0.99 counts as full. The icon roll starts from index 0 with both
				// timers cleared.
				if (fillMeter.fillAmount > 0.99f)
				{
					selectedActionIndex = 0;
					iconImage.sprite = icons[selectedActionIndex];
					actionGO.SetActive(true);
					accumTimeRandomIcon = 0.0f;
					accumTime = 0.0f;
					state = State.ShowRandom;
				}
				break;
			case State.ShowRandom :
				// Every 0.1 s it picks a random icon and plays a sound. Random.Range's int upper
				// bound is exclusive, so any index of icons can be picked. After 1 s, the last
				// pick becomes the action.
				accumTimeRandomIcon += Time.unscaledDeltaTime;
				if (accumTimeRandomIcon > 0.1f)
				{
					accumTimeRandomIcon = 0.0f;
					selectedActionIndex = Random.Range(0, icons.Length);
					iconImage.sprite = icons[selectedActionIndex];
					MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("fillMeter");
				}

				accumTime += Time.unscaledDeltaTime;
				if (accumTime > 1.0f)
				{
					iconImage.sprite = icons[selectedActionIndex];
					SpecialAction act = GetSelectedAction(selectedActionIndex);
					state = State.ReadyToUse;
					if (teamActionMeter != null)
					{
						teamActionMeter.FillUpNotification(act);
					}
				}
				break;
			case State.ReadyToUse:
				{
					if (highlightImage != null && !highlightImage.enabled)
					{
						highlightImage.enabled = true;
					}

					// accumTime runs 0 to 1 for one pass between highlightX1 and highlightX2. The
					// direction then flips, so each full back-and-forth takes 2 s.
					accumTime += Time.unscaledDeltaTime;

					float highlightX;

					if (highlightMoveRight)
					{
						highlightX = Mathf.Lerp(highlightX1, highlightX2, accumTime);

					}
					else
					{
						highlightX = Mathf.Lerp(highlightX2, highlightX1, accumTime);
					}

					if (highlightImage != null)
					{
						highlightImage.rectTransform.anchoredPosition = new Vector2(highlightX, highlightImage.rectTransform.anchoredPosition.y);
					}

					if (accumTime > 1.0f)
					{
						accumTime = 0.0f;
						highlightMoveRight = !highlightMoveRight;
					}
				}
				break;
			case State.UnFill:
				{
					// unfillSpeed works as a duration in seconds. For example, 4 drains the timer
					// bar from 1 to 0 over 4 s of real time, then Reset returns to NotFilled.
					accumTimeUnfill = accumTimeUnfill + Time.unscaledDeltaTime / unfillSpeed;
					timeLeftBar.fillAmount = Mathf.Lerp(1.0f, 0.0f, accumTimeUnfill);
					if (accumTimeUnfill >= 1.0f)
					{
						accumTimeUnfill = 0.0f;
						timeLeftBar.fillAmount = 0.0f;
						Reset();
					}
				}
				break;
		}
	}

	public void SetTeamActionMeter(TeamActionManager tam)
	{
		this.teamActionMeter = tam;
	}

	public void UpdateToValue(float toValue)
	{
		if (!enable)
		{
			return;
		}

		// The call is ignored when no MatchManager exists.
		if (!MonoBehaviorSingleton<MatchManager>.IsAvailable())
		{
			return;
		}

		// A value is accepted only while filling, only when the meter is not yet full, and only if
		// it is higher than the current fill. Lower or equal values are dropped, so the meter
		// never goes down here. Restarting from the current fill amount keeps the animation
		// continuous.
		if ((state == State.NotFilled) && (fillMeter.fillAmount < 0.99) && (toValue > fillMeter.fillAmount))
		{
			accumTime = 0.0f;
			initialValue = fillMeter.fillAmount;
			targetValue = toValue;
		}
	}

	public void EnableTutorialArrow()
	{
		if (arrowTutorial != null)
		{
			arrowTutorial.gameObject.SetActive(true);
		}
	}

	public void DisableTutorialArrow()
	{
		if (arrowTutorial != null)
		{
			arrowTutorial.gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		// After DisableAndHide, Show does nothing until Enable is called. The action icon starts
		// hidden.
		if (enable)
		{
			isVisible = true;
			actionGO.SetActive(false);
			gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		isVisible = false;
		gameObject.SetActive(false);
	}

	public void Enable()
	{
		enable = true;
	}

	public void DisableAndHide()
	{
		enable = false;
		Hide();
	}

	/// <summary>
	/// Returns to NotFilled with an empty meter and hides the highlight. The action icon is hidden
	/// 2 s later through Invoke.
	/// </summary>
	public void Reset()
	{
		state = State.NotFilled;
		fillMeter.fillAmount = 0.0f;
		initialValue = targetValue = 0.0f;
		if (highlightImage != null)
		{
			highlightImage.enabled = false;
		}
		Invoke("HideActionIcon", 2.0f);
	}

	/// <summary>
	/// Resets only a meter that is rolling or ready. Filling or draining meters are left alone.
	/// </summary>
	public void ResetIfFilledUp()
	{
		if ((state == State.ShowRandom) || (state == State.ReadyToUse))
		{
			Reset();
		}
	}

	void HideActionIcon()
	{
		actionGO.SetActive(false);
	}

	public bool IsReadyToUse()
	{
		return state == State.ReadyToUse;
	}

	public SpecialAction GetSelectedAction()
	{
		return GetSelectedAction(selectedActionIndex);
	}

	public SpecialAction GetSelectedAction(int idx)
	{
		switch (idx)
		{
			case StuntIndex:
				return SpecialActionTypeHelper.GetSpecialAction(SpecialActionType.StunOpponents);
			case SuperSpeedIndex:
				return SpecialActionTypeHelper.GetSpecialAction(SpecialActionType.SuperSpeed);
			case GoalX2Index:
				return SpecialActionTypeHelper.GetSpecialAction(SpecialActionType.GoalX2);
			case PenaltyIndex:
				return SpecialActionTypeHelper.GetSpecialAction(SpecialActionType.Penalty);
			default:
				return SpecialActionTypeHelper.GetSpecialAction(SpecialActionType.SuperShoot);
		}
	}


	/// <summary>
	/// Can switch to UnFill from any state. timeLeftBar is set by Update's lerp on the next frame,
	/// starting from 1.
	/// </summary>
	public void StartUnfill(float unfillSpeed)
	{
		accumTimeUnfill = 0.0f;
		if (highlightImage != null)
		{
			highlightImage.enabled = false;
		}
		this.unfillSpeed = unfillSpeed;
		this.state = State.UnFill;
	}

	enum State
	{
		NotFilled,
		ShowRandom,
		ReadyToUse,
		UnFill
	}
}
