using UnityEngine;

/// <summary>
/// Called when EmblemGenerator has rendered an emblem, with the full-size texture.
/// </summary>
public delegate void EmblemGeneratorRes(bool res, Texture2D fullEmblem);
