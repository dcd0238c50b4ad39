/*
 * Shows one reward kind in a pack offer row. Each Init method first switches the LordUILayout to a
 * named layout, then fills only the icon and text fields that layout uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackOfferItem : MonoBehaviour 
{
	public Image packIcon;
	public Image playerIcon;
	public Image ballIcon;
	public LordUITextMeshPro descriptionTextYellow;
	public LordUITextMeshPro descriptionTextWhite;
	public LordUITextMeshPro descriptionTextPlayerOrBallName;
	public LordUILayout layout;

	public void InitWithPack(BoosterPackType packType)
	{
		string packTypeName = packType.ToString();

		layout.LoadFromLayout("BoosterPack");
		packIcon.sprite = IconFactory.Instance.GetIcon(packTypeName + "_Small");
		// The localization key is the pack name plus FullName, so Gold gives GoldFullName. The
		// same key is also passed as the last argument.
		descriptionTextYellow.SetTags(new object[] { LordUILocalization.Instance.GetText("BoosterPackNames", string.Format("{0}FullName", packTypeName), string.Format("{0}FullName", packTypeName)) });
	}

	public void InitWithGems(string desc)
	{
		layout.LoadFromLayout("Gem");
		descriptionTextWhite.SetTags(new object[] { desc });
	}

	public void InitWithSkullies(string desc)
	{
		layout.LoadFromLayout("Skullie");
		descriptionTextWhite.SetTags(new object[] { desc });
	}

	public void InitWithPlayer(string playerId)
	{
		layout.LoadFromLayout("Player");
		PlayerPropertiesEntry playerPropertiesEntry = PlayerPropertiesMasterList.Instance.GetEntryById(playerId);

		// The name comes from the master list entry, and the portrait comes from its appearanceId
		// rather than the player id.
		descriptionTextPlayerOrBallName.SetTags(new object[] { playerPropertiesEntry.playerName });
		playerIcon.sprite = PlayersResourcesManager.Instance.GetPortrait(playerPropertiesEntry.appearanceId);
	}

	public void InitWithBall(string ballId)
	{
		layout.LoadFromLayout("Ball");
		ballIcon.sprite = IconFactory.Instance.GetIcon(ballId);
		// The ball id is used both as the icon name and as the localization key.
		descriptionTextPlayerOrBallName.SetTags(new object[] { LordUILocalization.Instance.GetText("Balls", ballId, ballId) });
	}
}
