/*
 * Simulates opening booster packs to estimate how fast a card album fills. StartProc numbers every
 * card across the common, rare, epic and legendary ranges, turns each pack's quality probabilities
 * into running sums and sets isWorking. From then on each Update opens one pack, a silver one
 * after every silverOpenedPerCommon common packs, until the pack total covers totalDaysToSim days
 * of commonOpenedPerDay packs. Each opening counts duplicates and recomputes overall and
 * per-quality completion, which OnGUI prints. StartProc must run first, since the arrays that
 * opening reads are created there.
 */
using System;
using UnityEngine;

namespace ProbCalculus
{
    /// <summary>
    /// Makes Unity call Update and OnGUI in the editor as well, so the simulation can run outside
    /// play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class CardsProbCalculus : MonoBehaviour
    {
        /// <summary>
        /// Card counts per quality. InitDeck numbers commons first, then rares, epics and legends;
        /// the defaults give commons 0-63, rares 64-111, epics 112-143 and legends 144-167.
        /// </summary>
        public int totalLegend = 24;
        public int totalEpic = 32;
        public int totalRare = 48;
        public int totalCommon = 64;

        public int numCardsPerPack = 3;
        public int totalDaysToSim = 50;

        // Probabilities for Common, Rare, Epic and Legendary in order
        public float[] commonPackProb = new float[] { 0.80f, 0.15f, 0.04f, 0.01f };
        /// <summary>
        /// The second silver and gold rows are used only for a pack's last card, when the card just
        /// before it was below rare (silver) or below epic (gold). Each row should sum to 1: rolls
        /// above a row's total fall back to Common.
        /// </summary>
        public float[] silverPackProb = new float[] { 0.60f, 0.30f, 0.08f, 0.02f };
        public float[] silverPackProb2 = new float[] { 0.0f, 0.80f, 0.15f, 0.05f };
        public float[] goldPackProb = new float[] { 0.30f, 0.40f, 0.20f, 0.10f };
        public float[] goldPackProb2 = new float[] { 0.0f, 0.0f, 0.80f, 0.20f };

        /// <summary>
        /// Both values are divisors, commonOpenedPerDay for converting packs to days and
        /// silverOpenedPerCommon for the silver rhythm, so neither may be zero.
        /// </summary>
        public int commonOpenedPerDay = 10;
        public int silverOpenedPerCommon = 10;
        
        #region Probabilities per quality
        public int[] probPerQuality;
        int[] legend;
        int[] epic;
        int[] rare;
        int[] common;

        float[] commonPackProbAccum = null;
        float[] silverPackProbAccum = null;
        float[] silverPackProbAccum2 = null;
        float[] goldPackProbAccum = null;
        float[] goldPackProbAccum2 = null;
        #endregion

        /// <summary>
        /// deck[i] becomes true once card id i has been drawn. Ids index it directly because
        /// InitDeck numbers cards consecutively from 0.
        /// </summary>
        bool[] deck;

        #region Outputs of the processing
        // Num of boosters opened
        int numBoosters;
        // Num cards that were already in the deck
        int numDuplicates;

        // Total completed: 0.0 -> 1.0
        float percComplete;
        /// <summary>
        /// Slots 0 to 3 hold the completion of common, rare, epic and legend cards, matching the
        /// order used in OpenBoosterPack.
        /// </summary>
        float[] percCompletePerQ = new float[4];

        // If this is on, the calculation is not complete
        bool isWorking = false;
        #endregion

        #region Private members
        int numCommonOpened;
        int numSilverOpened;
        /// <summary>
        /// Set by a common pack that brings numCommonOpened to a multiple of silverOpenedPerCommon,
        /// so the next Update opens one silver pack instead.
        /// </summary>
        bool nextShouldBeSilver;
        #endregion

        void Start()
        {
            
        }

        /// <summary>
        /// Opens at most one pack per frame. It stops when numBoosters / commonOpenedPerDay equals
        /// totalDaysToSim, and silver packs also count toward that total. With the defaults that is
        /// 500 packs, or 455 common and 45 silver. Because the check is for equality and the count
        /// rises by one per frame, it stops exactly there. With totalDaysToSim of 0 or less, it
        /// runs until StopProc.
        /// </summary>
        void Update()
        {
            if (isWorking)
            {
                // With silverOpenedPerCommon 10, packs go commons 1-10, silver, commons 11-20,
                // silver, and so on.
                if (nextShouldBeSilver)
                {
                    nextShouldBeSilver = false;
                    OpenBoosterPack(BoosterPackType.Silver);
                    numSilverOpened++;
                }
                else
                {
                    OpenBoosterPack(BoosterPackType.Common);
                    numCommonOpened++;
                    nextShouldBeSilver = (numCommonOpened % silverOpenedPerCommon) == 0;
                }

                // Calc end condition
                if (totalDaysToSim <= 0 || (numBoosters / commonOpenedPerDay) != totalDaysToSim)
                    isWorking = true;
                else
                    isWorking = false;
            }
        }

        void OnGUI()
        {
            GUILayout.Label(string.Format("boosters opened: {0}", numBoosters));
            GUILayout.Label(string.Format(" +-- common: {0}", numCommonOpened));
            GUILayout.Label(string.Format(" +-- silver: {0}", numSilverOpened));
            GUILayout.Label(string.Format(" +-- gold: {0}", 0));
            GUILayout.Label(string.Format("duplicates: {0}", numDuplicates));
            // Integer division, so 19 packs with 10 per day shows 1 day.
            GUILayout.Label(string.Format("days: {0}", numBoosters/commonOpenedPerDay));
            GUILayout.Label(string.Format("album %: {0}", percComplete*100f));
            if (percCompletePerQ != null)
            {
                GUILayout.Label(string.Format(" +-- album common %: {0}", percCompletePerQ[0] * 100f));
                GUILayout.Label(string.Format(" +-- album rare%: {0}", percCompletePerQ[1] * 100f));
                GUILayout.Label(string.Format(" +-- album epic %: {0}", percCompletePerQ[2] * 100f));
                GUILayout.Label(string.Format(" +-- album lenged %: {0}", percCompletePerQ[3] * 100f));
            }
        }

        /// <summary>
        /// Rebuilds the card id arrays, the running probability sums, an empty deck and zeroed
        /// per-quality completion from the current public fields. Edits to counts or probabilities
        /// therefore take effect on the next StartProc.
        /// </summary>
        void InitDeck()
        {
            int counter = 0;

            common = new int[totalCommon];
            for (int i = 0; i < common.Length; ++i)
            {
                common[i] = counter++;
            }

            rare = new int[totalRare];
            for (int i = 0; i < rare.Length; ++i)
            {
                rare[i] = counter++;
            }

            epic = new int[totalEpic];
            for (int i = 0; i < epic.Length; ++i)
            {
                epic[i] = counter++;
            }

            legend = new int[totalLegend];
            for (int i = 0; i < legend.Length; ++i)
            {
                legend[i] = counter++;
            }

            // Calculate acumulated probabilities
            float acum = 0f;
            // Running sums: commonPackProb {0.80, 0.15, 0.04, 0.01} becomes about {0.80, 0.95,
            // 0.99, 1.00}. GetCard picks the first sum at or above its roll.
            commonPackProbAccum = new float[commonPackProb.Length];
            for (int i = 0; i < commonPackProb.Length; ++i)
            {
                acum += commonPackProb[i];
                commonPackProbAccum[i] = acum;
            }

            acum = 0f;
            silverPackProbAccum = new float[silverPackProb.Length];
            for (int i = 0; i < silverPackProb.Length; ++i)
            {
                acum += silverPackProb[i];
                silverPackProbAccum[i] = acum;
            }

            acum = 0f;
            silverPackProbAccum2 = new float[silverPackProb2.Length];
            for (int i = 0; i < silverPackProb2.Length; ++i)
            {
                acum += silverPackProb2[i];
                silverPackProbAccum2[i] = acum;
            }

            acum = 0f;
            goldPackProbAccum = new float[goldPackProb.Length];
            for (int i = 0; i < goldPackProb.Length; ++i)
            {
                acum += goldPackProb[i];
                goldPackProbAccum[i] = acum;
            }

            acum = 0f;
            goldPackProbAccum2 = new float[goldPackProb2.Length];
            for (int i = 0; i < goldPackProb2.Length; ++i)
            {
                acum += goldPackProb2[i];
                goldPackProbAccum2[i] = acum;
            }

            // One slot per card id, 168 with the default counts, because ids run consecutively
            // across all four qualities.
            deck = new bool[legend.Length + epic.Length + rare.Length + common.Length];
            for(int i = 0; i< deck.Length;++i)
            {
                deck[i] = false;
            }

            percCompletePerQ = new float[4];
        }

        /// <summary>
        /// Resets counters and sets isWorking so the next Update starts opening packs.
        /// nextShouldBeSilver keeps whatever value it had.
        /// </summary>
        public void StartProc()
        {
            InitDeck();
            numBoosters = 0;
            numDuplicates = 0;
            percComplete = 0f;
            numCommonOpened = 0;
            numSilverOpened = 0;

            isWorking = true;
        }
        public void StopProc()
        {
            isWorking = false;
        }

        /// <summary>
        /// Draws numCardsPerPack cards, marks each new id in deck and counts repeats as duplicates.
        /// It then rescans the whole deck to recompute completion, so each call costs time in
        /// proportion to the deck size.
        /// </summary>
        public void OpenBoosterPack(BoosterPackType packType = BoosterPackType.Common)
        {
            numBoosters++;

            bool isProbSilverOrBetter = false;
            bool isProbGoldOrBetter = false;

            QualityType selectedQuality;
            for (int i = 0; i < numCardsPerPack; ++i)
            {
                int cardIndex;
                // Only the last card can get the second probability group. For a one-card silver
                // or gold pack there is no earlier card, so its only card always uses the second
                // group. Common packs never use it.
                if (i == numCardsPerPack - 1)
                {
                    // Last card selection uses probability
                    if((packType == BoosterPackType.Silver && !isProbSilverOrBetter) ||
                        (packType == BoosterPackType.Gold && !isProbGoldOrBetter))
                    {
                        cardIndex = GetCard(packType, out selectedQuality, true);
                    }
                    else
                    {
                        cardIndex = GetCard(packType, out selectedQuality);
                    }
                }
                else
                {
                    cardIndex = GetCard(packType, out selectedQuality);
                }

                // Both flags are overwritten on every card, so only the card just before the last
                // one matters. In a silver pack that draws rare, then common, the third card still
                // uses silverPackProb2.
                isProbSilverOrBetter = selectedQuality == QualityType.Rare ||
                    selectedQuality == QualityType.Epic ||
                    selectedQuality == QualityType.Legend;

                isProbGoldOrBetter = selectedQuality == QualityType.Epic ||
                    selectedQuality == QualityType.Legend;

                if (deck[cardIndex])
                {
                    numDuplicates++;
                }
                else
                {
                    deck[cardIndex] = true;
                }
            }

            // Calc % complete
            int numCards = 0;
            int numCommon = 0;
            int numRares = 0;
            int numEpics = 0;
            int numLegends = 0;
            for (int i = 0; i < deck.Length; ++i)
            {
                if (deck[i])
                {
                    numCards++;
                    // The quality is found from the id's range. With the defaults, id 70 is at
                    // least 64 and below 112, so it counts as rare.
                    if (i < common.Length)
                        numCommon++;
                    else if (i < common.Length+rare.Length)
                        numRares++;
                    else if (i < common.Length + rare.Length+epic.Length)
                        numEpics++;
                    else
                        numLegends++;
                }
            }

            // Example: 84 of 168 cards drawn gives 0.5, shown by OnGUI as 50.
            percComplete = (float)numCards / (float)deck.Length;
            percCompletePerQ[0] = (float)numCommon / (float)common.Length;
            percCompletePerQ[1] = (float)numRares / (float)rare.Length;
            percCompletePerQ[2] = (float)numEpics / (float)epic.Length;
            percCompletePerQ[3] = (float)numLegends / (float)legend.Length;
        }

        /// <summary>
        /// Maps one uniform roll to a quality through the pack's running sums, then returns a
        /// uniformly chosen card id of that quality. A pack type other than Common, Silver or Gold
        /// leaves probAccum null, and the loop below then throws.
        /// </summary>
        int GetCard(BoosterPackType packType, out QualityType selectedQuality, bool useSecondProbGroup = false)
        {
            float[] probAccum = null;

            switch (packType)
            {
                case BoosterPackType.Common:
                    probAccum = commonPackProbAccum;
                    break;
                case BoosterPackType.Silver:
                    if (!useSecondProbGroup)
                        probAccum = silverPackProbAccum;
                    else
                        probAccum = silverPackProbAccum2;
                    break;
                case BoosterPackType.Gold:
                    if (!useSecondProbGroup)
                        probAccum = goldPackProbAccum;
                    else
                        probAccum = goldPackProbAccum2;
                    break;
            }

            // Unity's float Range includes both ends. Example: a roll of 0.97 against the common
            // sums {0.80, 0.95, 0.99, 1.00} first fits index 2, which is Epic.
            var rand = UnityEngine.Random.Range(0f, 1f);
            selectedQuality = QualityType.Common;
            for (int i = 0; i < probAccum.Length; ++i)
            {
                if (rand <= probAccum[i])
                {
                    // The array index is cast to QualityType, so probability rows must list
                    // qualities in the enum's numeric order, with Common at 0 through Legend at 3.
                    selectedQuality = (QualityType)i;
                    break;
                }
            }

            int cardIndex = 0;
            switch (selectedQuality)
            {
                case QualityType.Common:
                    // Unity's integer Range excludes its upper bound, so the index stays inside
                    // the array.
                    cardIndex = common[UnityEngine.Random.Range(0, common.Length)];
                    break;
                case QualityType.Rare:
                    cardIndex = rare[UnityEngine.Random.Range(0, rare.Length)];
                    break;
                case QualityType.Epic:
                    cardIndex = epic[UnityEngine.Random.Range(0, epic.Length)];
                    break;
                case QualityType.Legend:
                    cardIndex = legend[UnityEngine.Random.Range(0, legend.Length)];
                    break;
            }

            return cardIndex;
        }
    }
}
