/*
 * Shows a normalized stat (0 to 1) as a percentage label and an optional bar, plus an optional
 * upgrade gain.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatText : MonoBehaviour
{

	public LordUITextMeshPro statText;
	public LordUITextMeshPro upgradeText;
	public Image statBar;
	public Image statUpgradeBar;

	public void SetStatValue(float normalizedValue)
	{
		// The value is scaled to percent with one optional decimal, so 0.456 shows as "45.6".
		statText.SetTags(new object[] { (normalizedValue * 100).ToString("0.#")});

		if (statBar != null)
		{
			statBar.fillAmount = normalizedValue;
		}
	}

	public void SetUpgradeValue(float curValue, float newValueNorm)
	{
		if (upgradeText == null)
		{
			return;
		}

		// A zero new value shows 0; otherwise the gain is shown in percent, so 0.5 to 0.62 shows
		// "12".
		if (newValueNorm == 0)
		{
			upgradeText.SetTags(new object[] { 0f });
		}
		else
		{
			upgradeText.SetTags(new object[] {((newValueNorm - curValue) * 100).ToString("0.#") });
		}
		

		if (statUpgradeBar != null)
		{
			statUpgradeBar.fillAmount = newValueNorm;
		}

	}
}
