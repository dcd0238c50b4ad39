/*
 * Drives the emblem and kit editors through their own buttons, as a user would, and checks what
 * ends up in the user's saved data. OpenFromTheEditorScreen resets to a new user, puts an emblem
 * generator in the scene, moves from the main menu to the editor screen and clicks one editor
 * button. Click finds a button by its path under a GUI, asserts that it can be clicked and fires
 * it. Each test then picks shapes and palette colours by child index and closes the editor. It
 * either answers the save popup or, for the kit, closes with no popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorScreensTests
{
    /// <summary>
    /// Returns the UI manager so that the caller can find the opened editor with GetActiveGUI.
    /// Three frames are run after the click and before the caller looks the editor up.
    /// </summary>
    static LordUIManager OpenFromTheEditorScreen(string button)
    {
        // The editors' own code over a new user, from the main menu's editor screen.
        TestSupport.FreshStart();
        Singleton<UserDataManager>.Instance.InitUser(null);
        // The emblem generator prefab is put in the scene before the editor screen is reached, as
        // the emblem tests also do before they generate anything.
        Object.Instantiate(Resources.Load<GameObject>("Emblems/EmblemGenerator"));
        LordUIManager ui = MonoBehaviorSingleton<LordUIManager>.Instance;
        ui.ExecuteTransition("mainmenu");
        ui.ExecuteTransition("editorscreen");
        Click(ui.GetActiveGUI(EditorScreen.GUIName), button);
        EngineHost.RunFrames(3);
        return ui;
    }

    static void Click(Component gui, string path)
    {
        // transform.Find returns null for a path that does not exist, so a mistyped path fails
        // here with a null reference rather than with an assertion.
        Button button = gui.transform.Find(path).GetComponent<Button>();
        // A locked button fails the test with its path in the message, where a silent click would
        // not.
        Assert.True(button.interactable, path + " is not interactable");
        button.onClick.Invoke();
    }

    [Fact]
    public void EmblemEditorSavesItsChangesOnYesAndKeepsTheOldEmblemOnNo()
    {
        LordUIManager ui = OpenFromTheEditorScreen("editEmblemButton");
        // The emblem JSON before any edit; answering No must leave it exactly equal.
        string old = Singleton<UserDataManager>.Instance.UserData.emblemDataJson;
        EmblemEditor editor = ui.GetActiveGUI(EmblemEditor.GUIName).GetComponent<EmblemEditor>();
        Transform shapes = editor.transform.Find("EmblemShapeEditor/buttonsParent");
        // shape4 is not among a new user's shapes.
        Assert.False(shapes.GetChild(3).GetComponentInChildren<Button>().interactable);
        // Child 1 is the second shape button; the Yes branch below expects "shape2", so the
        // children are taken to be in shape order.
        shapes.GetChild(1).GetComponentInChildren<Button>().onClick.Invoke();
        Click(editor, "toolbox/color1Button");
        // The colour button opens the colour selector; child 2 of colorsParent is later compared
        // with PatternColors[2] of the palette.
        ui.GetActiveGUI(ColorSelectorScreen.GUIName).transform.Find("colorsParent").GetChild(2).GetComponent<Button>().onClick.Invoke();
        Click(editor, "closeButton");
        // No discards the edits; the frames let the screen change before the JSON is compared and
        // the editor is reopened.
        LordUIMsgBoxManager.Instance.CurrentPopup.noButton.onClick.Invoke();
        EngineHost.RunFrames(3);
        Assert.Equal(old, Singleton<UserDataManager>.Instance.UserData.emblemDataJson);

        // Reopened from the editor screen, which answering No left active, to make the same edits
        // again and add a label.
        Click(ui.GetActiveGUI(EditorScreen.GUIName), "editEmblemButton");
        EngineHost.RunFrames(3);
        editor = ui.GetActiveGUI(EmblemEditor.GUIName).GetComponent<EmblemEditor>();
        editor.transform.Find("EmblemShapeEditor/buttonsParent").GetChild(1).GetComponentInChildren<Button>().onClick.Invoke();
        Click(editor, "toolbox/color1Button");
        ui.GetActiveGUI(ColorSelectorScreen.GUIName).transform.Find("colorsParent").GetChild(2).GetComponent<Button>().onClick.Invoke();
        Click(editor, "labelsTab/button");
        // The first label button adds a label, and its text is then written straight into the name
        // field.
        editor.transform.Find("EmblemLabelEditor/buttonsParent").GetChild(0).GetComponentInChildren<Button>().onClick.Invoke();
        editor.transform.Find("EmblemLabelEditor/nameInputField").GetComponent<TMPro.TMP_InputField>().text = "FC";
        Click(editor, "closeButton");
        // Yes saves at once; the JSON is read back with no frames run in between.
        LordUIMsgBoxManager.Instance.CurrentPopup.yesButton.onClick.Invoke();

        EmblemDataDefinition saved = JsonUtility.FromJson<EmblemDataDefinition>(Singleton<UserDataManager>.Instance.UserData.emblemDataJson);
        Assert.Equal("shape2", saved.shapeEntryId);
        Assert.Equal(ColorEx.ConvertFromColor(MonoBehaviorSingleton<ColorPaletteManager>.Instance.PatternColors[2]), saved.shapeColor);
        // Assert.Single also proves that exactly one label was saved.
        Assert.Equal("FC", Assert.Single(saved.labels).labelText);
    }

    [Fact]
    public void KitEditorSavesTheColoursChosenAndKeepsACancelledOne()
    {
        // The kit editor reads the user's team, which a launch gives a new user.
        StartTests.Launch(StartTests.ReturningUser(), () => LordUIManager.Instance.IsActive(MainMenuScreen.GUIName));
        LordUIManager ui = LordUIManager.Instance;
        ui.ExecuteTransition("editorscreen");
        Click(ui.GetActiveGUI(EditorScreen.GUIName), "editKitButton");
        EngineHost.RunFrames(3);
        UserData user = Singleton<UserDataManager>.Instance.UserData;
        // Kept before any edit, because the selector opened for the second shirt colour is closed
        // without a pick.
        int shirtColor2 = user.shirtColor2;
        KitEditorScreen kit = ui.GetActiveGUI(KitEditorScreen.GUIName).GetComponent<KitEditorScreen>();
        Click(kit, "shirtColor1Button/button");
        Transform colors = ui.GetActiveGUI(ColorSelectorScreen.GUIName).transform;
        colors.Find("colorsParent").GetChild(2).GetComponent<Button>().onClick.Invoke();
        Click(kit, "shirtColor2Button/button");
        // Closing the selector cancels that choice, so shirtColor2 must keep the value read above.
        colors.Find("closeButton").GetComponent<Button>().onClick.Invoke();
        Click(kit, "socksColorButton/button");
        colors.Find("colorsParent").GetChild(3).GetComponent<Button>().onClick.Invoke();
        // The kit editor closes with no popup; the same UserData object read earlier then holds
        // the new colours, and the editor screen is active again.
        Click(kit, "closeButton");

        Color[] palette = MonoBehaviorSingleton<ColorPaletteManager>.Instance.PatternColors;
        Assert.Equal(ColorEx.ConvertFromColor(palette[2]), user.shirtColor1);
        Assert.Equal(shirtColor2, user.shirtColor2);
        Assert.Equal(ColorEx.ConvertFromColor(palette[3]), user.socksColor);
        Assert.True(ui.IsActive(EditorScreen.GUIName));
    }
}
