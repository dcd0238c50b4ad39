/*
 * Callback reporting whether emblem generation worked, with the texture made.
 */
using UnityEngine;

public delegate void UserEmblemGenerationDone(bool res, Texture2D tex);
