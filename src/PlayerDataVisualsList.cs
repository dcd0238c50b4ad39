using System;
using System.Collections.Generic;
using UnityEngine;

/*
 This class is meant to serve as storage and info retriever of playerdata
  So it doesn't affect real persistent authoritative player magnitudes
 */
[Serializable]
public class PlayerDataVisualsList
{
    /// <summary>
    /// Display-only list of appearances, kept apart from the saved player state.
    /// </summary>
    public List<PlayerAppearance> plist;
}
