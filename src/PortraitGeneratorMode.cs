/*
 * Targets of portrait generation; EDITOR is an alias of FOR_EDITOR.
 */
using UnityEngine;

public enum PortraitGeneratorMode
{
    FOR_EDITOR,
    FOR_GAME,
    EDITOR = FOR_EDITOR
}
