/*
 * Runs a screen where the user drags reserve players and XP cans into four slots to level up or
 * evolve one chosen player. Init fills the scroll list with pooled portraits and can items and
 * hooks up the drag-and-drop callbacks. A finished drag either puts the element into a free slot
 * it overlaps or sends it back to the scroll list, and every change to the slots calls
 * UpdateSacrificeResults. That method works out the projected XP, level, stats, price, blockers
 * and slot layouts. The upgrade and evolve clicks spend soft currency, remove the sacrificed
 * players from the user data, save, and empty the slots, using the fields cached by the last
 * recompute.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Init must run before any drag, because the drag callbacks, the pools and currentPlayerProps are
/// all set there.
/// </summary>
public class UpgradeCharacterPanel : MonoBehaviour
{

	public RectTransform portraitsParent;
	public UpgradeDragAndDrop upgradeDragAndDrop;
	public Transform playerPortraitParent;
	/// <summary>
	/// Added to the local position of any element placed in a slot, so slotted items can sit off
	/// the slot's centre.
	/// </summary>
	public Vector3 portraitOffset;
	
	/// <summary>
	/// Indexed in step with upgradeSlots, removeButtons, slotBlockers and slotsElements; the layout
	/// code addresses indices 0 to 3 directly, so each array needs at least four entries.
	/// </summary>
	public Image[] bgImageSlot;
	public RectTransform[] upgradeSlots = new RectTransform[4];
	public LordUIButton[] removeButtons = new LordUIButton[4];
	/// <summary>
	/// Each blocker is shown over an empty slot while the player is maxed or will be maxed;
	/// OnDragEnd hides the blocker when an evolve material fills that slot.
	/// </summary>
	public GameObject[] slotBlockers;
	
	public StatText statTextSpeed;
	public StatText statTextShoot;
	public StatText statTextPrecision;
	public StatText statTextDribbling;
	public StatText statTextDefense;
	public StatText statTextPhysic;
	public LordUIButton upgradeButton;
	public LordUITextMeshPro upgradePriceText;
	public LordUIButton evolveButton;
	public LordUITextMeshPro evolvePriceText;
	public LordUIButton filtersButton;
	public LordUIButton removeFiltersButton;
	
	public GameObject portraitPrefab;
	public GameObject cannedXpPrefab;
	
	/// <summary>
	/// An entry is null when its slot is empty. Every placement, removal and recompute goes by this
	/// array rather than by the slot transforms' children.
	/// </summary>
	private Transform[] slotsElements = new Transform[4]; // PlayerElements or CannedXp Objects
	
	/// <summary>
	/// Holds the portrait of the player being upgraded as well as the reserve portraits, because
	/// LoadPortrait adds both; RefreshFilters skips the first by comparing PlayerData.
	/// </summary>
	private List<PlayerPortraitElement> portraitsElements = new List<PlayerPortraitElement>();
	/// <summary>
	/// One stack item per entry in userData.xpCans, added in index order, so a can's CanIndex
	/// doubles as its position in this list.
	/// </summary>
	private List<CannedXpItem> xpCansItems = new List<CannedXpItem>();
	/// <summary>
	/// Hidden copies handed out by OnValidDrag; a copy counts as free while currentOnSlot is false.
	/// </summary>
	private List<CannedXpItem> xpCanItemsToDrag = new List<CannedXpItem>();
	private Pool portraitsPool;
	
	private UserData userData;
	private UserDataManager userDataManager;
	private PlayerPortraitElement playerToUpgradePortrait;
	/// <summary>
	/// Set in OnDragStart and read in OnDragEnd.
	/// </summary>
	private Transform elementDragged;

	private PlayerProps currentPlayerProps;
	/// <summary>
	/// Rebuilt from scratch on each UpdateSacrificeResults call; TryUpgrade and OnEvolveClick
	/// remove exactly these players from the user data.
	/// </summary>
	private List<PlayerDataProps> playersDataToScrifice = new List<PlayerDataProps>();
	/// <summary>
	/// Sum of XpAmount of the can copies currently in slots, added without the sacrifice
	/// percentage.
	/// </summary>
	private int absCansXpToSacrifice;
	private bool isSacrificingGK;
	/// <summary>
	/// Currency cost per XP point; the stored constant is a percentage, so a value of 50 becomes
	/// 0.5.
	/// </summary>
	private float sacrificeCost;
	private float sacrificeXpPercentage;
	private int minimumSacrificeXp;
	/// <summary>
	/// Set to -1 when no slot holds anything; RefreshStatTexts reads -1 as "no preview".
	/// </summary>
	private int upgradeAbsLevel;
	private int upgradeAbsXP;
	private int upgradePrice;
	private int evolvePrice;
	private bool playerMaxed;
	/// <summary>
	/// Projected result of the current slots; while true, OnDragEnd places nothing more into the
	/// slots.
	/// </summary>
	private bool playerWillBeMaxed;

	/// <summary>
	/// Bit n set means items whose quality (or player type) has integer value n are shown; 0 means
	/// that filter is off.
	/// </summary>
	private ulong qualityFilters;
	private ulong positionsFilters;

	public delegate void UpgradeCallback(PlayerProps playerProps);
	/// <summary>
	/// Invoked only at the end of a successful TryUpgrade, with the updated props; evolving does
	/// not invoke it.
	/// </summary>
	public UpgradeCallback OnUpgrade;

	void Start() 
	{
		upgradeButton.onClick.AddListener(OnUpgradeClick);
		evolveButton.onClick.AddListener(OnEvolveClick);

		// Percentages from the constants list are divided by 100, so a stored 25 becomes a 0.25
		// share of the sacrificed player's XP.
		sacrificeCost = float.Parse(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SacrificeCost").Value) / 100f;
		sacrificeXpPercentage = float.Parse(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SacrificeXpPercentage").Value) / 100f;
		minimumSacrificeXp = System.Convert.ToInt32(MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("SacrificeMinimumXp").Value);
		filtersButton.onClick.AddListener(ShowFiltersScreen);
		removeFiltersButton.onClick.AddListener(CleanFilters);
		// The clear-filters button is visible only while at least one filter bit is set.
		removeFiltersButton.gameObject.SetActive(qualityFilters != 0 || positionsFilters != 0);
	}
	
	
	/// <summary>
	/// Order matters here: the upgraded player's portrait is loaded first, then the other portraits
	/// and cans, then the callbacks. The refresh calls at the end need playerMaxed and the portrait
	/// to exist already.
	/// </summary>
	public void Init(PlayerProps playerProps)
	{
		userDataManager = Singleton<UserDataManager>.Instance;
		userData = userDataManager.UserData;
		portraitsPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(portraitPrefab.name);

		currentPlayerProps = playerProps;
		// Cached here because OnDragEnd and UpdateSacrificeResults branch on it; TryUpgrade and
		// OnEvolveClick update it afterwards.
		playerMaxed = currentPlayerProps.progressData.HasReachedMaxLevel();

		playerToUpgradePortrait = LoadPortrait(playerPortraitParent, currentPlayerProps.progressData);
		
		string userPlayerId = string.Empty;
		// Only players for whom IsOnlyReservePlayer is true become sacrifice candidates, and the
		// player being upgraded is skipped by id.
		for(int i = 0, max = userData.players.Count; i < max; i++)
		{
			userPlayerId = userData.players[i].playerId;
			if(userData.IsOnlyReservePlayer(userPlayerId) && StringUtil.Compare(playerProps.progressData.playerId, userPlayerId) != 0)
			{
				LoadPortrait(portraitsParent, userData.players[i]);
			}
		}
		
		LoadXPCans();
		
		// Assignment replaces whatever handlers were set before, so a second Init does not stack
		// callbacks.
		upgradeDragAndDrop.OnDragStart = OnDragStart;
		upgradeDragAndDrop.OnDragUpdate = OnDragUpdate;
		upgradeDragAndDrop.OnDragEnd = OnDragEnd;
		upgradeDragAndDrop.OnValidDrag = OnValidDrag;
		
		for(int i = 0; i < removeButtons.Length; i++)
		{
			ToggleRemoveButton(i, false);
		}
		
		// A maxed player cannot gain XP, so every empty slot is blocked; only an evolve material
		// dropped in OnDragEnd's maxed branch unblocks a slot.
		if(playerMaxed)
		{
			UpdateFreeSlotsBlocker(true);
		}
		// Starts with no preview (-1) and zero added XP, which also leaves the upgrade button
		// disabled.
		RefreshStatTexts(-1);
		RefreshUpgradeButton(0);
		SetSlotsLayout(currentPlayerProps.progressData);
	}

	// FILTERS
	void ShowFiltersScreen()
	{
		FiltersScreen.Show(qualityFilters, positionsFilters, ApplyFilters);
	}

	void ApplyFilters(ulong quality, ulong position)
	{
		qualityFilters = quality;
		positionsFilters = position;
		removeFiltersButton.gameObject.SetActive(qualityFilters != 0 || positionsFilters != 0);
		RefreshFilters();
	}

	void CleanFilters()
	{
		ApplyFilters(0, 0);
	}
	
	/// <summary>
	/// Example: qualityFilters = 5 (bits 0 and 2) shows qualities 0 and 2; for a portrait of
	/// quality 1, (5 &gt;&gt; 1) &amp; 1 is 0, so it is hidden. A portrait must pass both filters
	/// to stay active. XP cans are not in this list, so filters never hide them.
	/// </summary>
	void RefreshFilters()
	{
		for (int i = 0; i < portraitsElements.Count; i++) 
		{
			if (portraitsElements [i].PlayerData != currentPlayerProps.progressData) 
			{
				bool showOnQuality = true;
				bool showOnPosition = true;
				if (qualityFilters != 0) 
				{
					int q = (int) portraitsElements[i].PlayerData.quality;
					showOnQuality = ((qualityFilters >> q) & 1) == 1;
				}
				
				if (positionsFilters != 0)
				{
					int p = (int) portraitsElements[i].PlayerData.playerType;
					showOnPosition = ((positionsFilters >> p) & 1) == 1;
				}
				bool show = showOnQuality && showOnPosition;
				portraitsElements [i].gameObject.SetActive(show);
				if (show) 
				{
					// Only portraits that stay visible get their level UI redrawn.
					portraitsElements[i].RefreshLevelUI();
				}
				
			}			
		}
	}

	/// END FILTERS
	
	private PlayerPortraitElement LoadPortrait(Transform parent, PlayerDataProps playerData)
	{
		// Pooled objects may keep an old parent, scale or rotation, so all of these are reset. The
		// portrait is registered in portraitsElements so that ReturnPoolObjects gives it back to
		// the pool.
		PlayerPortraitElement portrait = portraitsPool.Retrieve ().GetComponent<PlayerPortraitElement> ();
		portrait.transform.SetParent (parent);
		portrait.transform.localScale = Vector3.one;
		portrait.transform.rotation = Quaternion.identity;
		portrait.transform.localPosition = Vector3.zero;
		portraitsElements.Add(portrait);

		portrait.Init(null, playerData, PortraitType.RESERVE, false);
		return portrait;
	}
	
	/// <summary>
	/// Makes two groups from the same pool: the visible per-index stacks and the hidden draggable
	/// copies that stand in for one can during a drag.
	/// </summary>
	private void LoadXPCans()
	{
		Pool cansPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(cannedXpPrefab.name);
		
		// load user xpCans
		CannedXpItem cannedXp;
		for(int i = 0, max = userData.xpCans.Count; i < max; i++)
		{
			cannedXp = cansPool.Retrieve().GetComponent<CannedXpItem>();
			cannedXp.transform.SetParent(portraitsParent);
			cannedXp.transform.localScale = Vector3.one;
			cannedXp.transform.rotation = Quaternion.identity;
			cannedXp.transform.localPosition = Vector3.zero;
			xpCansItems.Add(cannedXp);
			
			cannedXp.Init(i, true);
			// Portraits were parented earlier, so moving can i to sibling i places every stack
			// ahead of the portraits in the scroll list.
			cannedXp.transform.SetSiblingIndex(i);
			// Stacks with a zero amount stay in the list, so indices still line up with CanIndex,
			// but they are hidden.
			cannedXp.gameObject.SetActive(userDataManager.GetXpCanAmount(i) > 0);
		}
		
		// Create XpCans that could be used on drag and drop
		int draggableCansAmount = 5;
		for(int i = 0; i < draggableCansAmount; i++)
		{
			cannedXp = cansPool.Retrieve().GetComponent<CannedXpItem>();
			cannedXp.transform.SetParent(portraitsParent);
			cannedXp.transform.localScale = Vector3.one;
			cannedXp.transform.rotation = Quaternion.identity;
			cannedXp.transform.localPosition = Vector3.zero;
			xpCanItemsToDrag.Add(cannedXp);
			
			// Index 0 is a placeholder; OnValidDrag re-inits the copy with the real CanIndex
			// before showing it.
			cannedXp.Init(0, false);
			cannedXp.transform.SetAsLastSibling();
			cannedXp.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// For a maxed player the quality picks the layout names and how many slots remain shown.
	/// COMMON keeps 4, RARE 3, EPIC 2 and LEGENDARY 1, matching the counts in
	/// MeetConditionsToEvolve. Only empty slots are touched, so a filled slot keeps its look. Any
	/// other quality hides all four backgrounds, and a player below max gets the "Upgrade" layout
	/// on every empty slot.
	/// </summary>
	private void SetSlotsLayout(PlayerDataProps playerData)
	{
		if(playerData.HasReachedMaxLevel())
		{
			if(playerData.GetQuality() == PlayerQuality.COMMON)
			{
				if(slotsElements[0] == null)
				{
					bgImageSlot[0].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve1");
				}
				if(slotsElements[1] == null)
				{
					bgImageSlot[1].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve1");
				}
				if(slotsElements[2] == null)
				{
					bgImageSlot[2].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve1");
				}
				if(slotsElements[3] == null)
				{
					bgImageSlot[3].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve1");
				}
				// The same constant string is shown as-is and converted to the int that
				// OnEvolveClick checks against soft currency.
				string price = MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("OneStarEvolve").Value;
				evolvePrice = System.Convert.ToInt32(price);
				evolvePriceText.SetTags(price);
			}
			else if(playerData.GetQuality() == PlayerQuality.RARE)
			{
				if(slotsElements[0] == null)
				{
					bgImageSlot[0].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve2");
				}
				if(slotsElements[1] == null)
				{
					bgImageSlot[1].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve2");
				}
				if(slotsElements[2] == null)
				{
					bgImageSlot[2].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve2");
				}
				if(slotsElements[3] == null)
				{
					bgImageSlot[3].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[3].gameObject.SetActive(false);
				}
				string price = MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("TwoStarsEvolve").Value;
				evolvePrice = System.Convert.ToInt32(price);
				evolvePriceText.SetTags(price);
			}
			else if(playerData.GetQuality() == PlayerQuality.EPIC)
			{
				if(slotsElements[0] == null)
				{
					bgImageSlot[0].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve3");
				}
				if(slotsElements[1] == null)
				{
					bgImageSlot[1].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve3");
				}
				if(slotsElements[2] == null)
				{
					bgImageSlot[2].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[2].gameObject.SetActive(false);
				}
				if(slotsElements[3] == null)
				{
					bgImageSlot[3].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[3].gameObject.SetActive(false);
				}
				string price = MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("ThreeStarsEvolve").Value;
				evolvePrice = System.Convert.ToInt32(price);
				evolvePriceText.SetTags(price);
			}
			else if(playerData.GetQuality() == PlayerQuality.LEGENDARY)
			{
				if(slotsElements[0] == null)
				{
					bgImageSlot[0].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Evolve4");
				}
				if(slotsElements[1] == null)
				{
					bgImageSlot[1].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[1].gameObject.SetActive(false);
				}
				if(slotsElements[2] == null)
				{
					bgImageSlot[2].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[2].gameObject.SetActive(false);
				}
				if(slotsElements[3] == null)
				{
					bgImageSlot[3].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
					bgImageSlot[3].gameObject.SetActive(false);
				}
				string price = MasterList<GameConstantsMasterList, GameConstantsEntry>.Instance.GetEntryById("FourStarsEvolve").Value;
				evolvePrice = System.Convert.ToInt32(price);
				evolvePriceText.SetTags(price);
			}
			else
			{
				bgImageSlot[0].gameObject.SetActive(false);
				bgImageSlot[1].gameObject.SetActive(false);
				bgImageSlot[2].gameObject.SetActive(false);
				bgImageSlot[3].gameObject.SetActive(false);
				evolvePriceText.SetTags("0");
			}
		}
		else
		{
			if(slotsElements[0] == null)
			{
				bgImageSlot[0].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
				bgImageSlot[0].gameObject.SetActive(true);
			}
			if(slotsElements[1] == null)
			{
				bgImageSlot[1].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
				bgImageSlot[1].gameObject.SetActive(true);
			}
			if(slotsElements[2] == null)
			{
				bgImageSlot[2].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
				bgImageSlot[2].gameObject.SetActive(true);
			}
			if(slotsElements[3] == null)
			{
				bgImageSlot[3].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
				bgImageSlot[3].gameObject.SetActive(true);
			}
			evolvePriceText.SetTags("0");
			
		}
		// Evolving needs a player at max level and is never offered from MYTHICAL, which also has
		// no next quality in OnEvolveClick.
		evolveButton.interactable = playerData.HasReachedMaxLevel() && playerData.quality != PlayerQuality.MYTHICAL;
		
	}
	
	private void ToggleRemoveButton(int index, bool value)
	{
		removeButtons [index].gameObject.SetActive(value);
	}
	
	/// <summary>
	/// Returns everything created by LoadPortrait and LoadXPCans and empties the lists, so a later
	/// Init starts with none. slotsElements is not reset here.
	/// </summary>
	public void ReturnPoolObjects()
	{
		for (int i = 0; i < portraitsElements.Count; i++) 
		{
			portraitsElements[i].GetComponent<PoolGameObject>().Return();
		}
		portraitsElements.Clear();
		
		for(int i = 0; i < xpCansItems.Count; i++)
		{
			xpCansItems[i].GetComponent<PoolGameObject>().Return();
		}
		xpCansItems.Clear();
		
		for(int i = 0; i < xpCanItemsToDrag.Count; i++)
		{
			xpCanItemsToDrag[i].GetComponent<PoolGameObject>().Return();
		}
		xpCanItemsToDrag.Clear();		
	}
	
	/// <summary>
	/// Given the touched element, returns the transform that will actually be dragged. For a can
	/// stack, one can is taken off the stack and a free copy with the same CanIndex is shown
	/// instead. Example: a stack of 3 drops to 2 and a copy is dragged. Portraits, or a can with no
	/// free copy, are dragged as they are.
	/// </summary>
	private Transform OnValidDrag(Transform element)
	{
		CannedXpItem cannedXpItem = element.GetComponent<CannedXpItem>();
		if(cannedXpItem != null)
		{
			for(int i = 0; i < xpCanItemsToDrag.Count; i++)
			{
				if(!xpCanItemsToDrag[i].currentOnSlot)
				{
					xpCansItems[cannedXpItem.CanIndex].ChangeStackAmount(-1);
					if(xpCansItems[cannedXpItem.CanIndex].CansAmount == 0)
					{
						// The empty stack is hidden but kept in the list; MoveElementToScroll
						// shows it again when a can comes back.
						xpCansItems[cannedXpItem.CanIndex].gameObject.SetActive(false);
					}
					
					xpCanItemsToDrag[i].transform.SetParent(portraitsParent);
					xpCanItemsToDrag[i].transform.localScale = Vector3.one;
					xpCanItemsToDrag[i].transform.rotation = Quaternion.identity;
					xpCanItemsToDrag[i].transform.localPosition = Vector3.zero;
					
					xpCanItemsToDrag[i].Init(cannedXpItem.CanIndex, false);
					xpCanItemsToDrag[i].gameObject.SetActive(true);				
					return xpCanItemsToDrag[i].transform;
				}
			}
		}
		
		return element;
	}
	
	/// <summary>
	/// Lifts the dragged element out of the scroll list to the panel itself. The world position is
	/// captured first and put back after the scale and rotation reset, so the element stays under
	/// the pointer.
	/// </summary>
	private void OnDragStart()
	{
		elementDragged = upgradeDragAndDrop.ElementDragged;
		Vector3 finalPos = elementDragged.position;
		elementDragged.SetParent(transform);
		elementDragged.localScale = Vector3.one;
		elementDragged.rotation = Quaternion.identity;
		elementDragged.position = finalPos;
	}
	
	private void OnDragUpdate()
	{
	}
	
	/// <summary>
	/// A portrait is tested by its background rect and a can by its own RectTransform. Three paths
	/// follow. Below max with room to grow, the element goes into the first overlapping slot. Below
	/// max but already projected to max, nothing is placed. When maxed, only a qualifying portrait
	/// may be placed. Anything not placed returns to the scroll list, and the results are
	/// recomputed.
	/// </summary>
	private void OnDragEnd()
	{
		int slotIndex = -1;
		PlayerPortraitElement playerPortrait = elementDragged.GetComponent<PlayerPortraitElement> ();
		CannedXpItem cannedXp = elementDragged.GetComponent<CannedXpItem>();
		RectTransform elementRectTrans;
		if(playerPortrait != null)
		{
			elementRectTrans = playerPortrait.backgroundRectTransform;
		}
		else
		{
			elementRectTrans = elementDragged as RectTransform;
		}
		
		if(!playerMaxed)
		{
			if(!playerWillBeMaxed)
			{
				for(int i = 0, max = upgradeSlots.Length; i < max; i++)
				{
					if(RectTransformUtils.CheckOverlapping(elementRectTrans, upgradeSlots[i]))
					{
						// The loop stops at the first slot that overlaps, so an occupied slot
						// rejects the drop even if another free slot also overlaps.
						if(slotsElements[i] != null) // There is a player on this slot
						{
							break;
						}
						
						slotIndex = i;
						MoveElementToSlot(elementDragged, slotIndex);
						break;
					}
				}
			}
		}
		else
		{
			if(playerPortrait != null)
			{
				// The dragged player must be at max level. A COMMON target accepts any such
				// player; a RARE, EPIC or LEGENDARY target also requires the dragged player to
				// pass IsMinQuality for that target's quality.
				if(playerPortrait.PlayerData.HasReachedMaxLevel() && (
					playerToUpgradePortrait.PlayerData.GetQuality() == PlayerQuality.COMMON || 
					(playerToUpgradePortrait.PlayerData.GetQuality() == PlayerQuality.RARE && playerPortrait.PlayerData.IsMinQuality(PlayerQuality.RARE)) || 
					(playerToUpgradePortrait.PlayerData.GetQuality() == PlayerQuality.EPIC && playerPortrait.PlayerData.IsMinQuality(PlayerQuality.EPIC)) ||
					(playerToUpgradePortrait.PlayerData.GetQuality() == PlayerQuality.LEGENDARY && playerPortrait.PlayerData.IsMinQuality(PlayerQuality.LEGENDARY))))
				{
					for(int i = 0, max = upgradeSlots.Length; i < max; i++)
					{
						if(RectTransformUtils.CheckOverlapping(elementRectTrans, upgradeSlots[i]))
						{
							if(slotsElements[i] != null) // There is a player on this slot
							{
								break;
							}
							
							slotIndex = i;
							MoveElementToSlot(elementDragged, slotIndex);
							// Filling a slot with evolve material clears its blocker and switches
							// that slot back to the "Upgrade" layout.
							slotBlockers[slotIndex].gameObject.SetActive(false);
							bgImageSlot[slotIndex].gameObject.GetComponent<LordUILayout>().LoadFromLayout("Upgrade");
							break;
						}
					}
				}
				else
				{
					// Cans dropped on a maxed player skip this branch and just return to the
					// scroll list without a popup.
					ShowEvolveInfoPopup();
				}
			}
		}
		
		if(slotIndex == -1) // We haven't moved the element
		{
			MoveElementToScroll(elementDragged);
		}
		
		MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("playerToSacrificeDrop");
		UpdateSacrificeResults();
	}
	
	/// <summary>
	/// Callers check first that the slot is empty; this method just overwrites the entry. Marking a
	/// can copy as on-slot keeps OnValidDrag from handing out the same copy again.
	/// </summary>
	private void MoveElementToSlot(Transform element, int slotIndex)
	{
		slotsElements[slotIndex] = element;
		
		bgImageSlot[slotIndex].enabled = false;
		element.SetParent(upgradeSlots[slotIndex]);
		element.localScale = Vector3.one;
		element.rotation = Quaternion.identity;
		element.localPosition = Vector3.zero + portraitOffset;
		
		CannedXpItem cannedXp = element.GetComponent<CannedXpItem>();
		if(cannedXp != null)
		{
			cannedXp.currentOnSlot = true;
		}
		
		ToggleRemoveButton(slotIndex, true);
	}
	
	/// <summary>
	/// The background of every slot without children is re-enabled, and this must run after the
	/// SetParent so the slot just vacated counts as empty. For a can copy this undoes OnValidDrag:
	/// the can goes back to its stack, the stack is shown and the copy is hidden.
	/// </summary>
	private void MoveElementToScroll(Transform element)
	{
		element.SetParent(portraitsParent);
		element.localScale = Vector3.one;
		element.rotation = Quaternion.identity;
		element.localPosition = Vector3.zero;
		
		for(int i = 0, max = upgradeSlots.Length; i < max; i++)
		{
			if(upgradeSlots[i].transform.childCount == 0)
			{
				bgImageSlot[i].enabled = true;
			}
		}
		
		CannedXpItem cannedXp = element.GetComponent<CannedXpItem>();
		if(cannedXp != null)
		{
			cannedXp.currentOnSlot = false;
			xpCansItems[cannedXp.CanIndex].ChangeStackAmount(1);
			if(!xpCansItems[cannedXp.CanIndex].gameObject.activeInHierarchy)
			{
				xpCansItems[cannedXp.CanIndex].gameObject.SetActive(true);
			}
			
			cannedXp.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The entry is nulled before the element moves, so the recompute that follows no longer counts
	/// it.
	/// </summary>
	public void ClearSlot(int slotIndex)
	{
		Transform slotElement = slotsElements[slotIndex];
		slotsElements[slotIndex] = null;
		MoveElementToScroll(slotElement);
		ToggleRemoveButton(slotIndex, false);
		MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayerRemove");
		UpdateSacrificeResults();
	}
	
	/// <summary>
	/// Runs after a spend, when the slotted items have been used up. Sacrificed portraits leave
	/// portraitsElements and go back to the pool, and can copies are hidden without returning their
	/// can to a stack.
	/// </summary>
	private void ClearAllSlots()
	{
		PlayerPortraitElement playerElement = null;
		CannedXpItem cannedCan = null;
		for (int i = 0; i < slotsElements.Length; i++) 
		{
			Transform slotElement = slotsElements[i];
			if(slotElement != null)
			{
				playerElement = slotElement.GetComponent<PlayerPortraitElement>();
				if(playerElement != null)
				{
					portraitsElements.Remove(playerElement);
					playerElement.GetComponent<PoolGameObject>().Return();
				}
				else
				{
					cannedCan = slotElement.GetComponent<CannedXpItem>();
					cannedCan.currentOnSlot = false;
					cannedCan.gameObject.SetActive(false);
				}
			}
			slotsElements[i] = null;
			ToggleRemoveButton(i, false);
		}
		UpdateSacrificeResults();
	}
	
	/// <summary>
	/// Occupied slots are left as they are; only empty ones get the blocker state.
	/// </summary>
	private void UpdateFreeSlotsBlocker(bool value)
	{
		for(int i = 0; i < slotsElements.Length; i++)
		{
			if(slotsElements[i] == null)
			{
				slotBlockers[i].SetActive(value);
			}
		}
	}
	
	// Refresh UI that show the results of the upgrade with the current mats
	private void UpdateSacrificeResults()
	{
		playersDataToScrifice = new List<PlayerDataProps> ();
		
		absCansXpToSacrifice = 0;
		isSacrificingGK = false;
		playerWillBeMaxed = false;
		float xpPointsAdded = 0;
		
		PlayerPortraitElement playerElement = null;
		CannedXpItem cannedCan = null;
		// Each sacrificed player adds GetAbsXP times sacrificeXpPercentage, raised to at least
		// minimumSacrificeXp. Example: with 0.25 and a minimum of 100, a player with 300 XP adds
		// 75, raised to 100, while one with 1000 XP adds 250.
		for(int i = 0; i < slotsElements.Length; i++)
		{ 
			if(slotsElements[i] != null)
			{
				playerElement = slotsElements[i].GetComponent<PlayerPortraitElement>();
				if(playerElement != null)
				{
					PlayerDataProps playerDataToScrifice = playerElement.PlayerData;
					if(playerDataToScrifice.playerType == PlayerType.GK) // Let's check if we are sacrificing a goalkeeper
					{
						isSacrificingGK = true;
					}
					// Player XP
                    float absXpAdded = playerDataToScrifice.GetAbsXP() * this.sacrificeXpPercentage;
                    absXpAdded = absXpAdded > this.minimumSacrificeXp ? absXpAdded : this.minimumSacrificeXp;// We add a minimum sacrifice
					// END Player XP
					xpPointsAdded += absXpAdded;
					playersDataToScrifice.Add(playerDataToScrifice);
				}
				else
				{
					// Cans XP
					cannedCan = slotsElements[i].GetComponent<CannedXpItem>();
					absCansXpToSacrifice += cannedCan.XpAmount;
					// END Cans XP
				}
			}
		}
		
		xpPointsAdded += absCansXpToSacrifice;
		
		// With nothing slotted the preview is cleared and the bar goes back to the player's
		// current XP.
		if(playersDataToScrifice.Count == 0 && absCansXpToSacrifice == 0)
		{
			upgradeAbsLevel = -1;
			upgradeAbsXP = 0;
			if(!playerMaxed)
			{
				playerToUpgradePortrait.levelUI.SetUpgradeBarXP(0, -1, playerToUpgradePortrait.PlayerData.HasReachedMaxLevel());
				playerToUpgradePortrait.levelUI.SetValues(currentPlayerProps.progressData.GetLevelXPNorm(), currentPlayerProps.progressData.GetQualityLevel ());
			}
		}
		else
		{
			if(!playerMaxed)
			{
				PlayerLevelProgressMasterList masterList = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance;
				PlayerQuality playerQuality = currentPlayerProps.progressData.quality;
                // Projected XP is the current absolute XP plus the added points, cut to an int. If
                // the level it maps to is the quality's max level, the XP is capped to that
                // level's requirement, so any surplus is dropped.
                this.upgradeAbsXP = (int)xpPointsAdded + currentPlayerProps.progressData.GetAbsXP();
                this.upgradeAbsLevel = masterList.GetAbsLevelFromAbsXP(playerQuality, this.upgradeAbsXP);
				playerWillBeMaxed = this.upgradeAbsLevel == masterList.GetMaxAbsLevelForQuality(playerQuality);
				if(playerWillBeMaxed)
				{
					this.upgradeAbsXP = masterList.GetRequiredAbsXPForLevel(playerQuality, this.upgradeAbsLevel);
				}
                float upgradeLevelXPNorm = 0f;
				if(!playerWillBeMaxed)
				{
					upgradeLevelXPNorm = PlayerDataProps.GetLevelXPNorm(currentPlayerProps.progressData.quality, upgradeAbsLevel, this.upgradeAbsXP);
				}
				else
				{
					upgradeLevelXPNorm = 1;
				}
				int upgradeQualityLevel = PlayerDataProps.GetQualityLevel(currentPlayerProps.progressData.quality, upgradeAbsLevel); 

                Debug.LogFormat("[Sacrifice] XP: {0} -> {1} / AbsLvl: {2} -> {3} max: {4}",
                                currentPlayerProps.progressData.absXP, this.upgradeAbsXP,
                                currentPlayerProps.progressData.absLevel, this.upgradeAbsLevel,
                                this.playerToUpgradePortrait.PlayerData.WouldReachedMaxLevel(this.upgradeAbsLevel));
                playerToUpgradePortrait.levelUI.SetUpgradeBarXP(upgradeLevelXPNorm, upgradeQualityLevel, playerToUpgradePortrait.PlayerData.WouldReachedMaxLevel(this.upgradeAbsLevel));
			}
		}
		
		// The stats, the price, the blockers and the layouts are all refreshed from the values
		// just computed; SetSlotsLayout runs last because it reads the updated slot contents.
		RefreshStatTexts(upgradeAbsLevel);
		RefreshUpgradeButton(xpPointsAdded);
		UpdateFreeSlotsBlocker(playerWillBeMaxed || playerMaxed);
		SetSlotsLayout(currentPlayerProps.progressData);
	}
	
	/// <summary>
	/// A value of -1 leaves every upgrade value at 0, so only the current stats show.
	/// </summary>
	private void RefreshStatTexts(int newAbsLevel)
	{
		float speedUpgradeN = 0;
		float shootForceUpgradeN = 0;
		float shootPrecisionUpgradeN = 0;
		float dribblingUpgradeN = 0;
		float defenseUpgradeN = 0;
		float physicUpgradeN = 0;
		
		if(newAbsLevel != -1)
		{
			speedUpgradeN = currentPlayerProps.GetSpeedN(upgradeAbsLevel);
			shootForceUpgradeN = currentPlayerProps.GetShootForceN(upgradeAbsLevel);
			shootPrecisionUpgradeN = currentPlayerProps.GetShootPrecisionN(upgradeAbsLevel);
			dribblingUpgradeN = currentPlayerProps.GetDribblingSkillN(upgradeAbsLevel);
			defenseUpgradeN = currentPlayerProps.GetDefenseSkillN(upgradeAbsLevel);
			physicUpgradeN = currentPlayerProps.GetPhysicSkillN(upgradeAbsLevel);
		}
		
		statTextSpeed.SetUpgradeValue(currentPlayerProps.GetSpeedN(), speedUpgradeN);
		statTextShoot.SetUpgradeValue(currentPlayerProps.GetShootForceN(), shootForceUpgradeN);
		statTextPrecision.SetUpgradeValue(currentPlayerProps.GetShootPrecisionN(), shootPrecisionUpgradeN);
		statTextDribbling.SetUpgradeValue(currentPlayerProps.GetDribblingSkillN(), dribblingUpgradeN);
		statTextDefense.SetUpgradeValue(currentPlayerProps.GetDefenseSkillN(), defenseUpgradeN);
		statTextPhysic.SetUpgradeValue(currentPlayerProps.GetPhysicSkillN(), physicUpgradeN);
		
		statTextSpeed.SetStatValue(currentPlayerProps.GetSpeedN());
		statTextShoot.SetStatValue(currentPlayerProps.GetShootForceN());
		statTextPrecision.SetStatValue(currentPlayerProps.GetShootPrecisionN());
		statTextDribbling.SetStatValue(currentPlayerProps.GetDribblingSkillN());
		statTextDefense.SetStatValue(currentPlayerProps.GetDefenseSkillN());
		statTextPhysic.SetStatValue(currentPlayerProps.GetPhysicSkillN());
	}
	
	/// <summary>
	/// The price is the added XP times sacrificeCost, truncated; for example 250 XP at 0.5 costs
	/// 125. The button stays off when nothing is added or the player is already at max level.
	/// </summary>
	private void RefreshUpgradeButton(float xpPointsAdded)
	{
		if(xpPointsAdded == 0 || currentPlayerProps.progressData.HasReachedMaxLevel())
		{			
			upgradeButton.interactable = false;
			upgradePriceText.SetTags("0");
		}
		else
		{
			upgradeButton.interactable = true;
			upgradePrice = (int)(xpPointsAdded * sacrificeCost);
			upgradePriceText.SetTags(upgradePrice.ToString());
		}
	}
	
	void OnUpgradeClick()
	{
		// Uses the current goalkeeper count to keep the team from losing all of its goalkeepers.
		if(isSacrificingGK && playersDataToScrifice.FindAll(p => p.playerType == PlayerType.GK).Count >= userData.GetGoalkeepersAmount()) // we can't upgrade using our only goalkeeper as a mat
		{
			string title = LordUILocalization.Instance.GetText("CharacterScreen", "CantUpgradeTitle", "CantUpgradeTitle");
			string message = LordUILocalization.Instance.GetText("CharacterScreen", "MinimumGKMessage", "MinimumGKMessage");
			LordUIMsgBoxManager.Instance.ShowPopup("MessagePopup", message, title, null, null, null, true);
		}
		else
		{
			// Quality is compared by enum integer value. Any sacrificed player above the target's
			// quality is listed by name in a confirm popup, and only ACCEPT in
			// OnHigherSacrificePopupClose goes on to TryUpgrade.
			List<int> higherQualities = new List<int>();
			int playerQuality = (int)currentPlayerProps.progressData.quality;
            for(int i = 0; i < playersDataToScrifice.Count; i++)
			{
                if ((int)playersDataToScrifice [i].quality > playerQuality)
				{
					higherQualities.Add(i);
				}
            }
            if (higherQualities.Count > 0)
			{
				string messageBody = string.Empty;
				for(int i = 0; i < higherQualities.Count; i++)
				{
					int index = higherQualities[i];
					messageBody += string.Format("- {0}\n", MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playersDataToScrifice[index].playerId).playerName);
				}
				LordUIMsgBoxManager.Instance.ShowPopup("HigherSacrificePopup", messageBody, null, null, OnHigherSacrificePopupClose, null, true);
			}
			else
			{
				TryUpgrade();
			}
		}
	}
	
	/// <summary>
	/// Checks the slot conditions, then the currency. It moves the player to the next quality at
	/// that quality's base level and XP, removes the sacrificed players, saves and clears the
	/// slots. Then it redraws the portrait and the active CharacterScreen, whose star layout is
	/// loaded by the quality's name.
	/// </summary>
	void OnEvolveClick()
	{
		if(MeetConditionsToEvolve())
		{
			if(userData.softCurrency >= evolvePrice)
			{
				userDataManager.ChangeSoftCurrency(-evolvePrice);
				PlayerQuality playerQuality = playerToUpgradePortrait.PlayerData.GetQuality();
				
				PlayerQuality newQuality;
				if(playerQuality == PlayerQuality.COMMON)
				{
					newQuality = PlayerQuality.RARE;
				}
				else if(playerQuality == PlayerQuality.RARE)
				{
					newQuality = PlayerQuality.EPIC;
				}
				else if(playerQuality == PlayerQuality.EPIC)
				{
					newQuality = PlayerQuality.LEGENDARY;
				}
				else // PlayerQuality.LEGENDARY
				{
					newQuality = PlayerQuality.MYTHICAL;
				}
				
				upgradeAbsLevel = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsLevelForQuality(newQuality);
				upgradeAbsXP = MasterList<PlayerLevelProgressMasterList, PlayerLevelProgressEntry>.Instance.GetBaseAbsXPForLevel(newQuality, upgradeAbsLevel);
				// The base level and XP are stored before Evolve is called on the progress data.
				currentPlayerProps.progressData.SetUpgradeData(upgradeAbsLevel, upgradeAbsXP);
				currentPlayerProps.progressData.Evolve();
				// Reset before ClearAllSlots, whose recompute then lays out the slots for a player
				// who is no longer maxed.
				playerMaxed = false;
								
				for(int i = 0; i < playersDataToScrifice.Count; i++)
				{
					userData.RemovePlayer(playersDataToScrifice[i]);
					bgImageSlot[i].enabled = true;
				}
				
				userDataManager.Save(true);
				ClearAllSlots();
				MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayer");
				
				playerToUpgradePortrait.Init(null, currentPlayerProps.progressData, PortraitType.RESERVE, false);
				CharacterScreen characterScreen = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(CharacterScreen.GUIName).GetComponent<CharacterScreen>();
				characterScreen.infoPanel.RefreshPlayerData(currentPlayerProps);
				characterScreen.starsLayout.LoadFromLayout(currentPlayerProps.progressData.quality.ToString ());
			}
			else
			{
				NotEnoughCurrencyScreen.ShowForSkullies(this.evolvePrice);
			}
		}
		else
		{
			ShowEvolveInfoPopup();
		}
	}
	
	private void ShowEvolveInfoPopup()
	{
		// MYTHICAL has no case here, so the popup opens without any of the setup calls.
		LordUIMsgBox popup = LordUIMsgBoxManager.Instance.ShowPopup("EvolveInfoPopup");
		EvolveInfoPopup infoPopup = popup.GetComponent<EvolveInfoPopup>();
		switch(playerToUpgradePortrait.PlayerData.GetQuality())
		{
		case PlayerQuality.COMMON:
			infoPopup.EvolveFromOneStar();
			break;
		case PlayerQuality.RARE:
			infoPopup.EvolveFromTwoStars();
			break;
		case PlayerQuality.EPIC:
			infoPopup.EvolveFromThreeStars();
			break;
		case PlayerQuality.LEGENDARY:
			infoPopup.EvolveFromFourStars();
			break;
		}
	}
	
	/// <summary>
	/// The required count equals the number of slots SetSlotsLayout leaves visible for that
	/// quality: 4, 3, 2 or 1.
	/// </summary>
	private bool MeetConditionsToEvolve()
	{
		PlayerQuality playerQuality = playerToUpgradePortrait.PlayerData.GetQuality();
		int meetConditionsAmount = GetMeetConditionsAmount(playerQuality);
		switch(playerQuality)
		{
		case PlayerQuality.COMMON:
			return meetConditionsAmount == 4;
		case PlayerQuality.RARE:
			return meetConditionsAmount >= 3;
		case PlayerQuality.EPIC:
			return meetConditionsAmount >= 2;
		case PlayerQuality.LEGENDARY:
			return meetConditionsAmount >= 1;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Counts slotted portraits at max level that pass IsMinQuality for the target's quality; cans
	/// never count.
	/// </summary>
	private int GetMeetConditionsAmount(PlayerQuality quality)
	{
		PlayerPortraitElement playerToEvolvePortrait = null;
		int meetAmount = 0;
		
		for(int i = 0; i < 4; i++)
		{
			if(slotsElements[i] == null)
			{
				continue;
			}
			
			playerToEvolvePortrait = slotsElements[i].GetComponent<PlayerPortraitElement>();
			if(playerToEvolvePortrait != null && playerToEvolvePortrait.PlayerData.IsMinQuality(quality) && playerToEvolvePortrait.PlayerData.HasReachedMaxLevel())
			{
				meetAmount++;
			}
		}
		
		return meetAmount;
	}
	
	private void OnHigherSacrificePopupClose(LordUIMsgBox popup, MsgBoxResult result)
	{
		if(result == MsgBoxResult.ACCEPT)
		{
			TryUpgrade();
		}
	}
	
	/// <summary>
	/// Relies on upgradePrice, upgradeAbsLevel, upgradeAbsXP and the sacrifice list cached by the
	/// last UpdateSacrificeResults. After spending, each slotted can takes one from its user-data
	/// stack. The data is saved before ClearAllSlots recomputes with empty slots, and OnUpgrade is
	/// called last.
	/// </summary>
	private void TryUpgrade()
	{
		if(userData.softCurrency >= upgradePrice)
		{
			userDataManager.ChangeSoftCurrency(-upgradePrice);
			currentPlayerProps.progressData.SetUpgradeData(upgradeAbsLevel, upgradeAbsXP);
			// Updated at once so that the recompute in ClearAllSlots blocks the slots if the
			// upgrade reached max level.
			playerMaxed = currentPlayerProps.progressData.HasReachedMaxLevel();
			
			// Clear graphics
			for(int i = 0; i < playersDataToScrifice.Count; i++)
			{
				userData.RemovePlayer(playersDataToScrifice[i]);
				bgImageSlot[i].enabled = true;
			}
			
			CannedXpItem cannedCan = null;
			for (int i = 0; i < slotsElements.Length; i++) 
			{
				Transform slotElement = slotsElements[i];
				if(slotElement != null)
				{
					cannedCan = slotElement.GetComponent<CannedXpItem>();
					if(cannedCan != null)
					{
						userDataManager.ChangeXPCan(cannedCan.CanIndex, -1);
						bgImageSlot[i].enabled = true;
					}
				}
			}
			
			MonoBehaviorSingleton<PlayerUICamera>.Instance.CheckAndReplaceCachedPlayers(); // if the player is in cache we need to refresh it
			// Reports how many players were sacrificed; cans are not included in this count.
			MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterSacrifice(playersDataToScrifice.Count);
			userDataManager.Save(true);
			ClearAllSlots();
			MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("upgradePlayer");
			MonoBehaviorSingleton<MissionAndChallengeRegister>.Instance.RegisterUpgradePlayer(currentPlayerProps.progressData);
			
			if(OnUpgrade != null)
			{
				OnUpgrade(this.currentPlayerProps);
			}
		}
		else
		{
			NotEnoughCurrencyScreen.ShowForSkullies(this.upgradePrice);
		}
	}
	
	/// <summary>
	/// Swaps the props used by later calculations; the level UI is redrawn from the portrait's own
	/// PlayerData, not from newPlayerProps.
	/// </summary>
	public void Refresh(PlayerProps newPlayerProps)
	{
		currentPlayerProps = newPlayerProps;
		playerToUpgradePortrait.levelUI.SetData (playerToUpgradePortrait.PlayerData);
	}
}
