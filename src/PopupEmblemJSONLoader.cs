using UnityEngine.UI;

/// <summary>
/// Developer popup that shows the current emblem as JSON and loads an emblem from pasted JSON.
/// </summary>
public class PopupEmblemJSONLoader : MonoBehaviorSingleton<PopupEmblemJSONLoader>
{
    public InputField jsonInput;
    public Button loadButton;
    public Button closeButton;

    protected override void Initialize()
    {
        loadButton.onClick.AddListener(OnLoad);
        closeButton.onClick.AddListener(Hide);
    }

    public void Show(string json)
    {
        gameObject.SetActive(true);
        jsonInput.text = json;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnLoad()
    {
        Hide();
        EmblemEditor.Instance.LoadFromJSON(jsonInput.text);
    }
}
