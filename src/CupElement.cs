/*
 * Displays one tournament location card, in colour when unlocked and in black and white with a
 * lock icon and a background blocker when locked. The location texture is loaded from Resources by
 * location type name, and the image is sized to the texture's pixel dimensions.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupElement : MonoBehaviour
{
	public RawImage locationImage;

	public Image backgroundBlocker;

	public Image lockIcon;

	public Material matLocationColorReference;

	public Material matLocationBlackAndWhiteReference;

	private Material matLocationColor;

	private Material matLocationBlackAndWhite;

	public void SetTournamentInfo(TournamentEntry entry, TournamentsProgressData tournamentProgress)
	{
		// Each element gets its own copies of the reference materials, so setting _MainTex here
		// does not change the shared assets or other cards.
		if (matLocationColor == null)
		{
			matLocationColor = new Material(matLocationColorReference);
			matLocationBlackAndWhite = new Material(matLocationBlackAndWhiteReference);
		}
		bool flag = !tournamentProgress.tournamentUnlocked;
		string locationTypeName = LocationTypeHelper.GetLocationTypeName(entry.LocationId);
		Texture texture = Resources.Load<Texture>($"CupsLocations/lvl_{locationTypeName}");
		if (flag)
		{
			matLocationBlackAndWhite.SetTexture("_MainTex", texture);
			locationImage.material = matLocationBlackAndWhite;
		}
		else
		{
			matLocationColor.SetTexture("_MainTex", texture);
			locationImage.material = matLocationColor;
		}
		// The image takes the texture's native size, for example 512 by 256 pixels, and GetWidth
		// later reads it back from the RectTransform.
		locationImage.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		locationImage.RecalculateMasking();
		lockIcon.gameObject.SetActive(flag);
		backgroundBlocker.gameObject.SetActive(flag);
	}

	public void ToggleElement(bool value)
	{
		base.gameObject.SetActive(value);
	}

	public float GetWidth()
	{
		return (base.transform as RectTransform).rect.size.x;
	}
}
