/*
 * Presents the contents of the last opened booster pack one card at a time. InitCommon builds a
 * pooled card for each player and each nonzero reward, shuffles them into cardsToReveal, and keeps
 * them hidden until the pack animation opens the deck and the deck transition ends. Each Continue
 * press sends the next card to the summary slot matching its reveal order. After the last card,
 * the outro leads to the summary, and one more press returns the cards to the pool and closes the
 * screen. Skip reveals all remaining cards at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class BoosterPackScreen : LordUIScreen
{
	public static string GUIName = "BoosterPackScreen";

	public Transform cardsParent;
	public Transform summaryReferecePointsParent;
	public Transform summaryReferecePointsParentiPhoneX;
	public LordUIButton continueButton;
	public LordUIButton skipButton;
	public GameObject rewardCardPrefab;
	public GameObject deckGO;
	public LordUITransitionPro deckTransition;
	public GameObject deckCardShadow;
	public PackSpriteAnimation packAnimation;

	Transform[] summaryReferecePoints;
	Pool rewardCardPool;

	List<BoosterPackCard> rewardCards;
	List<BoosterPackCard> cardsToPosition;
	List<BoosterPackCard> cardsToReveal;

	/// <summary>
	/// Card currently shown up front; its outro plays on the next Continue press.
	/// </summary>
	BoosterPackCard lastCardRevealed;

	int totalCards = 0;
	/// <summary>
	/// Counts reveals and also serves as the index of the next summary slot under
	/// currentSummaryReferecePointsParent.
	/// </summary>
	int cardsRevealed = 0;
	int deckChildCount;
	/// <summary>
	/// Index of the next fake deck child to hide.
	/// </summary>
	int deckLastCardVisible;
	bool revealSkipped;

	Transform currentSummaryReferecePointsParent;

	protected override void InitCommon()
	{
		base.InitCommon();

		revealSkipped = false;
		rewardCards = new List<BoosterPackCard>();
		cardsToPosition = new List<BoosterPackCard>();
		cardsToReveal = new List<BoosterPackCard>();

		rewardCardPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(rewardCardPrefab.name);

		continueButton.onClick.AddListener(OnContinueButton);
		skipButton.onClick.AddListener(SkipReveal);
		continueButton.gameObject.SetActive(false);

		// Picks the slot set whose children, in order, are the positions cards move to as they are
		// revealed.
		if(GameConstants.IsIPhoneX())
		{
			currentSummaryReferecePointsParent = summaryReferecePointsParentiPhoneX;
		}else
		{
			currentSummaryReferecePointsParent = summaryReferecePointsParent;

		}



		summaryReferecePoints = new Transform[currentSummaryReferecePointsParent.childCount];
		for (int i = 0; i < currentSummaryReferecePointsParent.childCount; i++)
		{
			summaryReferecePoints[i] = currentSummaryReferecePointsParent.GetChild(i);
		}

		// Number of fake deck cards; UpdateFakeDeck compares it with the cards left to reveal.
		deckChildCount = deckGO.transform.childCount;

		// The handler runs once and unsubscribes itself; SkipReveal also unsubscribes it.
		deckTransition.TransitionEndEvent += OnDeckTransitionEnd;
		deckGO.SetActive(false);
		deckCardShadow.SetActive(false);
		DeckCustomTween deckCustomTween = deckGO.GetComponent<DeckCustomTween>();
		// DeckCustomTween calls this on every second tween start.
		deckCustomTween.UpdateChildsStates = UpdateFakeDeckCards;

		CreateCards();
		// Cards must exist before shuffling; they stay hidden until OnDeckTransitionEnd or
		// SkipReveal.
		SetCardsPositions();

		ToggleCards(false);

		LordUILayout layoutComponent = currentSummaryReferecePointsParent.GetComponent<LordUILayout>();
		// The layout is named by card count, e.g. 5 cards loads "5_Cards".
		layoutComponent.LoadFromLayout(string.Format("{0}_Cards", totalCards));

		packAnimation.OnOpenEvent = ShowDeck;
		packAnimation.OnExitEvent = HidePack;
		packAnimation.gameObject.SetActive(true);
		
		MonoBehaviorSingleton<AudioManager>.Instance.PlaySound("goal");
	}

	/// <summary>
	/// Hides fake deck cards so the deck shows no more than remain. With 2 cards left, children 0
	/// and 1 are hidden and later hiding starts at index 2. With 3 cards left, child 2 is hidden
	/// and moved to the front, and hiding resumes at 1. Other counts change nothing.
	/// </summary>
	void UpdateFakeDeckCards()
	{
		//Busqueda manual del child activo ... para que no muestre el de atras
		if(cardsToReveal.Count == 2)
		{
			deckGO.transform.GetChild(0).gameObject.SetActive(false);
			deckGO.transform.GetChild(1).gameObject.SetActive(false);
			deckLastCardVisible = 2;
		}else if (cardsToReveal.Count == 3)
		{
			Transform child = deckGO.transform.GetChild(2);
			child.gameObject.SetActive(false);
			child.SetAsFirstSibling();
			deckLastCardVisible = 1;
		}
	}

	void OnDeckTransitionEnd(LordUIOnTransitionEndEvent evt)
	{
		// Moving cardsParent to last sibling draws the cards above the deck.
		cardsParent.SetAsLastSibling();
		ToggleCards(true);
		continueButton.gameObject.SetActive(true);
		deckTransition.TransitionEndEvent -= OnDeckTransitionEnd;
	}

	void ShowDeck()
	{
		// After a skip, a late open event from the pack animation does not bring the deck back.
		if (!revealSkipped)
		{
			deckGO.SetActive(true);
		}
	}

	void HidePack()
	{
		packAnimation.gameObject.SetActive(false);
	}

	void CreateCards()
	{
		BoosterPackContent lastOpenedPack = MonoBehaviorSingleton<BoosterPackManager>.Instance.LastOpenedPackContent;

		// Without pack content no cards are made, so totalCards stays 0.
		if (lastOpenedPack == null)
		{
			return;
		}

		UserData userData = Singleton<UserDataManager>.Instance.UserData;

		for (int i = 0; i < lastOpenedPack.playerIdList.Count; i++)
		{
			BoosterPackCard rewardCard = null;
			PlayerDataProps playerData = userData.GetPlayerData(lastOpenedPack.playerIdList[i]);

			// Players the user has no data for get a fresh card built from the master list; ids
			// missing there get no card.
			if (playerData == null)
			{
				// Create a 0-stars player
				PlayerPropertiesEntry playerProps = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(lastOpenedPack.playerIdList[i]);
				if (playerProps != null)
				{
					rewardCard = AddRewardCard();
					rewardCard.InitWithPlayer(
						new PlayerDataProps(playerProps.Id, playerProps.appearanceId),
						true, false, false
					);
				}
			}
			else
			{
				rewardCard = AddRewardCard();
				rewardCard.InitWithPlayer(playerData, true, false, false);
			}
		}

		// Each reward type adds at most one card holding its whole amount; the XP can flags add a
		// card with amount 1. Creation order does not matter because SetCardsPositions shuffles
		// the cards.
		if (lastOpenedPack.totalSoftCurrency > 0)
		{
			BoosterPackCard rewardCard = AddRewardCard();
			rewardCard.InitWithOther(lastOpenedPack.totalSoftCurrency, PrizeItemType.SKULLIES);

		}

		if (lastOpenedPack.totalHardCurrency > 0)
		{
			BoosterPackCard rewardCard = AddRewardCard();
			rewardCard.InitWithOther(lastOpenedPack.totalHardCurrency, PrizeItemType.GEMS);
		}
		
		if (lastOpenedPack.totalEnergy > 0)
		{
			BoosterPackCard rewardCard = AddRewardCard();
			rewardCard.InitWithOther(lastOpenedPack.totalEnergy, PrizeItemType.XP_BOOST);
		}

		if (lastOpenedPack.xpCan1)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(1, PrizeItemType.XP_CAN_1);
        }

		if (lastOpenedPack.xpCan2)
		{
			BoosterPackCard rewardCard = AddRewardCard();
			rewardCard.InitWithOther(1, PrizeItemType.XP_CAN_2);
        }

		if (lastOpenedPack.xpCan3)
		{
			BoosterPackCard rewardCard = AddRewardCard();
			rewardCard.InitWithOther(1, PrizeItemType.XP_CAN_3);
        }

		if (lastOpenedPack.patternEmblem > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.patternEmblem, PrizeItemType.PATTERN_EMBLEM);
        }

		if (lastOpenedPack.decorationEmblem > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.decorationEmblem, PrizeItemType.DECORATION_EMBLEM);
        }

		if (lastOpenedPack.shapeEmblem > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.shapeEmblem, PrizeItemType.SHAPE_EMBLEM);
        }

		if (lastOpenedPack.labelEmblem > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.labelEmblem, PrizeItemType.LABEL_EMBLEM);
        }

		if (lastOpenedPack.ball > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.ball, PrizeItemType.BALL);
        }

		if (lastOpenedPack.playerShirtPattern > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.playerShirtPattern, PrizeItemType.PLAYER_SHIRT_PATTERN);
        }

		if (lastOpenedPack.gkShirtPattern > 0)
		{
            BoosterPackCard rewardCard = AddRewardCard();
            rewardCard.InitWithOther(lastOpenedPack.gkShirtPattern, PrizeItemType.GK_SHIRT_PATTERN);
        }
	}

	void ToggleCards(bool value)
	{
		for (int i = 0; i < rewardCards.Count; i++)
		{
			rewardCards[i].gameObject.SetActive(value);
		}
	}

	BoosterPackCard AddRewardCard()
	{
		// Transform is reset so placement from an earlier use of the pooled object does not carry
		// over. rewardCards is used for toggling, the summary and returning to the pool;
		// cardsToPosition feeds the shuffle.
		BoosterPackCard rewardCard = rewardCardPool.Retrieve().GetComponent<BoosterPackCard>();
		rewardCard.transform.SetParent(cardsParent);
		rewardCard.transform.localPosition = Vector3.zero;
		rewardCard.transform.localScale = Vector3.one;
		rewardCard.transform.localRotation = Quaternion.identity;

		totalCards++;
		rewardCards.Add(rewardCard);
		cardsToPosition.Add(rewardCard);

		return rewardCard;
	}

	void SetCardsPositions()
	{
		int deleteFromList = 0;

		// Random picks drain cardsToPosition into cardsToReveal. For example, from [A,B,C], index
		// 1 takes B, and then a pick from [A,C] follows. Range's exclusive upper bound keeps each
		// index valid.
		while (cardsToPosition.Count > 0)
		{
			deleteFromList = UnityEngine.Random.Range(0, cardsToPosition.Count);
			BoosterPackCard rewardCard = cardsToPosition[deleteFromList];
			cardsToPosition.Remove(rewardCard);
			cardsToReveal.Add(rewardCard);
		}
	}

	void UpdateFakeDeck()
	{
		// Once fewer cards remain than fake deck cards, each reveal hides one more. With 3 deck
		// children and 5 cards, the reveals leaving 4 and 3 hide nothing, and the one leaving 2
		// hides a child.
		if (cardsToReveal.Count < deckChildCount)
		{
			deckGO.transform.GetChild(deckLastCardVisible).gameObject.SetActive(false);
			deckLastCardVisible++;
		}
	}

	void SkipReveal()
	{
		revealSkipped = true;

		ToggleCards(true);
		continueButton.gameObject.SetActive(true);

		deckTransition.TransitionEndEvent -= OnDeckTransitionEnd;
		deckGO.SetActive(false);

		lastCardRevealed = null;
		// Remaining cards fill consecutive slots from cardsRevealed, staggered by 0.1 s per slot,
		// e.g. slot 3 waits 0.3 s. Emptying the list and clearing lastCardRevealed makes the next
		// Continue close the screen.
		for (int i = 0; i < cardsToReveal.Count; i++)
		{
			cardsToReveal[i].RevealCard(currentSummaryReferecePointsParent.GetChild(cardsRevealed), 0.1f * cardsRevealed, totalCards == 10,false,true);
			cardsRevealed++;
		}

		cardsToReveal.Clear();

		ShowSummary();
	}

	void OnContinueButton()
	{
		// During the booster pack tutorial, the first press skips the reveal instead of showing
		// one card.
		if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive() &&
				 MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_BOOSTER_PACK &&
				!revealSkipped)
		{
			SkipReveal();
			return;
		}

		if (cardsToReveal.Count > 0)
		{
			if (lastCardRevealed != null)
			{
				lastCardRevealed.transform.SetAsLastSibling();
				lastCardRevealed.PlayOutroTransition();
			}

			if (cardsRevealed == 0)
			{
				// The deck shadow is turned on with the first reveal only.
				deckCardShadow.SetActive(true);
			}

			BoosterPackCard card = cardsToReveal[0];
			card.RevealCard(currentSummaryReferecePointsParent.GetChild(cardsRevealed), 0.1f * cardsRevealed, totalCards == 10,cardsRevealed==0,false);
			lastCardRevealed = card;
			cardsToReveal.RemoveAt(0);
			cardsRevealed++;

			UpdateFakeDeck();
		}
		else if (lastCardRevealed != null)
		{
			lastCardRevealed.PlayOutroTransition();
			// With no cards left, the summary waits for the last card's outro.
			lastCardRevealed.outroCallback = ShowSummary;
			lastCardRevealed = null;
		}
		else
		{
			OnClose();
			// If OnClose runs again, e.g. from OnAboutToBeHidden, rewardCards is already empty, so
			// no card goes back to the pool twice.
			MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);			
		}
	}

	void ShowSummary()
	{
		for (int i = 0; i < rewardCards.Count; i++)
		{
			rewardCards[i].SetUpForSummary();
		}

		// skipButton is optional here.
		if (skipButton != null)
		{
            skipButton.gameObject.SetActive(false);
		}
	}

	void OnClose()
	{
		for (int i = 0; i < rewardCards.Count; i++)
		{
            rewardCards[i].GetComponent<PoolGameObject>().Return();
		}

		rewardCards.Clear();

		if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive()
			&& MonoBehaviorSingleton<TutorialManager>.Instance.GetTutorialType() == TutorialType.UI_BOOSTER_PACK)
		{
			// The cast assumes the current step is a TutorialBoosterPack whenever the tutorial
			// type is UI_BOOSTER_PACK; otherwise it throws InvalidCastException.
			TutorialBoosterPack tutorialStep = (TutorialBoosterPack)MonoBehaviorSingleton<TutorialManager>.Instance.GetCurrentStep();
			if (tutorialStep.CurrentStep == TutorialBoosterPack.Step.WAITING_OPENING)
			{
				// If we are here it means the tutorial is on the booster pack step
				MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
			}
		}

        // Both events go out on every close, whether or not the tutorial advanced.
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnShowFlyingObjects(FlyingObjectTypes.UNSPECIFIED));        
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, new EvnPrizeScreenClose());
    }

    protected override void OnAboutToBeHidden() {
        // Any path that hides the screen runs the same cleanup.
        OnClose();
    }
}
