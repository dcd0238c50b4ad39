/*
 * The big dialog popup. Each text chooses the top or bottom message field by character name before
 * typing starts. The blocker alpha can be forced opaque or restored to the value captured in
 * OnAwake.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DialogMsgBoxWithCharacter : DialogMsgBoxBase
{
	public const string GUIName = "DialogPopup";
	
	public LordUILayout messageLayout;
	public LordUITextMeshPro bottomMessageText;
	public LordUITextMeshPro topMessageText;

	private float originalBlockerAlpha;


	protected override void OnAwake()
	{
		base.OnAwake();
		// The prefab's alpha is stored here so ResetBlockerAlpha can restore it after
		// SetFullBlockerAlpha.
		originalBlockerAlpha = blocker.color.a;
	}

	public override void SetDialogText(DialogsEntry dialogsEntry)
    {
		SkipDialogButton.gameObject.SetActive(dialogsEntry.skippable);

		// TextField is swapped to the chosen field, so the base class Update types into that
		// field.
		if(dialogsEntry.character.StartsWith("ClubOwner"))
		{
			messageLayout.LoadFromLayout("TextAtTop");
			TextField = topMessageText;
		}
		else
		{
			messageLayout.LoadFromLayout("TextAtBottom");
			TextField = bottomMessageText;
		}

		// Typing state is reset only after the swap, so the new field starts empty.
		state = State.Writing;
		nextText = LordUILocalization.Instance.GetText("Dialogs",  dialogsEntry.Id, "!BAD_TEXT!");
		currentTime = 0;
		currentChar = 0;
		TextField.text = string.Empty;

		SetCharacter(dialogsEntry.character, dialogsEntry.alignment);
    }

	public void SetFullBlockerAlpha()
	{
		Color blockerColor = blocker.color;
		blockerColor.a = 1.0f;
		blocker.color = blockerColor;
	}

	public void ResetBlockerAlpha()
	{
		Color blockerColor = blocker.color;
		blockerColor.a = originalBlockerAlpha;
		blocker.color = blockerColor;
	}
}
