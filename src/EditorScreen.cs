using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team customization menu: the team name field and the buttons that open the emblem editor,
/// the ball selection and the kit editor. The areas are what the tutorial highlights.
/// </summary>
public class EditorScreen : LordUIScreen
{
    public static string GUIName = "EditorScreen";

    public GameObject teamNameArea;
    public GameObject editEmblemArea;
    public GameObject editBallArea;
    public GameObject editKitArea;

    public InputField teamNameInput;
    public Button editEmblemButton;
    public Button editBallButton;
    public Button editKitButton;
    public LordUIButton closeButton;

    protected override void OnAwake()
    {
        teamNameInput.onEndEdit.AddListener(OnTeamNameChanged);
        editEmblemButton.onClick.AddListener(OnEditEmblem);
        editBallButton.onClick.AddListener(OnEditBall);
        editKitButton.onClick.AddListener(OnEditKit);
        closeButton.onClick.AddListener(OnClose);
    }

    protected override void InitCommon()
    {
        teamNameInput.text = Singleton<UserDataManager>.Instance.UserData.teamName;
        ToggleAllButtons(true);
    }

    public void ToggleAllButtons(bool enabled)
    {
        editEmblemButton.interactable = enabled;
        editBallButton.interactable = enabled;
        editKitButton.interactable = enabled;
        closeButton.interactable = enabled;
    }

    public void SelectInputField()
    {
        teamNameInput.ActivateInputField();
    }

    void OnTeamNameChanged(string teamName)
    {
        if (string.IsNullOrEmpty(teamName))
            return;

        Singleton<UserDataManager>.Instance.UserData.teamName = teamName;
        Singleton<UserDataManager>.Instance.Save(false);

        // The tutorial waits for the name to be entered.
        if (MonoBehaviorSingleton<TutorialManager>.Instance.IsActive())
        {
            MonoBehaviorSingleton<TutorialManager>.Instance.OnUIAction();
        }
    }

    void OnEditEmblem()
    {
        AudioManager.Instance.PlaySound("uiClick");
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("emblemeditor");
    }

    void OnEditBall()
    {
        AudioManager.Instance.PlaySound("uiClick");
        MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(BallSelectorPopup.GUIName);
    }

    void OnEditKit()
    {
        AudioManager.Instance.PlaySound("uiClick");
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("kiteditor");
    }

    void OnClose()
    {
        AudioManager.Instance.PlaySound("uiClick");
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back");
    }
}
