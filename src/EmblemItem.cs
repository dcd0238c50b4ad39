/*
 * A clickable entry in the emblem editor list, tied to a decoration or label through itemId.
 * Clicking toggles selection: selecting first asks the editor for the current section to unselect
 * its items and hide the selector, then asks it to select this itemId and shows selectedImage. In
 * other sections only the highlight changes. Init supplies the ids.
 */
using CALVORIO;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using CALVORIO.utils;


public class EmblemItem : MonoBehaviour
{
	public RawImage imgIcon;
	public Button selectButton;
	public GameObject selectedImage;
	
	private string entryId;

	/// <summary>
	/// Holds -1 until Init gives the item an id.
	/// </summary>
	private int itemId = -1;
	private GameObject emblemItemGORef;
	
	public string GetEntryId() { return entryId; }
	public int GetId() { return itemId; }
	
	private Color color;
	private Texture2D originalTexture;

	public GameObject GetEmblemItemGORef() { return emblemItemGORef; }
	public Color GetColor() { return color; }
	public void SetColor(Color col) { color = col; }
	
	public Texture2D GetOriginalTexture() { return originalTexture; }
	
	private void Awake()
	{
		// The highlight starts hidden to match selected being false.
		selectButton.onClick.AddListener(ToggleSelect);
		selectedImage.SetActive(false);
	}

	private bool selected;
	public bool Selected { get { return selected;  } }

	private int slotIndex;
	
	public void Init( string entryId, int itemId, int slotIndex, GameObject emblemItemGO, Texture2D texture = null )
	{
		this.entryId = entryId;
		this.itemId = itemId;
		this.slotIndex = slotIndex;	
		this.emblemItemGORef = emblemItemGO;
		originalTexture = texture;
	}

	private void ToggleSelect()
	{
		if (selected)
		{
			// Deselecting also clears the section editor's selection and hides the selector, not
			// just this item's flag.
			UnselectAll();
			Unselect();
		}
		else
		{
			Select();
		}
	}

	private void UnselectAll()
	{
		
		EmblemSections sec = MonoBehaviorSingleton<EmblemEditor>.Instance.CurrentSection;

		switch (sec)
		{
			case EmblemSections.DECORATIONS:
			{
				MonoBehaviorSingleton<EmblemDecorationsEditor>.Instance.UnSelectAllDecoItems(itemId);
				break;
			}
			
			case EmblemSections.LABELS:
			{
				MonoBehaviorSingleton<EmblemLabelEditor>.Instance.UnSelectAllLabelItems(itemId);
				break;
			}
		}
		
		MonoBehaviorSingleton<EmblemEditor>.Instance.HideSelector();
	}
	
	public void Select()
	{
		UnselectAll();
		
		EmblemSections sec = MonoBehaviorSingleton<EmblemEditor>.Instance.CurrentSection;

		switch (sec)
		{
			case EmblemSections.DECORATIONS:
			{
				
				MonoBehaviorSingleton<EmblemDecorationsEditor>.Instance.SelectDecoItem(itemId);
				break;
			}
			
			case EmblemSections.LABELS:
			{
				MonoBehaviorSingleton<EmblemLabelEditor>.Instance.SelectLabelItem(itemId);
				break;
			}
		}

		selected = true;
		selectedImage.SetActive(selected);
	}
	
	public void Unselect()
	{
		selected = false;
		selectedImage.SetActive(selected);
	}
	
	public int GetSlotIndex() { return slotIndex; }
	public void SetSlotIndex(int slotIndex) { this.slotIndex = slotIndex; }
	
}
