/*
 * Serializable data classes describing an emblem: one shape, one pattern, and lists of text labels
 * and decorations. Each element carries its own entry id, position, scale and rotation, and most
 * also carry a sibling index. Colors are held as ints.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DecorationDataDefinition
{
    public string decoEntryId;
    public float decoPosX;
    public float decoPosY;
    public float decoScale;
    public float decoRotation;
    public int decoSiblingIndex;
    public bool decoFlipX;
}

[Serializable]
public class EmblemDataDefinition
{
    public string eid;
    public string shapeEntryId;
    /// <summary>
    /// Color stored as an int rather than a Color.
    /// </summary>
    public int shapeColor;
    public float shapePosX;
    public float shapePosY;
    public float shapeScale;
    public float shapeRotation;
    public int shapeSilbingIndex;
    public string patternEntryId;
    public int patternColor1;
    public int patternColor2;
    public float patternPosX;
    public float patternPosY;
    public float patternScale;
    public float patternRotation;
    public List<LabelDataDefinition> labels;
    public List<DecorationDataDefinition> decos;
}

/// <summary>
/// Groups several emblem definitions under the single field elist.
/// </summary>
[Serializable]
public class EmblemDataDefinitionList
{
    public List<EmblemDataDefinition> elist;
}

[Serializable]
public class LabelDataDefinition
{
    public string labelEntryId;
    public int labelColor1;
    public int labelColor2;
    public float labelPosX;
    public float labelPosY;
    public float labelScale;
    public float labelRotation;
    /// <summary>
    /// The label's text, with labelFontScale sizing it separately from the label's own labelScale.
    /// </summary>
    public string labelText;
    public float labelFontScale;
    public int labelSiblingIndex;
}
