using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens booster packs: the pack's catalog row gives how many players of each quality, currency,
/// energy, xp cans and customizable items it holds (BoosterPackProbability); the players are then
/// drawn from the collectable players of each quality and the items from those the user still
/// lacks. The last opened pack is kept for the booster pack screen.
/// </summary>
public class BoosterPackManager : MonoBehaviorSingleton<BoosterPackManager>
{
    public BoosterPackContent LastOpenedPackContent { get; private set; }
    public BoosterPackType LastOpenedType { get; private set; }

    List<ICustomizableItemGetter> ItemGetters()
    {
        List<ICustomizableItemGetter> getters = new List<ICustomizableItemGetter>();
        getters.Add(MonoBehaviorSingleton<EmblemManager>.Instance);
        ICustomizableItemGetter balls = MonoBehaviorSingleton<BallManager>.Instance as ICustomizableItemGetter;
        if (balls != null)
            getters.Add(balls);
        ICustomizableItemGetter shirts = MonoBehaviorSingleton<ShirtPatternManager>.Instance as ICustomizableItemGetter;
        if (shirts != null)
            getters.Add(shirts);
        return getters;
    }

    public BoosterPackContent OpenPack(BoosterPackType packType)
    {
        List<ICustomizableItemGetter> getters = ItemGetters();
        int lockedItems = 0;
        foreach (ICustomizableItemGetter getter in getters)
            lockedItems += getter.GetNumberLockedItems();

        BoosterPackContent content = Singleton<BoosterPackProbability>.Instance.GetDroppables(packType, lockedItems);

        DrawPlayers(content, PlayerQuality.COMMON, content.totalCommon);
        DrawPlayers(content, PlayerQuality.RARE, content.totalRare);
        DrawPlayers(content, PlayerQuality.EPIC, content.totalEpic);
        DrawPlayers(content, PlayerQuality.LEGENDARY, content.totalLegendary);

        // Each custom item comes from a random keeper that still has items the user lacks.
        for (int i = 0; i < content.totalCustomItems && getters.Count > 0; i++)
        {
            int g = Random.Range(0, getters.Count);
            if (getters[g].GetNumberLockedItems() == 0 || !getters[g].GetRandomNotAvailableItem(ref content))
            {
                getters.RemoveAt(g);
                i--;
            }
        }

        LastOpenedPackContent = content;
        LastOpenedType = packType;
        return content;
    }

    void DrawPlayers(BoosterPackContent content, PlayerQuality quality, int count)
    {
        List<string> pool = new List<string>();
        foreach (PlayerPropertiesEntry entry in MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.Entries)
        {
            if (entry.playerQuality == quality && entry.collectableType == CollectableType.Normal)
                pool.Add(entry.Id);
        }
        if (pool.Count == 0)
            return;
        for (int i = 0; i < count; i++)
            content.playerIdList.Add(pool[Random.Range(0, pool.Count)]);
    }

    /// <summary>
    /// Shows a pack made of the given players (already the user's), as the first pack of the
    /// tutorial.
    /// </summary>
    public void OpenFixedBoosterPack(string[] playerIds, BoosterPackType packType)
    {
        BoosterPackContent content = new BoosterPackContent();
        content.playerIdList.AddRange(playerIds);
        content.totalCommon = playerIds.Length;
        LastOpenedPackContent = content;
        LastOpenedType = packType;
    }
}
