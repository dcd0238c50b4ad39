/*
 * Coordinates the team editor scene. Start hides every screen, shows the loading popup and starts
 * the master-list loader, and Update pumps that loader each frame until it finishes, then opens
 * the menu. The static currentTeam is the team the other screens edit; it is set by CreateNewTeam
 * or by the menu's team lookup. The loader fills emblemDefList and the emblem picker reads it, and
 * selections in that picker come back through OnEmblemSelected.
 */
using UnityEngine;

public class TeamEditorManager : MonoBehaviorSingleton<TeamEditorManager> 
{
    public PopupLoading loadingScreen;
    public TeamEditorMenu editorMenuScreen;
    public TeamEditorListScreen listScreen;
    public TeamEditorEmblemsList emblemListScreen;
    public TeamEditor editorScreen;
    public PopupColorPicker popupColorPicker;
    public TeamEditorExportPopup exportPopup;

	public TeamEditorEmblemSection emblemSection;

    TeamEditorMasterListsLoader loader;
    /// <summary>
    /// True from Start until the loader reports Finished; after that, Update does nothing.
    /// </summary>
    bool loading;

    public static TeamData currentTeam;
    public static PlayerAppearanceEntry currentPlayer;

    public EmblemDefShortList emblemDefList;

	void Start () 
	{
        loadingScreen.Show();
        editorMenuScreen.Hide();
        listScreen.Hide();
        emblemListScreen.Hide();
        popupColorPicker.Hide();
        editorScreen.Hide();
        exportPopup.Hide();
        MonoBehaviorSingleton<TeamEditorPlayerList>.Instance.Hide();
        MonoBehaviorSingleton<TeamEditorAllPlayersList>.Instance.Hide();

        loading = true;

        loader = Singleton<TeamEditorMasterListsLoader>.Instance;
        loader.StartLoading();
	}
	
    void Update()
    {
        if (loading)
        {
            // The loader's own Update is called from here, which lets it send the emblem list
            // request once its master lists are read.
            loader.Update();

            if (loader.Finished)
            {
                loadingScreen.Hide();
                editorMenuScreen.Show();
                loading = false;
            }
        }
    }

    // SCREENS FUNCTIONS
    public void ShowEditorScreen()
    {
        loadingScreen.Hide();
        editorMenuScreen.Hide();
        listScreen.Hide();
        popupColorPicker.Hide();
        editorScreen.Show();
    }

    public void CreateNewTeam()
    {
        TeamData newTeam = new TeamData();
        newTeam.teamId = "newId";
        newTeam.teamName = "newId";
        newTeam.defAlignment = AlignmentType.Balanced;
        // Integer Random.Range excludes its upper bound, so the pattern is a valid index from 0 to
        // ShirtsAmount() - 1.
        newTeam.shirtPattern = UnityEngine.Random.Range(0, MonoBehaviorSingleton<PlayerPartsFactory>.Instance.ShirtsAmount());
        newTeam.shirtColor1 = GetRandomColorInt();
        newTeam.shirtColor2 = GetRandomColorInt();
        newTeam.gkShirtPattern = 0;
        newTeam.gkShirtColor1 = GetRandomColorInt();
        newTeam.gkShirtColor2 = GetRandomColorInt();
        newTeam.shortColor = GetRandomColorInt();
        newTeam.socksColor = GetRandomColorInt();
        newTeam.emblemId = "emblem1";
        newTeam.shirtLogoNum = 1;
        newTeam.sponsorLogoId = 0;
        newTeam.players = new string[] { "devplayer1", "aubameyang", "bale", "devplayer2", "messi", "robben" };
        newTeam.goalKeeper = "buffon";
        newTeam.alternatePlayers = new string[] { "zidane", "totti", "robben" };

        currentTeam = newTeam;
    }

    int GetRandomColorInt()
    {
        // Each channel is drawn from 0 to 1 inclusive, with the Color constructor's default alpha
        // of 1, before conversion to the stored integer form.
        return ColorEx.ConvertFromColor(new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
    }

	public void OnEmblemSelected (string emblemId)
	{
		emblemSection.SetEmblem (emblemId);

		emblemListScreen.Hide ();
	}
}
