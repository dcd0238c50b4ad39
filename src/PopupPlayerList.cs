using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries no arguments, so the callback receives no selection.
/// </summary>
public delegate void PopupPlayerListOnClose();
