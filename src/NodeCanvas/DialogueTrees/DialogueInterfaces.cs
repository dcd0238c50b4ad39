/*
 * Contracts for dialogue: an actor exposes its name, portrait as texture or sprite, color,
 * position and transform, and a statement carries text, audio and meta.
 */
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public interface IDialogueActor
    {
        string name { get; }
        Texture2D portrait { get; }
        Sprite portraitSprite { get; }
        Color dialogueColor { get; }
        Vector3 dialoguePosition { get; }
        Transform transform { get; }
    }

    public interface IStatement
    {
        string text { get; }
        AudioClip audio { get; }
        string meta { get; }
    }
}
