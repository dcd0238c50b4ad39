/*
 * Loads the "PlayerCatalog" master list and maps entry ids to appearance definitions, either for a
 * given id or for a randomly chosen key.
 */
using SuperScrollView;
using Match;
using UnityEngine;
using System;

public class PlayerAppearanceMasterList : MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>
{
    public PlayerAppearanceMasterList() : base("PlayerCatalog") { }

    public PlayerAppearance GetPlayerAppearanceDefinitionFromId(string appearanceId)
    {
        PlayerAppearanceEntry existingEntry = GetEntryById(appearanceId);
        // A null lookup result yields null instead of a definition.
        return existingEntry != null ? existingEntry.playerAppearanceDefinition : null;
    }

    public PlayerAppearance GetRandomPlayerDataDefinition()
    {
        // The integer overload of Range excludes its maximum, so the index lands between 0 and
        // Count - 1.
        var enttryId = UnityEngine.Random.Range(0, entriesKeys.Count);

        PlayerAppearanceEntry existingEntry = GetEntryById(entriesKeys[enttryId]);
        return existingEntry != null ? existingEntry.playerAppearanceDefinition : null;
    }
}
