/*
 * Loads player portrait and card sprites from Resources on first request and caches them by player
 * id until they are unloaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayersResourcesManager : Singleton<PlayersResourcesManager>
{
    // Portraits
    const string PORTRAITS_DIR = "PlayerPortraits/";
    public const string PORTRAITS_PREFIX = "portrait_";

    // Cards
    const string CARDS_DIR = "PlayerCards/";
    const string CARDS_PREFIX = "card_";

    Dictionary<string, Sprite> playerPortraits = new Dictionary<string, Sprite>();
    Dictionary<string, Sprite> playerCards = new Dictionary<string, Sprite>();

    protected override void Initialize()
    {

    }

    /// <summary>
    /// Looks in the cache first, otherwise loads "PlayerPortraits/portrait_" plus the id; for id
    /// "7" the path is "PlayerPortraits/portrait_7". A failed load returns null and isn't cached,
    /// so it is tried again on the next call.
    /// </summary>
    public Sprite GetPortrait(string playerId)
    {
        if (!playerPortraits.ContainsKey(playerId))
        {
            Sprite portrait = Resources.Load<Sprite>(string.Format("{0}{1}{2}", PORTRAITS_DIR, PORTRAITS_PREFIX, playerId));
            if (portrait == null)
            {
                return null;
            }
            playerPortraits[playerId] = portrait;
        }

        return playerPortraits[playerId];
    }

    /// <summary>
    /// Same pattern as GetPortrait, using the "PlayerCards/card_" path.
    /// </summary>
    public Sprite GetCard(string playerId)
    {
        if (!playerCards.ContainsKey(playerId))
        {
            Sprite card = Resources.Load<Sprite>(string.Format("{0}{1}{2}", CARDS_DIR, CARDS_PREFIX, playerId));
            if (card == null)
            {
                return null;
            }
            playerCards[playerId] = card;
        }

        return playerCards[playerId];
    }

    /// <summary>
    /// Unloads every cached portrait asset, then empties the cache so that the next GetPortrait
    /// loads from Resources again.
    /// </summary>
    public void UnloadAllPortraits()
    {
        foreach(KeyValuePair<string, Sprite> kvp in playerPortraits)
        {
            Resources.UnloadAsset(kvp.Value);
        }
        playerPortraits.Clear();
    }

    public void UnloadAllCards()
    {
        foreach (KeyValuePair<string, Sprite> kvp in playerCards)
        {
            Resources.UnloadAsset(kvp.Value);
        }
        playerCards.Clear();
    }
}
