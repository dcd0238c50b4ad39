/*
 * Album screen that lists collectable player cards by category. InitCommon gets the card pool,
 * loads the first category, builds one pooled toggle for each category active on the album, and
 * takes a 3D detail card from its pool. Selecting a category returns the shown cards to the pool
 * and fills the section with cards for the new category. Tapping a card opens the detail area.
 * Hiding the screen returns cards, toggles and the detail card to their pools, so InitCommon must
 * run again before reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AlbumScreen : LordUIScreen
{
	public static string GUIName = "CardsScreen";

	public ScrollRect				sectionScrollRect;
	public ScrollRect				categoriesScrollRect;
	public Transform 				categorySelectorsParent;
	public ToggleGroup				toggleGroup;
	public GameObject				cardDetailsArea;
	public Transform				cardDetailParent;
	public LordUIButton				cardDetailButton;

	public AlbumSection				albumSection;

	public GameObject				categorySelectorPrefab;
	public GameObject 				cardPrefab;

	AlbumCard3D						detailCard;

	List<AlbumCategoryToggle>		albumTogglesList = new List<AlbumCategoryToggle>();
	List<AlbumCard>					cardsList = new List<AlbumCard>();

	Pool							cardsPool;

	string							currentCategoryId = string.Empty;

	protected override void InitCommon()
	{
		cardsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(cardPrefab.name);

		List<AlbumCategoriesEntry> albumCategoriesList = AlbumCategoriesMasterList.Instance.Entries;

		// select first category
		OnCategorySelected(albumCategoriesList[0].Id, true);

		Pool albumCategoriesPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(categorySelectorPrefab.name);
		for (int i = 0; i < albumCategoriesList.Count; i++)
		{
			if (!albumCategoriesList[i].activeOnAlbum)
			{
				continue;
			}

			AlbumCategoryToggle toggle = albumCategoriesPool.Retrieve().GetComponent<AlbumCategoryToggle>();
			toggle.transform.SetParent(categorySelectorsParent);
			toggle.transform.localScale = Vector3.one;
			toggle.Init(albumCategoriesList[i].Id, toggleGroup, StringUtil.Compare(albumCategoriesList[i].Id, currentCategoryId) == 0);
			toggle.OnCategorySelected = OnCategorySelected;
			albumTogglesList.Add(toggle);
		}

		// Forces a layout pass so the scroll position set next uses the new toggles' sizes. A
		// position of 1 is the top.
		Canvas.ForceUpdateCanvases();
		categoriesScrollRect.verticalNormalizedPosition = 1.0f;

		detailCard = MonoBehaviorSingleton<PoolManager>.Instance.GetPool("AlbumCard3D").Retrieve().GetComponent<AlbumCard3D>();
		detailCard.transform.SetParent(cardDetailParent);
		detailCard.transform.localPosition = Vector3.zero;
		detailCard.transform.localScale = Vector3.one;

		cardDetailsArea.SetActive(false);

		cardDetailButton.onClick.AddListener(CloseDetails);
	}

	void LoadCards()
	{
		List<PlayerPropertiesEntry> playerPropsEntries = PlayerPropertiesMasterList.Instance.Entries;
		UserData userData = Singleton<UserDataManager>.Instance.UserData;
		for (int i = 0; i < playerPropsEntries.Count; i++)
		{
			System.Collections.Hashtable playerProps = playerPropsEntries[i].playerPropsDic;
			// A card is made only for players whose CollectablePack is not NONE and whose
			// AlbumCategory matches the current category.
			CollectableTypes type = (CollectableTypes)MiniJSONUtils.GetInt32(playerProps, "CollectablePack");
			string playerCategoryId = MiniJSONUtils.GetString(playerProps, "AlbumCategory");
			if ((type != CollectableTypes.NONE) && (StringUtil.Compare(playerCategoryId, currentCategoryId) == 0))
			{
				AlbumCard card = cardsPool.Retrieve().GetComponent<AlbumCard>();
				cardsList.Add(card);
				card.transform.SetParent(albumSection.transform);
				card.transform.localScale = Vector3.one;

				// Players the user does not have get default data built from their id and
				// appearance, so every player in the category gets a card.
				PlayerDataProps playerDataProps = null;
				if (userData.HasPlayer(playerPropsEntries[i].Id))
				{
					playerDataProps = userData.GetPlayerData(playerPropsEntries[i].Id);
				}
				else
				{
					playerDataProps = new PlayerDataProps(playerPropsEntries[i].Id, playerPropsEntries[i].appearanceId);
				}

				card.InitWithPlayer(playerDataProps);
				card.OnShowDetails = ShowCard;
			}
		}

		albumSection.RefreshSize();
	}

	void ShowCard(PlayerDataProps playerDataProps)
	{
		// Taps are ignored while the list is moving with positive vertical velocity above 0.1.
		if (sectionScrollRect.velocity.y > 0.1f)
		{
			return;
		}

		cardDetailsArea.SetActive(true);
		detailCard.InitWithPlayer(playerDataProps);
	}

	public void CloseDetails()
	{
		cardDetailsArea.SetActive(false);
	}

	void OnCategorySelected(string categoryId, bool force = false)
	{
		// Reselecting the current category does nothing unless force is set.
		if ((StringUtil.Compare(categoryId, currentCategoryId) == 0) && (!force))
		{
			return;
		}

		CleanCards();

		currentCategoryId = categoryId;
		albumSection.Init(currentCategoryId);
		LoadCards();

		sectionScrollRect.verticalNormalizedPosition = 1.0f;
	}

	void CleanCards()
	{
		// Cards go back to the pool, and the list is cleared so none is returned twice.
		for (int i = 0; i < cardsList.Count; i++)
		{
			cardsList[i].GetComponent<PoolGameObject>().Return();
		}
		cardsList.Clear();
	}

	protected override void OnAboutToBeHidden()
	{
		CleanCards();

		for (int i = 0; i <	albumTogglesList.Count; i++)
		{
			albumTogglesList[i].GetComponent<PoolGameObject>().Return();
		}
		albumTogglesList.Clear();

		detailCard.GetComponent<PoolGameObject>().Return();
	}
}
