/*
 * Edits the team held in TeamEditorManager.currentTeam. It loads or creates a team and copies its
 * shirt, shorts and socks values into two kit objects, one for outfield players and one for the
 * goalkeeper. The pattern and color selectors show whichever kit shirtMode picks. A refresh runs
 * in two steps: UpdateEditorTeamData requests the emblem, and a delayed UpdateEditorTeamData2
 * fills the UI. Export builds one tab-separated line on the clipboard from the id field and both
 * kit objects, not from the team's stored colors, and CreatePNG writes a portrait of the active
 * kit into the project's Resources folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TeamEditor : MonoBehaviorSingleton<TeamEditor>
{
    public InputField teamIdInput;
    public Text teamIdText;
    public Button editPlayerListButton;

    public Text playersInfoText;
    private const char VALUE_SEPARATOR = '\t'; // Character used to separate values when exporting data

    public Button loadButton;
    public Button PlayerShirtButton;
    public Button GKShirtButton;

    public GameObject ShirtModeSelector;

    public Button exportButton;
    public Button newTeamButton;
    public Button backButton;

    public KitData playerKitData;
    public KitData gkKitData;

    public Camera playerPortraitCamera;
    public RenderTexture renderTexture;

    /// <summary>
    /// Accumulates the export line; OnExportButton empties it before adding fields, so each export
    /// starts fresh.
    /// </summary>
    string exportStr;

    /// <summary>
    /// Chooses which kit object the selectors show and which one GetCurrentKitData, UpdateKitData
    /// and CreatePNG2 act on.
    /// </summary>
    ShirtMode shirtMode;
    public ShirtMode ShirtMode
    { get => shirtMode; }

    /// <summary>
    /// Registers every button handler, then enters player-shirt mode so the selectors and the mode
    /// marker start on the player kit.
    /// </summary>
    protected override void Initialize()
    {
        loadButton.onClick.AddListener(OnLoadButton);
        backButton.onClick.AddListener(OnBackButton);
        exportButton.onClick.AddListener(OnExportButton);
        newTeamButton.onClick.AddListener(OnNewTeamButton);
        PlayerShirtButton.onClick.AddListener(SetPlayerShirtMode);
        GKShirtButton.onClick.AddListener(SetGKShirtMode);
        editPlayerListButton.onClick.AddListener(OnEditPlayerList);

        SetPlayerShirtMode();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateEditorTeamData();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches the selectors to the goalkeeper kit and moves the ShirtModeSelector marker onto the
    /// pressed button, as SetPlayerShirtMode does for the player kit.
    /// </summary>
    void SetGKShirtMode()
    {
        shirtMode = ShirtMode.GK_SHIRT;
        UpdatePatternAndColorsUI(gkKitData);
        UpdateShortAndSocksColorsUI(gkKitData);

        ShirtModeSelector.transform.position = GKShirtButton.transform.position;
    }

    void SetPlayerShirtMode()
    {
        shirtMode = ShirtMode.PLAYER_SHIRT;
        UpdatePatternAndColorsUI(playerKitData);
        UpdateShortAndSocksColorsUI(playerKitData);

        ShirtModeSelector.transform.position = PlayerShirtButton.transform.position;

    }

    void OnBackButton()
    {
        Hide();
        TeamEditorManager.Instance.editorMenuScreen.Show();
    }

    /// <summary>
    /// Looks the typed id up in TeamMasterList. On a miss the field's text is replaced by a message
    /// containing the id and currentTeam is left as it was; on a hit the full team data replaces
    /// currentTeam and the UI refreshes.
    /// </summary>
    void OnLoadButton()
    {
        TeamMasterList teamMasterList = TeamMasterList.Instance;
        TeamEntry teamEntry = teamMasterList.GetEntryById(teamIdInput.text);

        if (teamEntry == null)
        {
            string oldId = teamIdInput.text;
            teamIdInput.text = "No team with id: " + oldId;
        }
        else
        {
            TeamEditorManager.currentTeam = teamMasterList.GetTeamData(teamEntry.Id);
            UpdateEditorTeamData();
        }
    }

    void OnNewTeamButton()
    {
        TeamEditorManager.Instance.CreateNewTeam();
        UpdateEditorTeamData();
    }

    void OnEditPlayerList()
    {
        TeamEditorPlayerList.Instance.Show();
    }

    /// <summary>
    /// Asks EmblemCache to generate the team's emblem if needed, with no callback, then schedules
    /// UpdateEditorTeamData2 for 0.1 seconds later. Invoke finds the method by its name string, so
    /// renaming UpdateEditorTeamData2 stops the refresh with no compile error.
    /// </summary>
    void UpdateEditorTeamData()
    {
        TeamData currentTeam = TeamEditorManager.currentTeam;
        List<string> idsToCreate = new List<string>();
        idsToCreate.Add(currentTeam.emblemId);
        EmblemCache.Instance.GenerateEmblemsIfNecessary(idsToCreate, null);

        Invoke("UpdateEditorTeamData2", 0.1f);
    }

    /// <summary>
    /// Copies the team's stored int colors into both kit objects through ColorEx.ConvertFromInt,
    /// replacing any unexported edits. Only the kit that shirtMode picks is then pushed to the
    /// selectors.
    /// </summary>
    void UpdateEditorTeamData2()
    {
        TeamData currentTeam = TeamEditorManager.currentTeam;
        ColorSelector colorSelector = ColorSelector.Instance;
        teamIdInput.text = currentTeam.teamId;

        teamIdText.text = currentTeam.teamId;
        UpdatePlayersInfo();

        playerKitData.pattern = currentTeam.shirtPattern;
        playerKitData.color1 = ColorEx.ConvertFromInt(currentTeam.shirtColor1);
        playerKitData.color2 = ColorEx.ConvertFromInt(currentTeam.shirtColor2);
        playerKitData.shortColor = ColorEx.ConvertFromInt(currentTeam.shortColor);
        playerKitData.socksColor = ColorEx.ConvertFromInt(currentTeam.socksColor);

        gkKitData.pattern = currentTeam.gkShirtPattern;
        gkKitData.color1 = ColorEx.ConvertFromInt(currentTeam.gkShirtColor1);
        gkKitData.color2 = ColorEx.ConvertFromInt(currentTeam.gkShirtColor2);

        gkKitData.shortColor = ColorEx.ConvertFromInt(currentTeam.gkShortColor);
        gkKitData.socksColor = ColorEx.ConvertFromInt(currentTeam.gkSocksColor);
        if (ShirtMode == ShirtMode.PLAYER_SHIRT)
        {
            UpdatePatternAndColorsUI(playerKitData);
            UpdateShortAndSocksColorsUI(playerKitData);
        }
        else
        {
            UpdatePatternAndColorsUI(gkKitData);
            UpdateShortAndSocksColorsUI(gkKitData);

        }
    }

    /// <summary>
    /// Builds one line per name under three headings; players {"A","B"}, goalkeeper "G" and no
    /// alternates give "PLAYERS:\nA\nB\nGOAL KEEPER:\nG\nALTERNATE PLAYERS:\n".
    /// </summary>
    public void UpdatePlayersInfo()
    {
        var currentTeam = TeamEditorManager.currentTeam;

        string infoText = string.Empty;
        infoText += "PLAYERS:\n";
        for (int i = 0; i < currentTeam.players.Length; i++)
        {
            infoText += currentTeam.players[i] + '\n';
        }

        infoText += "GOAL KEEPER:\n";
        infoText += currentTeam.goalKeeper + '\n';

        infoText += "ALTERNATE PLAYERS:\n";
        for (int i = 0; i < currentTeam.alternatePlayers.Length; i++)
        {
            infoText += currentTeam.alternatePlayers[i] + '\n';
        }

        playersInfoText.text = infoText;
    }

    void UpdatePatternAndColorsUI(KitData kitData)
    {

        PatternSelector.Instance.SelectPattern(kitData.pattern);
        ColorSelector.Instance.shirtColor1Image.color = kitData.color1;
        ColorSelector.Instance.shirtColor2Image.color = kitData.color2;
    }

    void UpdateShortAndSocksColorsUI(KitData kitData)
    {
        ColorSelector.Instance.shortColorImage.color = kitData.shortColor;
        ColorSelector.Instance.socksColorImage.color = kitData.socksColor;

        // Each texture is the loaded base texture tinted by multiplying with the kit color, then
        // handed to PlayerPartsFactory.
        Texture2D shortTex = TextureUtil.ColorizeMultiply(PlayerAssetsLoader.Instance.ShortsTexture, kitData.shortColor);
        PlayerPartsFactory.Instance.SetShortsTexture(shortTex);

        Texture2D socksTex = TextureUtil.ColorizeMultiply(PlayerAssetsLoader.Instance.SocksTexture, kitData.socksColor);
        PlayerPartsFactory.Instance.SetSocksTexture(socksTex);
    }

    /// <summary>
    /// Writes 17 positional fields separated only by tabs, so inserting or moving one shifts every
    /// later field. The emblem field is derived from the id field with hyphens turned into
    /// underscores ("ab-cd" gives "emblem_ab_cd"). The defense side is always the literal "Left",
    /// and colors go back to ints through ColorEx.ConvertFromColor.
    /// </summary>
    void OnExportButton()
    {
        var currentTeam = TeamEditorManager.currentTeam;
        ColorSelector colorSelector = ColorSelector.Instance;

        exportStr = string.Empty;
        // ID
        AddExportData(teamIdInput.text);
        // EMBLEM
        AddExportData(string.Format("emblem_{0}", teamIdInput.text.Replace('-', '_')));
        // DEFALIGNMENT
        AddExportData(currentTeam.defAlignment.ToString());
        // PLAYERS
        AddExportData(StringUtil.JoinStringArray(currentTeam.players, ";"));
        // GK
        AddExportData(currentTeam.goalKeeper);
        // ALTERNATES
        AddExportData(StringUtil.JoinStringArray(currentTeam.alternatePlayers, ";"));
        // DEFSIDE
        AddExportData("Left");

        // PLAYER PATTERN        
        AddExportData(playerKitData.pattern.ToString());

        // PLAYER COLOR 1
        AddExportData(ColorEx.ConvertFromColor(playerKitData.color1).ToString());

        // PLAYER COLOR 2
        AddExportData(ColorEx.ConvertFromColor(playerKitData.color2).ToString());

        // GK PATTERN        
        AddExportData(gkKitData.pattern.ToString());

        // GK COLOR 1
        AddExportData(ColorEx.ConvertFromColor(gkKitData.color1).ToString());

        // GK COLOR 2
        AddExportData(ColorEx.ConvertFromColor(gkKitData.color2).ToString());

        // The last four fields are the shorts and socks colors, player kit first, then goalkeeper.
        AddExportData(ColorEx.ConvertFromColor(playerKitData.shortColor).ToString());
        AddExportData(ColorEx.ConvertFromColor(playerKitData.socksColor).ToString());
        AddExportData(ColorEx.ConvertFromColor(gkKitData.shortColor).ToString());
        // The final field skips the separator, so the line ends without a trailing tab.
        AddExportData(ColorEx.ConvertFromColor(gkKitData.socksColor).ToString(), false);
        GUIUtility.systemCopyBuffer = exportStr;

        TeamEditorExportPopup.Instance.Show();
    }

    /// <summary>
    /// Appends a field followed by a tab unless useSep is false; adding "a" and then "b" with
    /// useSep false gives "a\tb".
    /// </summary>
    private void AddExportData(string data, bool useSep = true)
    {
        exportStr += !useSep ? data : data + VALUE_SEPARATOR;
    }

    /// <summary>
    /// Returns the kit object for the current mode; UpdateKitData replaces that same slot, so both
    /// follow shirtMode at the moment of the call.
    /// </summary>
    public KitData GetCurrentKitData()
    {
        if (ShirtMode == ShirtMode.PLAYER_SHIRT)
        {
            return playerKitData;

        }
        else
        {
            return gkKitData;
        }
    }

    public void UpdateKitData(KitData kitData)
    {
        if (ShirtMode == ShirtMode.PLAYER_SHIRT)
        {
            playerKitData = kitData;
        }
        else
        {
            gkKitData = kitData;
        }
    }

    /// <summary>
    /// Enables the portrait camera and reaches CreatePNG2 through Invoke by name instead of calling
    /// it directly, so the capture runs after this method returns; renaming CreatePNG2 breaks this
    /// silently.
    /// </summary>
    public void CreatePNG()
    {
        playerPortraitCamera.gameObject.SetActive(true);
        Invoke("CreatePNG2", 0.0f);
    }

    public void CreatePNG2()
    {
        // ReadPixels copies from whichever RenderTexture is active, so the previous one is saved
        // here and restored after encoding.
        RenderTexture previousActiveRT = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D tex = new Texture2D(147, 44, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, 147, 44), 0, 0);

        // These loops make chosen pixels in the three top rows fully transparent, since height
        // minus one is the top row: columns 55 to 87 in the top row, 55 to 82 in the next and 61
        // to 78 in the third.
        for (int i = 55; i < 88; i++)
        {
            tex.SetPixel(i, tex.height - 1, new Color(0, 0, 0, 0));
        }

        for (int i = 55; i < 83; i++)
        {
            tex.SetPixel(i, tex.height - 2, new Color(0, 0, 0, 0));
        }

        for (int i = 61; i < 79; i++)
        {
            tex.SetPixel(i, tex.height - 3, new Color(0, 0, 0, 0));
        }

        tex.Apply();

        byte[] bytes;
        bytes = tex.EncodeToPNG();
        RenderTexture.active = previousActiveRT;
        // The file name comes from the id field as typed and from the mode. For id "ab" this gives
        // portrait_ab.png for the player kit or portrait_gk_ab.png for the goalkeeper, and
        // WriteAllBytes overwrites any file of that name.
        string id = teamIdInput.text;

        if (ShirtMode == ShirtMode.PLAYER_SHIRT)
        {
            File.WriteAllBytes(Application.dataPath + "/Resources/Icons/TeamPortraits/portrait_" + id + ".png", bytes);
            UpdateAsset("Assets/Resources/Icons/TeamPortraits/portrait_" + id + ".png");
        }
        else
        {
            File.WriteAllBytes(Application.dataPath + "/Resources/Icons/TeamPortraits/portrait_gk_" + id + ".png", bytes);
            UpdateAsset("Assets/Resources/Icons/TeamPortraits/portrait_gk_" + id + ".png");

        }
    }
    void UpdateAsset(string path)
    {
    }
}
