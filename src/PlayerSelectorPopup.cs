/// <summary>
/// Lets the user pick one of the player portraits it holds; playerSelectedId is the pick.
/// </summary>
public class PlayerSelectorPopup : LordUIMsgBox
{
    public string playerSelectedId;

    /// <summary>
    /// The held portrait of the picked player, or null when none matches.
    /// </summary>
    public PlayerPortraitElement GetPlayerSelected()
    {
        foreach (PlayerPortraitElement p in GetComponentsInChildren<PlayerPortraitElement>(true))
        {
            if (p.PlayerId == playerSelectedId)
                return p;
        }
        return null;
    }
}
