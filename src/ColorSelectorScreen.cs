/*
 * Popup that shows one pooled button for each pattern colour in ColorPaletteManager and reports
 * the chosen colour, or null on cancel, to the callback given in OnShow. buttonsColorDict maps
 * each button's instance ID to its palette index, and colorsTransforms holds the button transforms
 * in palette order. After any choice or cancel, the buttons go back to the pool and the dictionary
 * is cleared, so the next InitCommon or OnShow rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorSelectorScreen : LordUIScreen
{
	public delegate void PopupPatternColorPickerOnClose(Color? selectedColor);

	public static string GUIName = "ColorSelectorScreen";

	public Image colorSelector;

	public GameObject colorPickPrefab;

	public Transform colorsParent;

	public Button closeButton;

	private Transform[] colorsTransforms;

	private Pool colorPickPool;

	private bool buttonsLoaded;

	private Dictionary<int, int> buttonsColorDict = new Dictionary<int, int>();

	private ColorPaletteManager colorPaletteManager;

	public PopupPatternColorPickerOnClose onCloseCb;

	protected override void InitCommon()
	{
		colorPickPool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(colorPickPrefab.name);
		colorPaletteManager = MonoBehaviorSingleton<ColorPaletteManager>.Instance;
		// Sized from the palette, so LoadColorsButtons retrieves exactly one pooled button for
		// each pattern colour.
		colorsTransforms = new Transform[colorPaletteManager.PatternColors.Length];
		if (buttonsColorDict.Count == 0)
		{
			LoadColorsButtons();
		}
		closeButton.onClick.AddListener(CancelSelection);
		Canvas.ForceUpdateCanvases();
	}

	protected override void InitGameMode()
	{
	}

	protected override void InitUIFlowMode()
	{
	}

	public void OnShow(Color currentColor, PopupPatternColorPickerOnClose closeCallback)
	{
		if (buttonsColorDict.Count == 0)
		{
			LoadColorsButtons();
		}
		onCloseCb = closeCallback;
		// Places the selection marker over the button whose palette index matches the current
		// colour.
		colorSelector.transform.position = colorsTransforms[colorPaletteManager.GetIndexFromColor(currentColor)].position;
	}

	private void LoadColorsButtons()
	{
		buttonsLoaded = true;
		for (int i = 0; i < colorsTransforms.Length; i++)
		{
			PoolGameObject poolGameObject = colorPickPool.Retrieve();
			poolGameObject.transform.SetParent(colorsParent);
			poolGameObject.transform.localScale = Vector3.one;
			poolGameObject.transform.localRotation = Quaternion.identity;
			Image component = poolGameObject.GetComponent<Image>();
			component.color = colorPaletteManager.PatternColors[i];
			Button button = poolGameObject.GetComponent<Button>();
			// Pooled buttons may keep listeners from an earlier use, so these are cleared before
			// the button's own ID is bound.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(delegate
			{
				SelectColor(button.GetInstanceID());
			});
			// Button instance IDs are the keys SelectColor receives, so a click resolves to
			// palette index i.
			buttonsColorDict.Add(button.GetInstanceID(), i);
			colorsTransforms[i] = poolGameObject.transform;
		}
	}

	public void CancelSelection()
	{
		onCloseCb(null);
		ReturnColorButtonsToPool();
		MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
	}

	/// <summary>
	/// Looks up the clicked button's palette index, moves the marker there, and passes that colour
	/// to the callback before closing.
	/// </summary>
	private void SelectColor(int id)
	{
		int num = buttonsColorDict[id];
		colorSelector.transform.position = colorsTransforms[num].position;
		onCloseCb(colorPaletteManager.PatternColors[num]);
		ReturnColorButtonsToPool();
		MonoBehaviorSingleton<LordUIManager>.Instance.DeactivateGUI(GUIName);
	}

	private void ReturnColorButtonsToPool()
	{
		// Skips the return when no buttons are loaded, so the same pooled objects are not returned
		// twice.
		if (!buttonsLoaded)
		{
			return;
		}
		for (int i = 0; i < colorsTransforms.Length; i++)
		{
			PoolGameObject component = colorsTransforms[i].GetComponent<PoolGameObject>();
			component.Return();
			buttonsColorDict.Clear();
		}
		buttonsLoaded = false;
	}
}
