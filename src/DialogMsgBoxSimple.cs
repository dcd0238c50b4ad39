/*
 * A popup without a big character. It types the localized text, forces side alignments to BOTTOM,
 * and shows the character container only when the entry names a character.
 */
using UnityEngine;

public class DialogMsgBoxSimple : DialogMsgBoxBase
{
	public const string GUIName = "DialogPopupSimple";

	public LordUILayout alignmentLayout;

	public override void SetDialogText(DialogsEntry dialogsEntry)
	{
		state = State.Writing;
		nextText = LordUILocalization.Instance.GetText("Dialogs", dialogsEntry.Id, "!BAD_TEXT!");
		TextField.text = string.Empty;
		currentTime = 0;
		currentChar = 0;

		// This writes BOTTOM back into the entry object itself, so the entry keeps that alignment
		// afterwards.
		if(dialogsEntry.alignment == DialogManager.DialogAlignment.LEFT
		   || dialogsEntry.alignment == DialogManager.DialogAlignment.RIGHT)
			dialogsEntry.alignment = DialogManager.DialogAlignment.BOTTOM;
		alignmentLayout.LoadFromLayout(dialogsEntry.alignment.ToString());

		if(!string.IsNullOrEmpty(dialogsEntry.character))
		{
		    // The container is the parent of the first character object.
		    CharacterGameObjects[0].transform.parent.gameObject.SetActive(true);
		    SetCharacter(dialogsEntry.character);
		}
		else CharacterGameObjects[0].transform.parent.gameObject.SetActive(false);
	}
}
