using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The OK callback gets only the Color. The close callbacks below also get an int index.
/// </summary>
public delegate void PopupColorPickerOnOK(Color selectedColor);

public delegate void PopupHairColorPickerOnClose(int colorIdx, Color selectedColor);

public delegate void PopupEyeColorPickerOnClose(int colorIdx, Color selectedColor);

public delegate void PopupSkinColorPickerOnClose(int colorIdx, Color selectedColor);
