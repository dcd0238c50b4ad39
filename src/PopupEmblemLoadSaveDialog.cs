using UnityEngine.UI;

/// <summary>
/// Developer popup asking for an emblem id, then loading that emblem from the server or saving the
/// current one under it.
/// </summary>
public class PopupEmblemLoadSaveDialog : MonoBehaviorSingleton<PopupEmblemLoadSaveDialog>
{
    public InputField emblemIdInput;
    public Text titleText;
    public Button okButton;
    public Button cancelButton;

    private bool saving;

    protected override void Initialize()
    {
        okButton.onClick.AddListener(OnOK);
        cancelButton.onClick.AddListener(Hide);
    }

    public void ShowAsSave()
    {
        saving = true;
        titleText.text = "SAVE";
        gameObject.SetActive(true);
    }

    public void ShowAsLoad()
    {
        saving = false;
        titleText.text = "LOAD";
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Clear()
    {
        emblemIdInput.text = string.Empty;
    }

    void OnOK()
    {
        Hide();

        if (saving)
            EmblemEditor.Instance.SaveToBackend(emblemIdInput.text);
        else
            EmblemEditor.Instance.LoadEmblem(emblemIdInput.text);
    }
}
