/*
 * Fills a 3D album card through the base Card and picks its bottom layout by context: "LevelOff"
 * while the album screen is active, otherwise InitWithLevel(false). Enabling the card replays its
 * intro transition, and disabling it hides the player UI camera when that camera exists.
 */
using UnityEngine;

public class AlbumCard3D : Card
{
	public LordUITransitionPro transition;

	public override void InitWithPlayer(PlayerDataProps playerDataProps, bool loadPortrait = true, bool ignoreOwnership = false, bool showLevel = false)
	{
		base.InitWithPlayer(playerDataProps, true, false, showLevel);

		PlayerAppearanceEntry entry = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetEntryById(playerDataProps.appearanceId);
		PlayerProps playerProps = new PlayerProps(playerData);
	}

	protected override void InitBottomLayout()
	{
		// Cards without a bottom layout skip the layout choice entirely.
		if (bottomLayout == null)
		{
			return;
		}

		if (MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(AlbumScreen.GUIName))
		{
			bottomLayout.LoadFromLayout("LevelOff");
		}
		else
		{
			InitWithLevel(false);

		}
	}

	void OnEnable()
	{
		// Reset comes first so the intro plays from its beginning on every enable.
		transition.Reset();
		transition.StartIntroTransition();
	}

	void OnDisable()
	{
		if (MonoBehaviorSingleton<PlayerUICamera>.IsAvailable())
		{
			MonoBehaviorSingleton<PlayerUICamera>.Instance.Hide();
		}
	}
}
