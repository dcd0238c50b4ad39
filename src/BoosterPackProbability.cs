using System;

using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Builds one pack's contents from the spreads of its BoosterPacksEntry. Every field below is reset
/// or rebuilt at the start of each GetDroppables call.
/// </summary>
public class BoosterPackProbability : Singleton<BoosterPackProbability>
{
	const float BASE_PROBABILITY = 1.0f;

	int totalPlayerCardsAmount;
	PlayerProb[] playerProbs = new PlayerProb[4];
	ItemProb[] cashProbs = new ItemProb[2];
	ItemProb[] itemsProbs = new ItemProb[5];
	PlayerQuality garanteedPlayerQuality;
	bool extraPlayerGivenEqualOrHigherQuality;
	
	public int availableNumberOfCustoms;
	public bool onlyPlayersInPack;

	BoosterPacksMasterList boosterPacksMasterList;
	BoosterPackContent boosterPackContent;
	BoosterPacksEntry currentPackEntry;

	protected override void Initialize()
	{
		boosterPacksMasterList = BoosterPacksMasterList.Instance;
	}

	/// <summary>
	/// Cards are laid out as guaranteed players, then random players, then one cash card, then
	/// items, and the rest are commons. The leftover availableNumberOfCustoms field holds what the
	/// item step did not use.
	/// </summary>
	public BoosterPackContent GetDroppables(BoosterPackType packType, int availableNumberOfCustoms, bool onlyPlayers = false)
	{
		onlyPlayersInPack = onlyPlayers;
		this.availableNumberOfCustoms = availableNumberOfCustoms;
		boosterPackContent = new BoosterPackContent();
		garanteedPlayerQuality = PlayerQuality.COMMON;
		extraPlayerGivenEqualOrHigherQuality = false;

		// Busca los datos de Spreads del tipo del pack
		currentPackEntry = boosterPacksMasterList.GetEntryByType(packType);

		// Si es un pack que solo contiene jugadores
		if (currentPackEntry.onlyPlayers)
		{
			// La totalidad de las cartas del pack serán jugadores
			totalPlayerCardsAmount = currentPackEntry.cardCount;
		}
		else
		{
			// El total de cartas es RANDOM entre MIN y MAX
			totalPlayerCardsAmount = Random.Range(currentPackEntry.minPlayerCards, currentPackEntry.maxPlayerCards + 1);
		}

		// Define las probabilidades para extraer jugadores de cada RAREZA
		playerProbs[0] = new PlayerProb(PlayerQuality.COMMON, 0, currentPackEntry.commonChances);
		// Chances are stacked into ranges. For example, 0.5/0.3/0.15/0.05 gives COMMON (0,0.5],
		// RARE (0.5,0.8], EPIC (0.8,0.95] and LEGENDARY (0.95,1]. If they sum below 1, higher
		// rolls match nothing.
		playerProbs[1] = new PlayerProb(PlayerQuality.RARE, playerProbs[0].maxValue, playerProbs[0].maxValue + currentPackEntry.rareChances);
		playerProbs[2] = new PlayerProb(PlayerQuality.EPIC, playerProbs[1].maxValue, playerProbs[1].maxValue + currentPackEntry.epicChances);
		playerProbs[3] = new PlayerProb(PlayerQuality.LEGENDARY, playerProbs[2].maxValue, playerProbs[2].maxValue + currentPackEntry.legendaryChances);

		// Define las probabilidades para extraer billetes SKULLIES o GEMS
		cashProbs[0] = new ItemProb(PrizeItemType.SKULLIES, currentPackEntry.softChance);
		// These are weights, not stacked ranges. GetItemdByType sums the active ones.
		cashProbs[1] = new ItemProb(PrizeItemType.GEMS, currentPackEntry.hardChance);

		// Define las probabilidades para extraer items
		itemsProbs[0] = new ItemProb(PrizeItemType.XP_BOOST, currentPackEntry.energyChance);
		itemsProbs[1] = new ItemProb(PrizeItemType.XP_CAN_1, currentPackEntry.xpCan1Chance);
		itemsProbs[2] = new ItemProb(PrizeItemType.XP_CAN_2, currentPackEntry.xpCan2Chance);
		itemsProbs[3] = new ItemProb(PrizeItemType.XP_CAN_3, currentPackEntry.xpCan3Chance);
		// NONE is the custom item slot. Unlike the others it is never deactivated, so it can be
		// drawn repeatedly.
		itemsProbs[4] = new ItemProb(PrizeItemType.NONE, currentPackEntry.customItemsChance);

		// Garantiza jugadores de acuerdo con los valores minimos
		CalculateGaranteedPlayers();
		
		// Calcula el total de cartas restantes que serán jugadores
		CalculateRemainingPlayerCards(totalPlayerCardsAmount - boosterPackContent.GetTotalPlayers());

		// Calcula si en el pack viene un billete SKULLIES o GEMS
		CalculateSoftOrHardCashCard();

		// Calcula los items y retorna cuantas cartas se van en eso
		int itemsCards = CalculateItemsCards();

		// El resto de cartas serán Jugadores COMMON
		for (int i = currentPackEntry.cardCount - (boosterPackContent.GetTotalPlayers() + 1 + itemsCards); i > 0; i--)
		{
			// The +1 reserves the cash card even when no currency was granted. If players, cash
			// and items already fill cardCount, nothing is added. This can push totalCommon past
			// maxCommon.
			boosterPackContent.totalCommon++;
		}

		return boosterPackContent;
	}
	


	/// <summary>
	/// Calcula las cartas de jugadores que el pack de cartas debe garantizar
	/// </summary>
	void CalculateGaranteedPlayers()
	{
		// Checked in ascending rarity, so garanteedPlayerQuality ends as the highest tier with a
		// minimum. The minimums overwrite the totals rather than add to them.
		if (currentPackEntry.minCommon > 0)
		{
			boosterPackContent.totalCommon = currentPackEntry.minCommon;
			garanteedPlayerQuality = PlayerQuality.COMMON;
		}
		if (currentPackEntry.minRare > 0)
		{
			boosterPackContent.totalRare = currentPackEntry.minRare;
			garanteedPlayerQuality = PlayerQuality.RARE;
		}
		if (currentPackEntry.minEpic > 0)
		{
			boosterPackContent.totalEpic = currentPackEntry.minEpic;
			garanteedPlayerQuality = PlayerQuality.EPIC;
		}
		if (currentPackEntry.minLegendary > 0)
		{
			boosterPackContent.totalLegendary = currentPackEntry.minLegendary;
			garanteedPlayerQuality = PlayerQuality.LEGENDARY;
		}
	}
	
	/// Calcula las cartas restantes que serán jugadores
	void CalculateRemainingPlayerCards(int amount)
	{
		// Draws that match no range, or whose tier is already at its max, still use an attempt.
		// After 1000 attempts fewer than amount players may be added, and GetDroppables fills the
		// gap with commons. A zero or negative amount adds nothing.
		int count = 0;
		int attempts = 0; //will enter in 0 common spread packs without only players flag
		PlayerQuality pQuality = PlayerQuality.COMMON;

		// LOOP HASTA COMPLETAR LAS CARTAS O HASTA 1000 INTENTOS
		while (count < amount && attempts < 1000)
		{
			attempts++;

			//Get the Rarity of the player card
			if (GetPlayerCardByType(ref pQuality))
			{
				// This may turn a draw into COMMON, which is then counted only while below
				// maxCommon.
				pQuality = CheckGaranteedPlayersGiven(pQuality);
				if (pQuality == PlayerQuality.COMMON && boosterPackContent.totalCommon < currentPackEntry.maxCommon)
				{
					boosterPackContent.totalCommon++;
					count++;
				} 
				else if (pQuality == PlayerQuality.RARE && boosterPackContent.totalRare < currentPackEntry.maxRare)
				{
					boosterPackContent.totalRare++;
					count++;
				}
				else if (pQuality == PlayerQuality.EPIC && boosterPackContent.totalEpic < currentPackEntry.maxEpic)
				{
					boosterPackContent.totalEpic++;
					count += 1;
				}
				else if (pQuality == PlayerQuality.LEGENDARY && boosterPackContent.totalLegendary < currentPackEntry.maxLegendary)
				{
					boosterPackContent.totalLegendary++;
					count++;
				}
			}
		}
	}
	
	/// <summary>
	/// Retorna si hay etiquetas (no None) en las probabilidades de jugadores.
	/// </summary>
	/// <returns><c>true</c>, if player card by type was gotten, <c>false</c> otherwise.</returns>
	/// <param name="playerQuality">Player quality.</param>
	bool GetPlayerCardByType(ref PlayerQuality playerQuality)
	{
		// Busca un radio randomico
		float rnd = Random.Range(BASE_PROBABILITY * 0f, BASE_PROBABILITY * 1f);

		// Check por quien saco el random
		for (int i = 0; i < playerProbs.Length; i++)
		{
			// The lower bound is exclusive, so a roll of exactly 0 matches no range and returns
			// false.
			if (playerProbs[i].minValue < rnd && rnd <= playerProbs[i].maxValue)
			{
				playerQuality = playerProbs[i].playerQuality;
				return true;
			}
		}

		return false;
	}
	
	/// Hace los ajustes q el pack decidio descomentar para garantizar jugadores
	PlayerQuality CheckGaranteedPlayersGiven(PlayerQuality playerQuality)
	{
		// Only one extra player at or above the guaranteed tier is allowed. The first such draw
		// raises the tier to its own quality, and later draws at or above it become COMMON.
		// Example: with RARE guaranteed, an EPIC draw is kept and the tier becomes EPIC. A later
		// RARE passes unchanged, while a later LEGENDARY becomes COMMON. With COMMON guaranteed,
		// every draw after the first extra becomes COMMON.
		if (garanteedPlayerQuality == PlayerQuality.COMMON &&
			(playerQuality == PlayerQuality.COMMON || playerQuality == PlayerQuality.RARE || playerQuality == PlayerQuality.EPIC || playerQuality == PlayerQuality.LEGENDARY))
		{
			if (extraPlayerGivenEqualOrHigherQuality)
			{
				//Do not continue, there's already an extra player of equal or higher quality than common
				return PlayerQuality.COMMON;
			}
			else
			{
				garanteedPlayerQuality = playerQuality;
				extraPlayerGivenEqualOrHigherQuality = true;
			}
		}
		else if (garanteedPlayerQuality == PlayerQuality.RARE &&
			(playerQuality == PlayerQuality.RARE || playerQuality == PlayerQuality.EPIC || playerQuality == PlayerQuality.LEGENDARY))
		{
			if (extraPlayerGivenEqualOrHigherQuality)
			{
				//Do not continue, there's already an extra player of equal or higher quality than rare
				return PlayerQuality.COMMON;
			}
			else
			{
				garanteedPlayerQuality = playerQuality;
				extraPlayerGivenEqualOrHigherQuality = true;
			}
		}
		else if (garanteedPlayerQuality == PlayerQuality.EPIC &&
			(playerQuality == PlayerQuality.EPIC || playerQuality == PlayerQuality.LEGENDARY))
		{
			if (extraPlayerGivenEqualOrHigherQuality)
			{
				//Do not continue, there's already an extra player of higher quality than epic
				return PlayerQuality.COMMON;
			}
			else
			{
				garanteedPlayerQuality = playerQuality;
				extraPlayerGivenEqualOrHigherQuality = true;
			}
		}
		else if (garanteedPlayerQuality == PlayerQuality.LEGENDARY && playerQuality == PlayerQuality.LEGENDARY)
		{
			if (extraPlayerGivenEqualOrHigherQuality)
			{
				//Do not continue, there's already an extra player of legendary
				return PlayerQuality.COMMON;
			}
			else
			{
				garanteedPlayerQuality = playerQuality;
				extraPlayerGivenEqualOrHigherQuality = true;
			}
		}
		return playerQuality;
	}

	/// <summary>
	/// Vuelve a tirar sobre la probabilidades el HS O SG billetes de cash hasta boosterPackContent.totalHardCurrency > 0 || boosterPackContent.totalSoftCurrency > 0
	/// </summary>
	void CalculateSoftOrHardCashCard()
	{
		// At most one currency grant is made per pack. The loop only repeats when both cash
		// weights are 0, and then nothing is granted.
		int attempts = 0;
		while (attempts < 1000)
		{
			attempts++;
			PrizeItemType currencyType = GetItemdByType(cashProbs);

			if (currencyType == PrizeItemType.SKULLIES)
			{
				// Agrega un billete SOFT_CURRENCY entre min y max
				boosterPackContent.totalSoftCurrency += UnityEngine.Random.Range(currentPackEntry.minSoft, currentPackEntry.maxSoft + 1);
				return;
			}
			if (currencyType == PrizeItemType.GEMS)
			{
				// Agrega un billete HARD_CURRENCY entre min y max
				boosterPackContent.totalHardCurrency += UnityEngine.Random.Range(currentPackEntry.minHard, currentPackEntry.maxHard + 1);
				
				return;
			}
		}
	}

	/// <summary>
	/// Calcula que items del pack agregar
	/// </summary>
	int CalculateItemsCards()
	{
		// These are the slots left after the players and the reserved cash card.
		var packAvailableItemCount = currentPackEntry.cardCount - boosterPackContent.GetTotalPlayers() - 1;
		int totalItems = 0;

		// Each XP can and energy can appear once, because picking one deactivates it. Custom items
		// repeat until availableNumberOfCustoms reaches 0. A NONE draw with no customs left still
		// uses an iteration, so fewer items than slots may be added.
		for (int i = 0; totalItems < packAvailableItemCount && i < 1000; i++)
		{
			PrizeItemType itemType = GetItemdByType(itemsProbs);

			if (itemType == PrizeItemType.NONE		 && availableNumberOfCustoms > 0)
			{
				boosterPackContent.totalCustomItems++;
				availableNumberOfCustoms--;
				totalItems++;
			}
			else if (itemType == PrizeItemType.XP_CAN_1)
			{
				boosterPackContent.xpCan1 = true;
				totalItems++;
			}
			else if (itemType == PrizeItemType.XP_CAN_2)
			{
				boosterPackContent.xpCan2 = true;
				totalItems++;
			}
			else if (itemType == PrizeItemType.XP_CAN_3)
			{
				boosterPackContent.xpCan3 = true;
				totalItems++;
			}
			else if (itemType == PrizeItemType.XP_BOOST) // ENERGY
			{
				// The + 1 makes maxEnergy inclusive, since the int Random.Range excludes its upper
				// bound.
				boosterPackContent.totalEnergy += UnityEngine.Random.Range(currentPackEntry.minEnergy, currentPackEntry.maxEnergy + 1);
				totalItems++;
			}
		}

		return totalItems;
	}

	/// <summary>
	///  Retorna un item si es espeficiado en probabilidad
	/// </summary>
	/// <returns>The item by type.</returns>
	/// <param name="itemsProb">Items prob.</param>
	PrizeItemType GetItemdByType(ItemProb[] itemsProb)
	{
		// This is a weighted pick over the active entries. Example: SKULLIES 3 and GEMS 1 give max
		// 4. A roll of 2.5 picks SKULLIES, and 3.2 picks GEMS. The last running sum equals max, so
		// a pick always happens when max > 0. NONE is also returned when no active weight remains.
		PrizeItemType selectedItem = PrizeItemType.NONE;

		float max = 0f;
		for (int i = 0; i < itemsProb.Length; i++)
		{
			if (itemsProb[i].active)
				max += itemsProb[i].value;
		}

		// Get probability that represents in the spread a specific item
		if (max > 0f)
		{
			float value = UnityEngine.Random.Range(0f, max);

			// Check by random
			float start = 0;
			for (int i = 0; i < itemsProb.Length; i++)
			{
				if (itemsProb[i].active)
				{
					start += itemsProb[i].value;
					// With >=, a roll landing exactly on a boundary goes to the earlier entry.
					if (start >= value)
					{
						selectedItem = itemsProb[i].itemId;
						//At this point the item is defined, so it must be desactivated
						if (itemsProb[i].itemId != PrizeItemType.NONE) //Items will be desactivated later (in CalculateItemsCards)
							itemsProb[i].active = false;
						break;
					}
				}
			}
		}

		return selectedItem;
	}
}
