/*
 * One toggle in the album's category selector. Init looks up the category entry and loads its icon
 * layout, then fills the layout-specific part: the id's last character for World, a flag icon
 * named after the id for Flag, or a fixed year text otherwise. It then joins the given toggle
 * group and subscribes to value changes. Switching the toggle on reports the stored category id
 * through OnCategorySelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumCategoryToggle : MonoBehaviour
{
	public delegate void CategorySelected(string categoryId, bool force = false);

	public LordUILayout layout;
	public LordUITextMeshPro yearText;
	public LordUITextMeshPro worldText;
	public Image flagImage;

	string categoryId;
	Toggle toggle;

	public CategorySelected OnCategorySelected;

	public void Init(string categoryId, ToggleGroup toggleGroup, bool isOn = false)
	{
		this.categoryId = categoryId;
		AlbumCategoriesEntry category = MasterList<AlbumCategoriesMasterList, AlbumCategoriesEntry>.Instance.GetEntryById(categoryId);
		layout.LoadFromLayout(category.iconLayout);
		if (StringUtil.Compare(category.iconLayout, "World") == 0)
		{
			// World layouts show only the id's last character, so the id must not be empty.
			worldText.SetTags(categoryId[categoryId.Length - 1]);
		}
		else if(StringUtil.Compare(category.iconLayout, "Flag") == 0)
		{
			flagImage.sprite = MonoBehaviorSingleton<IconFactory>.Instance.GetIcon(categoryId + "_Flag");
		}
		else
		{
			yearText.SetTags(("'78"));
		}

		toggle = GetComponent<Toggle>();
		toggle.group = toggleGroup;
		toggle.isOn = isOn;

		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(bool value)
	{
		// Only switching on fires the callback, and force is left at its default of false.
		if (value && OnCategorySelected != null)
		{
			OnCategorySelected(categoryId);
		}
	}

	void OnDisable()
	{
		if (toggle != null)
		{
			// Clears every listener, so a pooled toggle must be given Init again before it reports
			// selections.
			toggle.onValueChanged.RemoveAllListeners();
		}
	}

}
