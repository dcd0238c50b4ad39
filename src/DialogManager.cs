/*
 * Plays dialog sequences stored as consecutive entries in the dialogs master list. StartDialog
 * looks up the first entry by id and either shows it at once or lets Update count an unscaled
 * delay down to StartDialogNow. StartDialogNow locates the entry in the list cached at
 * "EvnMasterListReadFinished", so that list must be loaded before any dialog starts. ShowNextText
 * then steps through the following entries. It grants each entry's reward once, swaps the popup
 * when the size changes and stops on endDialog or at the end of the list. EndDialog closes the
 * popup, resets state and dispatches the ended event.
 */
using UnityEngine;
using System.Collections.Generic;
using telvenia.math;

public class DialogManager : MonoBehaviorSingleton<DialogManager>
{
	public enum DialogAlignment {LEFT, RIGHT, CENTER, TOP, BOTTOM}
	public enum DialogSize {BIG, SMALL}
	
	private List<DialogsEntry> dialogsEntries;
	private DialogsEntry currentDialogEntry;
	private DialogMsgBoxBase currentMsgBox;
	private string currentDialogId;
	/// <summary>
	/// A value of -1 means no dialog is running. Otherwise it is the index of currentDialogEntry in
	/// dialogsEntries.
	/// </summary>
	private int currentEntryIndex = -1;
	private bool rewardShowed;
	/// <summary>
	/// Seconds left before a delayed dialog opens. Zero means nothing is pending.
	/// </summary>
	private float delay = 0;
	private bool fullBlockerAlpha;
	private bool openingDialogWithDelay;
	private bool finishLoading;
	private DialogSize lastPopupSize;
	/// <summary>
	/// While true, ShowNextText will grant a reward but never advance, so only EndDialog finishes
	/// the dialog.
	/// </summary>
	private bool waitActionToEndDialog = false;

	public bool OpeningDialogWithDelay
	{
		get{ return openingDialogWithDelay; }
	}

	public bool FinishLoading {
		get {
			return finishLoading;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
        finishLoading = false;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.AddListener("EvnMasterListReadFinished", OnMasterListReadFinished, null);
    }

    private void Update()
    {
		if(delay > 0)
		{
			// Unscaled time keeps the countdown running while the game's timeScale is paused. A
			// 0.5 s delay at 60 fps opens after about 30 frames.
			delay -= Time.unscaledDeltaTime;
			if(delay <= 0)
			{
				StartDialogNow();
				openingDialogWithDelay = false;
			}
		}
    }

    private void OnMasterListReadFinished(object sender, GameEvent evt)
    {
        dialogsEntries = MasterList<DialogsMasterList, DialogsEntry>.Instance.Entries;
		finishLoading = true;
    }

    public void StartUIActionDialog(string dialogId)
    {
		StartDialog(dialogId, 0, false);
		// StartDialog clears this flag, so it must be set afterwards. With zero delay the popup
		// already exists at this point.
		waitActionToEndDialog = true;
		if(currentMsgBox.SkipTextButton != null)
			currentMsgBox.SkipTextButton.gameObject.SetActive(false);
    }

    public void StartDialog(string dialogId, float delay = 0, bool fullAlpha = false)
    {
		waitActionToEndDialog = false;
		// Starting over an active dialog closes it through EndDialog, which also dispatches the
		// ended event for the old id.
		if(currentMsgBox != null)
		{
			Debug.LogWarningFormat("DialogManager. Tried to start dialog {0} but dialog {1} is still active", dialogId, currentDialogId);
			EndDialog();
		}
		
		DialogsEntry entry = MasterList<DialogsMasterList, DialogsEntry>.Instance.GetEntryById(dialogId);
		if (entry != null)
		{
			currentDialogEntry = entry;
			currentDialogId = dialogId;
			fullBlockerAlpha = fullAlpha;
			if(delay > 0)
			{
				openingDialogWithDelay = true;
				this.delay = delay;
			}
			else
				StartDialogNow();
		}
		else
		{
			// An unknown id wipes all state, including any pending delay.
			currentDialogEntry = null;
			currentDialogId = null;
			currentEntryIndex = -1;
			currentMsgBox = null;
			this.delay = 0;
		}
    }

	private void StartDialogNow()
	{
		MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnDialogStarted(currentDialogId));

		rewardShowed = false;
		// The position in the full list is what ShowNextText advances from.
		currentEntryIndex = dialogsEntries.IndexOf(currentDialogEntry);
		LoadAndShowDialogPopup();
		SetDialogPopupText();
	}

    private void LoadAndShowDialogPopup()
    {
		string guiName = string.Empty; 
		lastPopupSize = currentDialogEntry.size;
		// BIG entries use the popup with a character, and all other sizes use the simple popup.
		bool isBig = lastPopupSize == DialogSize.BIG;
		if(isBig)
			guiName = DialogMsgBoxWithCharacter.GUIName;
		else
			guiName = DialogMsgBoxSimple.GUIName; 
		 
		currentMsgBox = (DialogMsgBoxBase) LordUIMsgBoxManager.Instance.ShowPopup(guiName, false);
		if(isBig)
		{
			DialogMsgBoxWithCharacter bigMsgBox = (DialogMsgBoxWithCharacter)currentMsgBox;
			if(fullBlockerAlpha)
				bigMsgBox.SetFullBlockerAlpha();
			else bigMsgBox.ResetBlockerAlpha();
		}
    }

    private void SetDialogPopupText()
    {
        if (currentDialogEntry == null || currentMsgBox == null)
        {
            return;
        }
		currentMsgBox.SetDialogText(currentDialogEntry);
    }

    public void ShowNextText()
    {
		if(currentDialogEntry == null || currentEntryIndex == -1 || currentEntryIndex >= dialogsEntries.Count)
			return;
		
		// This is a two-step advance. The first call on an entry with a reward grants it and shows
		// the prize screen. OnPrizeScreenClosed calls back here, and because rewardShowed is now
		// true the dialog moves on.
		if(!rewardShowed && currentDialogEntry.rewardType != PrizeItemType.NONE)
		{
			Singleton<RewardsDataManager>.Instance.AddReward(currentDialogEntry.rewardType, currentDialogEntry.count, RewardType.DIALOG_REWARD);
			Singleton<RewardsViewManager>.Instance.ShowPrizeScreen(RewardType.DIALOG_REWARD, currentDialogEntry.rewardType, string.Empty, currentDialogEntry.count, 0);
			rewardShowed = true;
		}
		else
		{
			if(waitActionToEndDialog)
				return;
			
			rewardShowed = false;
			if(currentDialogEntry.endDialog)
			{
				EndDialog();
			}
			else
			{			
				// The next text is simply the next entry in master-list order.
				currentEntryIndex++;
	            if(currentEntryIndex >= dialogsEntries.Count)
	            {
					EndDialog();
	            }
	            else
	            {
					currentDialogEntry = dialogsEntries[currentEntryIndex];
					currentDialogId = currentDialogEntry.Id;
					MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnNewDialogText(currentDialogId));
	
					// The popup type follows the entry size, so a size change closes the current
					// box and opens the other kind.
					if(lastPopupSize != currentDialogEntry.size)
					{
						currentMsgBox.Close(MsgBoxResult.No, false);
						LoadAndShowDialogPopup();
					}
					SetDialogPopupText();
	            }
			}
		}
    }

    public void EndDialog()
    {
        if (currentMsgBox != null)
        {
            currentMsgBox.Close(MsgBoxResult.No, false);
        }
        currentDialogEntry = null;
        currentMsgBox = null;
		currentEntryIndex = -1;
		delay = 0;
		if(!string.IsNullOrEmpty(currentDialogId))
		{
			// The event id is the part before the first underscore: "intro_3" gives "intro", and
			// an id without an underscore is used whole.
			string eventId = currentDialogId.Split('_')[0];
			currentDialogId = null;
			MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnDialogEnded(eventId));
		}
    }

	public void OnPrizeScreenClosed()
	{
		ShowNextText();
	}

	public bool HasActiveDialog()
	{
		// This also returns true while a delayed dialog is pending, because currentDialogEntry is
		// set before the delay starts.
		if(currentDialogEntry == null && currentEntryIndex == -1)
			return false;
		
		return true;
	}
}
