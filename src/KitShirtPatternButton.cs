/*
 * Shows one shirt-pattern icon in the kit editor. Init sets the icon, greys it out and disables
 * the button when the pattern is not available, and clears the selection highlight. A click passes
 * the stored index to the callback, and SetSelected turns the highlight object on or off.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class KitShirtPatternButton : MonoBehaviour
{
    #region Inspector

    public Button button;
    public RawImage patternImage;
    public GameObject selectorGO;

    #endregion

    int patternIndex;

    Material grayedMaterial;
    Material defaultMaterial;

    public Action<int> OnClickCallback;  

    public void Init(int patternIndex, bool isAvailable, Texture2D patternIconTexture, Action<int> callback)
    {
        defaultMaterial = patternImage.defaultMaterial;
        // A new greyscale material is created on every Init call, whether or not the pattern is
        // available.
        grayedMaterial = new Material(Shader.Find("Telvenia/Greyscale"));

        this.patternIndex = patternIndex;
        patternImage.texture = patternIconTexture;

        OnClickCallback = callback;

        if(isAvailable)
        {
            patternImage.material = defaultMaterial;
        }
        else
        {
            patternImage.material =  grayedMaterial;
        }

        button.interactable = isAvailable;

        SetSelected(false);
    }

    void Start()
    {
        // The listener is added in Start, and the callback is read at click time, so Init may run
        // before Start.
        button.onClick.AddListener(OnButtonClick);
    }
    void OnButtonClick()
    {
        // Clicks before Init, or with a null callback, do nothing.
        if (OnClickCallback != null)
        {
            OnClickCallback(patternIndex);
        }
    }

    public void SetSelected(bool value)
    {
        selectorGO.SetActive(value);
    }
}
