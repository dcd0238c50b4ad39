/*
 * Base dialog popup with typewriter text. A subclass's SetDialogText sets nextText and the Writing
 * state, and Update then reveals the text one character at a time. The skip-text button finishes
 * the text on its first press and asks DialogManager for the next text on its second. The
 * skip-dialog button ends the whole dialog.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogMsgBoxBase : LordUIMsgBox
{
	/// <summary>
	/// Update subtracts this interval at most once per frame, so in practice one character appears
	/// per frame. A 120-character text takes about 2 s at 60 fps.
	/// </summary>
	protected const float TIME_BETWEEN_CHARS = 0.0001f;
	
	public Button SkipDialogButton;
	public Button SkipTextButton;
	protected enum State {Writing, Done}
	protected State state;

	public List<GameObject> CharacterGameObjects = new List<GameObject>();

	protected float currentTime;
	protected int currentChar;
	protected string nextText = string.Empty;

	protected GameObject currentCharacter;

	protected override void OnAwake()
	{
		base.OnAwake();
		if(SkipDialogButton != null)
			SkipDialogButton.onClick.AddListener(OnSkipDlg);
		if(SkipTextButton != null)
			SkipTextButton.onClick.AddListener(OnSkipText);
	}

	void OnSkipDlg()
	{
		MonoBehaviorSingleton<DialogManager>.Instance.EndDialog();
	}
	private void OnSkipText()
	{
		if(state == State.Writing)
		{
			// The first press completes the text instead of advancing.
			TextField.text = nextText;
			currentTime = 0;
			state = State.Done;
		}
		else
			MonoBehaviorSingleton<DialogManager>.Instance.ShowNextText();
	}

	protected void Update()
	{
		if(state == State.Writing)
		{
			currentTime += Time.unscaledDeltaTime;
			if(currentTime >= TIME_BETWEEN_CHARS)
			{
				currentTime -= TIME_BETWEEN_CHARS;
				currentChar++;
				// Once currentChar reaches the length, the full text is set and writing stops.
				if(currentChar >= nextText.Length)
				{
					TextField.text = nextText;
					state = State.Done;
				}
				else
					TextField.text = nextText.Substring(0, currentChar);
			}
		}
	}

	public virtual void SetDialogText(DialogsEntry dialogsEntry)
	{}

	protected void SetCharacter(string character, DialogManager.DialogAlignment alignment)
	{
		SetCharacter(character);

		// The alignment name picks a layout on the character object itself, while the full
		// character name picks one on its first child.
		LordUILayout characterLayout = currentCharacter.GetComponent<LordUILayout>();
		if(characterLayout != null)
		    characterLayout.LoadFromLayout(alignment.ToString());
	}

	protected void SetCharacter(string character)
	{
		// The object is chosen by the prefix before "_": "Hero_Happy" selects "Hero". All objects
		// are hidden before that one is shown.
		currentCharacter = GetCharacterGameObject(character.Split('_')[0]);
		for (int i = 0; i < CharacterGameObjects.Count; i++)
		{
			CharacterGameObjects[i].SetActive(false);
		}
		currentCharacter.SetActive(true);
		LordUILayout characterLayout = currentCharacter.transform.GetChild(0).GetComponent<LordUILayout>();
		characterLayout.LoadFromLayout(character);
	}

	protected GameObject GetCharacterGameObject(string name)
	{
		for(int i = 0 ; i < CharacterGameObjects.Count ; i++)
		{
			if(CharacterGameObjects[i].name == name)
				return CharacterGameObjects[i];
		}
		return null;
	}
}
