using System;

/// <summary>
/// One customization stored with a player's data.
/// </summary>
[Serializable]
public class PlayerCustomization
{
}
