/*
 * Singleton UI panel for one player's action commands. It holds the panel, the command buttons,
 * and the text fields for command names and action points, plus the current player, the selected
 * index and visibility state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionBarUI : MonoBehaviorSingleton<ActionBarUI>
{
	public GameObject	panel;
	public Button[]	actionCmds;
	public LordUITextMeshPro []	actionCmdTxts;
	public LordUITextMeshPro []	actionPointsTxts;

	public Image arrowAction1;

	Image []		actionImgs;

	PlayerLogic	currentPlayer;
	bool			isAttacking;
	int				selectedIdx;
	bool			isVisible;
	int				visibleActions;

	void Awake()
	{
		// Calls the singleton base class's Awake, which this Awake would otherwise hide, so the
		// base setup still runs.
		base.Awake();
	}

	void OnDestroy()
	{
	}

	void Update()
	{
		// Skips per-frame work while the match manager reports the match as paused.
		if (MonoBehaviorSingleton<MatchManager>.Instance.IsPaused())
		{
			return;
		}
	}

	public void ShowTutorialArrow()
	{
	}

	public void HideTutorialArrow()
	{
	}

	void OnActionEnergyValueChanged(object sender, GameEvent e)
	{
	}

	void UpdateActionButtonState()
	{
	}

	public void Show(PlayerLogic player)
	{
	}

	public void Hide()
	{
	}

	void ChangeSelectedButton(int idx)
	{

	}

	public void TapDown(int idx)
	{
	}
}
