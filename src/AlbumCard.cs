/*
 * Shows one album entry. InitWithPlayer fills the card through the base class. If the user does
 * not own that appearance, it switches to an empty-slot view that shows the player's name and
 * portrait. Clicking an owned card passes its player data to whatever is subscribed to
 * OnShowDetails.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumCard : Card
{
    public GameObject slotEmpty;
    public Button albumButton;
    public Image playerMissingImage;

    public delegate void ShowDetails(PlayerDataProps playerDataProps);
    public ShowDetails OnShowDetails;

    void Awake()
    {
        albumButton.onClick.AddListener(OnAlbumClick);
    }

    void OnEnable()
    {
        // Resets to the front view each time the card is enabled, since an earlier InitWithPlayer
        // may have left the empty slot showing.
        slotEmpty.SetActive(false);
        cardFront.SetActive(true);
    }

	public override void InitWithPlayer(PlayerDataProps playerDataProps, bool loadPortrait = true, bool ignoreOwnership = false, bool showLevel = false)
	{
		// The base call always loads the portrait and never ignores ownership, whatever the caller
		// passed.
		base.InitWithPlayer(playerDataProps, true, false, showLevel);

		if (!ignoreOwnership && !Singleton<UserDataManager>.Instance.UserData.HasCard(playerDataProps.appearanceId))
		{
			albumButton.gameObject.SetActive(false);
			cardFront.SetActive(false);
			slotEmpty.SetActive(true);
			
			slotEmpty.GetComponentInChildren<LordUITextMeshPro>().SetTags(playerDataProps.GetName());
			// Copies the portrait sprite that the base call just set, so the base call must run
			// first.
			playerMissingImage.sprite = playerImage.sprite;
		}
		else
		{
			albumButton.gameObject.SetActive(true);
		}
	}

    void OnAlbumClick()
    {
        // Nothing happens when no handler is subscribed.
        if (OnShowDetails != null)
        {
            OnShowDetails(playerData);
        }
    }
}
