/*
 * A list row with a button and a coloured background. A click on toggleButton calls whatever
 * OnToggleClicked holds, and UpdateData shows a text and picks enabledColor or disabledColor,
 * which the owner sets before use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatChangeStatusElement : MonoBehaviour {

    public Text dataText;
    public Image background;
    public Button toggleButton;

    public OnToggle OnToggleClicked;

    [HideInInspector] public Color enabledColor;
    [HideInInspector] public Color disabledColor;

    // Use this for initialization
    void Start () {
        toggleButton.onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked() {
        if (OnToggleClicked != null)
            OnToggleClicked();
    }

    public void UpdateData(bool status, string data) {
        dataText.text = data;
        if (status)
            background.color = enabledColor;
        else
            background.color = disabledColor;
    }

    public delegate void OnToggle();

}
