/*
 * A singleton kick power bar. Show resets it to an empty green bar at the given height,
 * UpdateKickPower scales its width by the clamped power, and Hide starts a one-second countdown
 * before the container is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootForceMeter : MonoBehaviorSingleton<ShootForceMeter>
{
	public GameObject meterContainer;
	public Image barMeter;

	private float power;

	private float accumTimeToHide = 0.0f;
	private bool hiding = false;

	private void Start()
	{
		HideNow();
	}

	private void OnDestroy()
	{
		base.OnDestroy();
	}

	private void Update()
	{
		if (hiding)
		{
			accumTimeToHide += Time.deltaTime;
			if (accumTimeToHide >= 1.0f)
			{
				HideNow();
			}
		}
	}

	public void Show(float ypos = 0.0f)
	{
		power = 0.0f;
		barMeter.color = Color.green;
		hiding = false;
		meterContainer.SetActive(true);

		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, ypos);

		barMeter.transform.localScale = new Vector3(power, 1f, 1f);
	}

	public void Hide()
	{
		accumTimeToHide = 0.0f;
		hiding = true;
	}

	public void HideNow()
	{
		meterContainer.SetActive(false);
	}

	public void UpdateKickPower(float pow)
	{
		// Power is kept between 0 and 1, so an input of 1.4 fills the bar exactly.
		power = Mathf.Clamp(pow, 0f, 1f);
		barMeter.transform.localScale = new Vector3(power, 1f, 1f);
		// Once power passes 0.7, the bar stays red even if power drops, until Show resets it to
		// green.
		if (power > 0.7f)
		{
			barMeter.color = Color.red;
		}
	}
}
