/*
 * Fills one daily reward tile from a DailyRewardsEntry and animates the claim of the current day.
 * Init picks the claimed or active layout, writes the 1-based day number, and sets the icon
 * sprite, label text, icon position and scale according to the reward type. For the tile marked
 * current, Update counts one second after Init, then switches the tile to the claimed layout,
 * disables its button and plays a beep. accumTime doubles as the timer and as an off switch:
 * float.MinValue means no animation is pending.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily reward item script
/// </summary>
public class DailyRewardItem : MonoBehaviour 
{
	#region Public Variables
	/// <summary>
	/// Shows the 1-based day number, set in Init from the entry's rewardIndex.
	/// </summary>
	public LordUITextMeshPro dayText;

	public Image iconImage;

	public Pulse pulseComponent;
	
	public LordUIButton button;

	public LordUITextMeshPro labelValue;
	#endregion
	
	#region Private Variables
	private LordUILayout layout;

	/// <summary>
	/// Seconds since Init for the current tile; float.MinValue when no claim animation should run.
	/// </summary>
	private float accumTime;

	/// <summary>
	/// Only when true does Update advance accumTime.
	/// </summary>
	private bool current;

	/// <summary>
	/// Every icon placement in Init uses this x and IconPosZ; only y and scale change per reward
	/// type.
	/// </summary>
	private const float IconPosX = 21f;
	private const float IconPosZ = 0f;
	#endregion

	#region Functions
	/// <summary>
	/// Call before the tile is shown; the screen passes claimed for days before the current one and
	/// current for exactly that day. For a current tile that is not claimed, accumTime starts at 0
	/// so Update plays the claim a second later.
	/// </summary>
	public void Init(DailyRewardsEntry entry, bool claimed, bool current)
	{
		this.current = current;
		layout = GetComponent<LordUILayout>();
		pulseComponent.EndPulse();
		// Starting from float.MinValue, adding frame times never passes 1, so Update does nothing
		// unless the branch below resets the value.
		accumTime = float.MinValue;
		if (claimed)
		{
			layout.LoadFromLayout("CLAIMED");
			button.interactable = false;
		}
		else
		{
			layout.LoadFromLayout("ACTIVE");
			button.enabled = false;
			if (current)
			{
				accumTime = 0f;
			}
		}

		// rewardIndex is 0-based, so index 0 shows day 1.
		dayText.SetTags(entry.rewardIndex + 1);
		var iconImageTransform = iconImage.transform as RectTransform;
		switch (entry.rewardType)
		{
			case PrizeItemType.SKULLIES:
				iconImage.sprite = IconFactory.Instance.GetIcon("CoinIcon");
				labelValue.SetTags(entry.amount);
				iconImage.transform.localPosition = new Vector3(IconPosX, 24.5f, IconPosZ);
				iconImage.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				labelValue.enabled = true;
				break;
			case PrizeItemType.GEMS:
				iconImage.sprite = IconFactory.Instance.GetIcon("GemIcon");
				labelValue.SetTags(entry.amount);
				iconImage.transform.localPosition = new Vector3(IconPosX, 24.5f, IconPosZ);
				iconImage.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				labelValue.enabled = true;
				break;
			case PrizeItemType.XP_BOOST:
				iconImage.sprite = IconFactory.Instance.GetIcon("XPBoost");
				labelValue.SetTags(entry.amount);
				iconImage.transform.localPosition = new Vector3(IconPosX, 24.5f, IconPosZ);
				iconImage.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_FREE:
				iconImage.sprite = IconFactory.Instance.GetIcon("Free_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Free", "Free"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_COMMON:
				iconImage.sprite = IconFactory.Instance.GetIcon("Common_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Common", "Common"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_BRONZE:
				iconImage.sprite = IconFactory.Instance.GetIcon("Bronze_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Bronze", "Bronze"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_SILVER:
				iconImage.sprite = IconFactory.Instance.GetIcon("Silver_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Silver", "Silver"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_GOLD:
				iconImage.sprite = IconFactory.Instance.GetIcon("Gold_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Gold", "Gold"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BOOSTER_PACK_PLATINUM:
				iconImage.sprite = IconFactory.Instance.GetIcon("Platinum_Small");
				labelValue.SetTags(LordUILocalization.Instance.GetText("BoosterPackNames", "Platinum", "Platinum"));
				labelValue.enabled = true;
				break;
			case PrizeItemType.BALL:
				iconImage.sprite = IconFactory.Instance.GetIcon(entry.prizeId);
				iconImage.transform.localPosition = new Vector3(IconPosX, 20f, IconPosZ);
				iconImage.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				labelValue.enabled = false;
				break;
			case PrizeItemType.PLAYER:
				iconImage.sprite = PlayersResourcesManager.Instance.GetPortrait(entry.prizeId);
				// The localPosition set on the next line replaces this y value.
				iconImageTransform.anchoredPosition = new Vector2(iconImageTransform.anchoredPosition.x, 3f);
				iconImage.transform.localPosition = new Vector3(IconPosX, 32f, IconPosZ);
				iconImage.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
				PlayerPropertiesEntry playerEntry = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(entry.prizeId);
				labelValue.SetTags(playerEntry.playerName);
				labelValue.enabled = true;
				break;
			// Unknown types leave the sprite, label and transform as the prefab or an earlier Init
			// left them.
			default:
				break;
		} 

		// The booster pack cases above set no transform; this gives them the same y of 24.5 and
		// 0.7 scale used for currencies and XP boosts.
		if (entry.rewardType == PrizeItemType.BOOSTER_PACK_FREE
			|| entry.rewardType == PrizeItemType.BOOSTER_PACK_COMMON
			|| entry.rewardType == PrizeItemType.BOOSTER_PACK_BRONZE
			|| entry.rewardType == PrizeItemType.BOOSTER_PACK_SILVER
			|| entry.rewardType == PrizeItemType.BOOSTER_PACK_GOLD
			|| entry.rewardType == PrizeItemType.BOOSTER_PACK_PLATINUM)
		{
			iconImage.transform.localPosition = new Vector3(IconPosX, 24.5f, IconPosZ);
			iconImage.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
		}
	}
	
	/// <summary>
	/// Fires once: at about 60 frames per second, accumTime passes 1 after roughly 61 frames, the
	/// claimed look is applied, and the reset to float.MinValue stops any repeat.
	/// </summary>
	private void Update () 
	{
		if (current)
		{
			accumTime += Time.deltaTime;
			if (accumTime > 1f)
			{
				layout.LoadFromLayout("CLAIMED");
				button.interactable = false;
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("uiBeep");
				accumTime = float.MinValue;
			}
		}
	}
	#endregion
}
