using UnityEngine;

/// <summary>
/// Raised by the emblem editor once the user's emblem is rebuilt; texture is the new emblem.
/// </summary>
public class EvtEmblemChange : GameEvent {
    public const string NAME = "EvtEmblemChange";

    public Texture2D texture;

    public EvtEmblemChange(Texture2D texture) {
        name = NAME;
        this.texture = texture;
    }
}
