/*
 * Small cup icon button that shows a locked or unlocked image based on tournament progress and,
 * when clicked, reports its stored index to an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupMini : MonoBehaviour
{
	public delegate void ButtonCallback(int index);

	public Image cupImageUnlocked;

	public Image cupImageLocked;

	public Button button;

	private int index;

	public ButtonCallback OnClick;

	private void Start()
	{
		button.onClick.AddListener(OnButtonClick);
	}

	public void Init(int index, TournamentEntry entry, ButtonCallback callback = null)
	{
		this.index = index;
		OnClick = callback;
		TournamentsProgressData tournamentProgress = Singleton<ProgressManager>.Instance.GetTournamentProgress(entry.Id);
		bool flag = !tournamentProgress.tournamentUnlocked;
		cupImageUnlocked.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon($"{entry.CupIcon}_mini");
		// Both images use the same mini icon sprite, and only one of them is active depending on
		// the lock state.
		cupImageLocked.sprite = cupImageUnlocked.sprite;
		cupImageUnlocked.gameObject.SetActive(!flag);
		cupImageLocked.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Does nothing when Init was given no callback.
	/// </summary>
	private void OnButtonClick()
	{
		if (OnClick != null)
		{
			OnClick(index);
		}
	}
}
