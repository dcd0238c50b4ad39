/*
 * Lets the user edit team 0's kit: the shirt pattern, both shirt colors, and the shorts and socks
 * colors, kept separately for outfield players and the goalkeeper. Start wires the buttons, builds
 * one grid of pattern buttons per kit type and opens the player tab. The editingGoalKeeper flag is
 * set by whichever tab was shown last, and every edit handler reads it to pick the gk* or outfield
 * TeamData fields and the preview to redraw. Edits write straight into teamData and re-render the
 * preview. Closing copies the kit fields into userData, saves, and goes back.
 */
using UnityEngine;
using UnityEngine.UI;


public class KitEditorScreen : LordUIScreen
{
    public static string GUIName = "KitEditor";

    /// <summary>
    /// Resources folders for the pattern icons; LoadShirtPatternButtons appends a 1-based file
    /// name, so button 0 loads BtnShirtPattern1 or BtnGKShirtPattern1.
    /// </summary>
    private const string PLAYER_SHIRTS_BUTTON_PNGS_PATH = "ShirtPatternButtons/Player/";
    private const string GK_SHIRTS_BUTTON_PNGS_PATH = "ShirtPatternButtons/Goalkeeper/";

    public LordUIButton closeButton;

    public LordUITab playerTab;
    public LordUITab goalkeeperTab;
    public LordUILayout toolboxLayout;
    public GameObject shirtButtonPrefab;
    public Transform playerShirtButtonsParent;
    public Transform gkShirtButtonsParent;
    public ScrollRect playerScrollRect;
    public ScrollRect gkScrollRect;

    public ColorButton shirtColor1Button;
    public ColorButton shirtColor2Button;
    public Button switchColorButton;
    public ColorButton shortColorButton;
    public ColorButton socksColorButton;
    public ColorButton glovesColorButton;

    /// <summary>
    /// userData is the saved profile; SaveChanges copies teamData's kit fields into it only when
    /// the screen closes.
    /// </summary>
    private UserData userData;
    /// <summary>
    /// Every edit handler writes into this record, and the preview renderer reads from it.
    /// </summary>
    private TeamData teamData;

    /// <summary>
    /// Indexed by the 0-based pattern index, which is the same value kept in teamData.shirtPattern
    /// and gkShirtPattern; those stored values must be inside array bounds or selection indexing
    /// throws.
    /// </summary>
    private KitShirtPatternButton[] playerPatternButtons;
    private KitShirtPatternButton[] gkPatternButtons;

    /// <summary>
    /// True while the goalkeeper tab is showing; it is read when each handler or picker callback
    /// runs.
    /// </summary>
    private bool editingGoalKeeper;

    /// <summary>
    /// Order matters: teamData must be set before anything reads it, and the pattern buttons must
    /// exist before OnPlayerTabShow indexes playerPatternButtons.
    /// </summary>
    void Start()
    {
        userData = UserDataManager.Instance.UserData;
        teamData = userData.GetTeamData(0);

        // Setup callbacks
        closeButton.onClick.AddListener(OnClose);

        shirtColor1Button.button.onClick.AddListener(OnColor1Click);
        shirtColor2Button.button.onClick.AddListener(OnColor2Click);
        switchColorButton.onClick.AddListener(SwitchColors);
        shortColorButton.button.onClick.AddListener(OnShortColorClick);
        socksColorButton.button.onClick.AddListener(OnSocksColorClick);

        playerTab.OnShowCallback = OnPlayerTabShow;
        goalkeeperTab.OnShowCallback = OnGoalkeeperTabShow;

        LoadShirtPatternButtons();

        // The emblem selector edits the same teamData, and its change callback redraws the shirt
        // so the emblem placement shows at once.
        EmblemLocSelector.Instance.SetTeamData(teamData, OnEmblemLocationChange);

        OnPlayerTabShow(playerTab);
    }

    void OnEmblemLocationChange()
    {
        UpdatePlayerShirt();
    }

    /// <summary>
    /// Button counts come from ShirtPatternManager. Ownership is checked with 1-based ids while
    /// button indices are 0-based, so button i=0 tests playerShirtPatterns.Has(1).
    /// </summary>
    void LoadShirtPatternButtons()
    {
        int numPlayerShirtsButton = ShirtPatternManager.Instance.GetMaxPlayerShirtPatternsCount();
        int numGKShirtsButton = ShirtPatternManager.Instance.GetMaxGoalkeeperShirtPatternsCount();

        playerPatternButtons = new KitShirtPatternButton[numPlayerShirtsButton];
        gkPatternButtons  = new KitShirtPatternButton[numGKShirtsButton];

        for (int i = 0; i < numPlayerShirtsButton; ++i)
        {
            var path = PLAYER_SHIRTS_BUTTON_PNGS_PATH + "BtnShirtPattern" + (i + 1);
            Texture2D patternTexture = Resources.Load<Texture2D>(path);
            GameObject shirtButtonObj = Instantiate(shirtButtonPrefab, playerShirtButtonsParent);
            // Scale and rotation are reset after parenting the new button under the layout parent.
            shirtButtonObj.transform.localScale = Vector3.one;
            shirtButtonObj.transform.localRotation = Quaternion.identity;

            KitShirtPatternButton reportButton = shirtButtonObj.GetComponent<KitShirtPatternButton>();
            bool isAvailable = UserDataManager.Instance.UserData.playerShirtPatterns.Has(i+1);
            // Unowned patterns get a greyscale icon and a non-clickable button, and every button
            // starts deselected.
            reportButton.Init(i, isAvailable, patternTexture, OnPatternSelected);
            playerPatternButtons[i] = reportButton;
        }

        for (int i = 0; i < numGKShirtsButton; ++i)
        {
            var path = GK_SHIRTS_BUTTON_PNGS_PATH + "BtnGKShirtPattern" + (i + 1);
            Texture2D patternTexture = Resources.Load<Texture2D>(path);
            GameObject shirtButtonObj = Instantiate(shirtButtonPrefab, gkShirtButtonsParent);
            shirtButtonObj.transform.localScale = Vector3.one;
            shirtButtonObj.transform.localRotation = Quaternion.identity;

            KitShirtPatternButton reportButton = shirtButtonObj.GetComponent<KitShirtPatternButton>();
            bool isAvailable = UserDataManager.Instance.UserData.gkShirtPatterns.Has(i + 1);
            reportButton.Init(i, isAvailable, patternTexture, OnPatternSelected);
            gkPatternButtons[i] = reportButton;
        }
    }

    /// <summary>
    /// The old index is read from teamData before it is overwritten, so its highlight is cleared
    /// first; for example, going from 2 to 5 deselects button 2 and selects button 5. Picking the
    /// same pattern deselects it and then selects it again.
    /// </summary>
    void OnPatternSelected(int patternIndex)
    {
        if (editingGoalKeeper)
        {
            gkPatternButtons[teamData.gkShirtPattern].SetSelected(false);
            teamData.gkShirtPattern = patternIndex;
            gkPatternButtons[teamData.gkShirtPattern].SetSelected(true);
        }
        else
        {
            playerPatternButtons[teamData.shirtPattern].SetSelected(false);
            teamData.shirtPattern = patternIndex;
            playerPatternButtons[teamData.shirtPattern].SetSelected(true);
        }

        UpdatePlayerShirt();
    }
    
    void UpdatePlayerShirt()
    {
        // The cached shirt number of the previewed figure is drawn as text on the full shirt
        // texture, which covers the pattern, both colors and the emblem.
        int number = editingGoalKeeper ? PlayerUICamera.cachedGKNumber : PlayerUICamera.cachedPlayerNumber;

		PlayerPartsFactory.Instance.ApplyFullShirtTexture(teamData, editingGoalKeeper, number.ToString());
    }

    void UpdatePlayerShorts()
    {
        // The shorts color is applied by multiplying the base shorts texture with the stored
        // color, which is held as an int.
        Color shortColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkShortColor : teamData.shortColor);
        Texture shortTexture = TextureUtil.ColorizeMultiply(PlayerAssetsLoader.Instance.ShortsTexture, shortColor);
        PlayerPartsFactory.Instance.SetShortsTexture(shortTexture);
    }

    void UpdatePlayerSocks()
    {
        // Works like UpdatePlayerShorts, but for the socks texture and socks color fields.
        Color socksColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkSocksColor : teamData.socksColor);
        Texture socksTexture = TextureUtil.ColorizeMultiply(PlayerAssetsLoader.Instance.SocksTexture, socksColor);
        PlayerPartsFactory.Instance.SetSocksTexture(socksTexture);
    }

    void OnPlayerTabShow(LordUITab tab)
    {
        // The flag must be set before UpdatePlayerShirt, which reads it to choose the goalkeeper
        // or player number.
        editingGoalKeeper = false;

        PlayerUICamera.Instance.ShowCachedPlayer(CreationMode.FOR_UI);
        toolboxLayout.LoadFromLayout("PLAYER");

        playerPatternButtons[teamData.shirtPattern].SetSelected(true);
        shirtColor1Button.SetImageColor(ColorEx.ConvertFromInt(teamData.shirtColor1));
        shirtColor2Button.SetImageColor(ColorEx.ConvertFromInt(teamData.shirtColor2));
        shortColorButton.SetImageColor(ColorEx.ConvertFromInt((teamData.shortColor)));
        socksColorButton.SetImageColor(ColorEx.ConvertFromInt((teamData.socksColor)));

        // A normalized position of 1 scrolls the pattern grid back to its top.
        playerScrollRect.verticalNormalizedPosition = 1;

        UpdatePlayerShirt();
    }

    void OnGoalkeeperTabShow(LordUITab tab)
    {
        // Mirrors OnPlayerTabShow, using the goalkeeper preview, layout, button grid and gk* color
        // fields.
        editingGoalKeeper = true;

        PlayerUICamera.Instance.ShowCachedGK(CreationMode.FOR_UI);
        toolboxLayout.LoadFromLayout("GOALKEEPER");

        gkPatternButtons[teamData.gkShirtPattern].SetSelected(true);

        shirtColor1Button.SetImageColor(ColorEx.ConvertFromInt(teamData.gkShirtColor1));
        shirtColor2Button.SetImageColor(ColorEx.ConvertFromInt(teamData.gkShirtColor2));
        shortColorButton.SetImageColor(ColorEx.ConvertFromInt((teamData.gkShortColor)));
        socksColorButton.SetImageColor(ColorEx.ConvertFromInt((teamData.gkSocksColor)));

        gkScrollRect.verticalNormalizedPosition = 1;

        UpdatePlayerShirt();
    }

    /// <summary>
    /// Swaps the two shirt colors of the current kit type; A,B becomes B,A. The swatches are then
    /// set from the values after the swap.
    /// </summary>
    void SwitchColors()
    {
        int col1 = 0;
        int col2 = 0;

        int temp = 0;

        if (editingGoalKeeper)
        {
            temp = teamData.gkShirtColor1;
            teamData.gkShirtColor1 = teamData.gkShirtColor2;
            teamData.gkShirtColor2 = temp;
            col1 = teamData.gkShirtColor1;
            col2 = teamData.gkShirtColor2;
        }
        else
        {
            temp = teamData.shirtColor1;
            teamData.shirtColor1 = teamData.shirtColor2;
            teamData.shirtColor2 = temp;
            col1 = teamData.shirtColor1;
            col2 = teamData.shirtColor2;
        }

        shirtColor1Button.SetImageColor(ColorEx.ConvertFromInt(col1));
        shirtColor2Button.SetImageColor(ColorEx.ConvertFromInt(col2));

        UpdatePlayerShirt();
    }

    void OnColor1Click()
    {
        // Opens the shared color picker screen, starting at the current color, with a callback
        // that applies the choice.
        var colorPickerUiScreen = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();

        Color defaultColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkShirtColor1 : teamData.shirtColor1);
        colorPickerUiScreen.OnShow(defaultColor, (Color? selectedColor) =>
        {
            // A null result means no color was chosen, and nothing changes. The flag is read when
            // the callback runs, not when the picker opened.
            if (selectedColor.HasValue)
            {
                if (editingGoalKeeper)
                {
                    teamData.gkShirtColor1 = ColorEx.ConvertFromColor(selectedColor.Value);
                }
                else
                {
                    teamData.shirtColor1 = ColorEx.ConvertFromColor(selectedColor.Value);
                }

                // The whole shirt texture is rebuilt because shirt colors feed into it.
                UpdatePlayerShirt();

                shirtColor1Button.SetImageColor(selectedColor.Value);
            }
        });
    }

    void OnColor2Click()
    {
        // Same flow as OnColor1Click, for the second shirt color.
        var colorPickerUiScreen = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();

        Color defaultColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkShirtColor2 : teamData.shirtColor2);
        colorPickerUiScreen.OnShow(defaultColor, (Color? selectedColor) =>
        {
            if (selectedColor.HasValue)
            {
                if (editingGoalKeeper)
                {
                    teamData.gkShirtColor2 = ColorEx.ConvertFromColor(selectedColor.Value);
                }
                else
                {
                    teamData.shirtColor2 = ColorEx.ConvertFromColor(selectedColor.Value);
                }

                UpdatePlayerShirt();

                shirtColor2Button.SetImageColor(selectedColor.Value);
            }
        });
    }

    void OnShortColorClick()
    {
        // Same flow for the shorts; only the shorts texture is rebuilt, not the shirt.
        var colorPickerUiScreen = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();

        Color defaultColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkShortColor : teamData.shortColor);
        colorPickerUiScreen.OnShow(defaultColor, (Color? selectedColor) =>
        {
            if (selectedColor.HasValue)
            {
                if (editingGoalKeeper)
                {
                    teamData.gkShortColor =  ColorEx.ConvertFromColor(selectedColor.Value);
                }
                else
                {
                    teamData.shortColor =  ColorEx.ConvertFromColor(selectedColor.Value);
                }

                UpdatePlayerShorts();

                shortColorButton.SetImageColor(selectedColor.Value);
            }
        });
    }

    void OnSocksColorClick()
    {
        // Same flow for the socks; only the socks texture is rebuilt.
        var colorPickerUiScreen = MonoBehaviorSingleton<LordUIManager>.Instance.ActivateGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();

        Color defaultColor = ColorEx.ConvertFromInt(editingGoalKeeper ? teamData.gkSocksColor : teamData.socksColor);
        colorPickerUiScreen.OnShow(defaultColor, (Color? selectedColor) =>
        {
            if (selectedColor.HasValue)
            {
                if (editingGoalKeeper)
                {
                    teamData.gkSocksColor = ColorEx.ConvertFromColor(selectedColor.Value);
                }
                else
                {
                    teamData.socksColor = ColorEx.ConvertFromColor(selectedColor.Value);
                }

                UpdatePlayerSocks();

                socksColorButton.SetImageColor(selectedColor.Value);
            }
        });
    }

    void OnGlovesColorClick()
    {

    }

    public void OnClose()
    {
        LordUILocalization loc = LordUILocalization.Instance;

        // Saving also performs the "back" transition, so this is the only exit path shown.
        SaveChanges();
    }

    void SaveChanges()
    {
        // Announces the shirt change, then copies every player and goalkeeper kit field plus
        // emblemAlignment from teamData into userData.
        GameEventDispatcher.Instance.Dispatch(this, EvnPlayerShirtChanged.notifier);

        userData.shirtPattern = teamData.shirtPattern;
        userData.shirtColor1 = teamData.shirtColor1;
        userData.shirtColor2 = teamData.shirtColor2;

        userData.gkShirtPattern = teamData.gkShirtPattern;
        userData.gkShirtColor1 = teamData.gkShirtColor1;
        userData.gkShirtColor2 = teamData.gkShirtColor2;

        userData.shortColor = teamData.shortColor;
        userData.socksColor = teamData.socksColor;

        userData.gkShortColor = teamData.gkShortColor;
        userData.gkSocksColor = teamData.gkSocksColor;

        userData.emblemAlignment = teamData.emblemAlignment;

        // Persists the profile, then leaves the screen through the UI manager's "back" transition.
        UserDataManager.Instance.Save(false);
        MonoBehaviorSingleton<LordUIManager>.Instance.ExecuteTransition("back");
    }
}
