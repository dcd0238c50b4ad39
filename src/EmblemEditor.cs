/*
 * Drives an emblem editor screen: it wires four tabs (labels, shape, pattern, decorations) to
 * matching sub-editor singletons and sends each toolbox button to the sub-editor of the current
 * section. It also keeps four corner selector markers around the active item. Start sets the mode
 * from the scene, sets up the sub-editors, creates the selectors and, in USER mode, restores the
 * user's saved emblem JSON. Loading and texture capture are split across Invoke-delayed steps that
 * share state through fields. Closing with OK writes the emblem back to user data and dispatches
 * an emblem-change event. DEVS mode adds backend save, load and list popups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CysaNia;

public class EmblemEditor : MonoBehaviorSingleton<EmblemEditor>
{
  // Constants
  public static string GUIName = "EmblemEditor";

  public const string DEFAULT_SHAPE = "shape3";
  public const string DEFAULT_PATTERN = "pattern3";
  public const string DEFAULT_LABEL = "labelHorizontalC";
  public const string DEFAULT_DECORATION = "decoration1";


  public RawImage imgEmblemTexture;
  public EmblemToolbox toolbox;

  /// <summary>
  /// Start copies the first four entries into selectors, so this array must hold at least four
  /// prefabs.
  /// </summary>
  public GameObject[] selectorPrefabs;

  public LordUITab labelsTab;
  public LordUITab shapeTab;
  public LordUITab patternTab;
  public LordUITab decorationTab;

  public LordUILayout emblemEditorLayout;
  public LordUIButton closeButton;
  /// <summary>
  /// USER or DEVS; it selects the layout and gates every dev-only popup and backend call.
  /// </summary>
  private EmblemEditorMode editorMode;

  /// <summary>
  /// Filled during a load, then sorted by siblingIndex and applied once every part exists.
  /// </summary>
  public List<TransformSiblingOrder> siblingOrderList = new List<TransformSiblingOrder>();

  // Private
  [HideInInspector]
  public RawImage imgShape;

  /// <summary>
  /// Four corner markers, indexed top-left, top-right, bottom-left, bottom-right as
  /// UpdateSelectorPos places them; null until CreateSelectors runs.
  /// </summary>
  private GameObject[] selectors;
  private Transform emblemParent;

  private EmblemSections curSection;
  /// <summary>
  /// Item framed by the selectors; null means nothing is selected, and UpdateSelectorPos then does
  /// nothing.
  /// </summary>
  RectTransform activeItem;
  /// <summary>
  /// Holds the definition from LoadFromData until the delayed LoadFromDataComplete reads it.
  /// </summary>
  private EmblemDataDefinition emblemDataDef;

  /// <summary>
  /// Capture taken with labels and decorations visible; miniEmblem is the one taken after they are
  /// hidden.
  /// </summary>
  private Texture2D fullEmblem;
  private Texture2D miniEmblem;

  /// <summary>
  /// Fixed at Start from the scene name, unlike editorMode, which SwitchEditorMode can toggle
  /// later.
  /// </summary>
  private bool onDevsScene;

  #region Properties
  public Transform GetEmblemParent()
  {
    return emblemParent;
  }
  
  public EmblemSections CurrentSection { get { return curSection; } }
  #endregion

  // Use this for initialization
  void Start()
  {
    closeButton.onClick.AddListener(OnClose);

    // Only the scene named "EmblemEditor" starts in DEVS mode with the close button disabled; any
    // other scene starts in USER mode.
    onDevsScene = SceneManager.GetActiveScene().name == "EmblemEditor";
    if (onDevsScene)
    {
      SetEditorMode(EmblemEditorMode.DEVS);
      closeButton.enabled = false;
    }
    else
    {
      SetEditorMode(EmblemEditorMode.USER);
    }

    // These must be read before CreateSelectors, which parents the markers under
    // emblemParent.parent.
    emblemParent = EmblemCameraRender.Instance.emblemParent;
    imgShape = EmblemCameraRender.Instance.imgShape;

    labelsTab.OnShowCallback = OnLabelsTabShow;
    labelsTab.OnHideCallback = OnLabelsTabHide;
    shapeTab.OnShowCallback = OnShapeTabShow;
    patternTab.OnShowCallback = OnPatternTabShow;
    decorationTab.OnShowCallback = OnDecorationsTabShow;
    decorationTab.OnHideCallback = OnDecorationsTabHide;

    // Sub-editors are set up to defaults before any saved JSON is loaded, so a load starts from a
    // known state.
    EmblemShapeEditor.Instance.LoadShape(DEFAULT_SHAPE);
    EmblemPatternEditor.Instance.Init();
    EmblemPatternEditor.Instance.LoadPattern(DEFAULT_PATTERN);

    EmblemLabelEditor.Instance.Init();

    EmblemDecorationsEditor.Instance.Init();

    if (OnDevsMode())
    {
      HideDevsPopups();
    }

    CreateSelectors();

    // Saved user emblems are only restored in USER mode; an empty or null JSON string keeps the
    // defaults.
    if(!OnDevsMode() && !string.IsNullOrEmpty(Singleton<UserDataManager>.Instance.UserData.emblemDataJson))
    {
      LoadFromJSON(Singleton<UserDataManager>.Instance.UserData.emblemDataJson);
    }

    // Called directly so the shape section and its toolbox layout are active on entry without a
    // tab click.
    OnShapeTabShow(shapeTab);
  }

  private void HideDevsPopups()
  {
    PopupEmblemJSONLoader.Instance.Hide();
    PopupEmblemLoadSaveDialog.Instance.Hide();
    PopupEmblemList.Instance.Hide();
    PopupEmblemLoading.Instance.Hide();
    PopupEmblemShowTextures.Instance.Hide();
  }

  /// <summary>
  /// Entering DEVS hides the dev popups and the top bar; going back to USER shows the top bar
  /// again.
  /// </summary>
  public void SwitchEditorMode()
  {
    if(editorMode == EmblemEditorMode.USER)
    {
      SetEditorMode(EmblemEditorMode.DEVS);
      HideDevsPopups();
      LordUIManager.Instance.DeactivateGUI(TopBarScreen.GUIName);
    }
    else
    {
      SetEditorMode(EmblemEditorMode.USER);
      LordUIManager.Instance.ActivateGUI(TopBarScreen.GUIName);
    }
    
  }

  private void SetEditorMode(EmblemEditorMode newMode)
  {
    editorMode = newMode;
    // The layout name is the enum name, so layouts named "DEVS" and "USER" are expected.
    emblemEditorLayout.LoadFromLayout(editorMode.ToString());
  }

  #region Miscelanea
  public void OnClose()
  {
    string confirmMessage = LordUILocalization.Instance.GetText("Common", "ConfirmMessage", "ConfirmMessage");
    string confirmTitle = LordUILocalization.Instance.GetText("EmblemEditor", "ConfirmTitle", "ConfirmTitle");
    
    LordUIMsgBoxManager.Instance.ShowPopup("ConfirmPopup", confirmMessage, confirmTitle, null, OnConfirmPopupClose);
  }

  /// <summary>
  /// The selector is hidden and the sub-editors reset on every result; only OK stores the JSON,
  /// saves user data and regenerates the user emblem. The change event is dispatched from the cache
  /// callback with the new texture.
  /// </summary>
  void OnConfirmPopupClose(LordUIMsgBox popup, MsgBoxResult result)
  {
    HideSelector();

    if (result == MsgBoxResult.OK)
    {
      Singleton<UserDataManager>.Instance.UserData.emblemDataJson = JsonUtility.ToJson(GetEmblemDataDefinition());
      Singleton<UserDataManager>.Instance.Save(false);
      EmblemCache.Instance.GenerateUserEmblem(true, (isUserEmblem, texture) =>
      {
        GameEventDispatcher.Instance.Dispatch(this, new EvtEmblemChange(texture));
      });
    }

    // The top bar is only restored outside the dev scene.
    if (!onDevsScene)
      LordUIManager.Instance.ActivateGUI(TopBarScreen.GUIName);
    
    ResetSubEditors();
    EmblemCameraRender.Instance.Deactivate();
    LordUIManager.Instance.ExecuteTransition("back");
  }


  private bool OnDevsMode()
  {
    return editorMode == EmblemEditorMode.DEVS;
  }

  /// <summary>
  /// Each sub-editor is reset only if its singleton is available, so this can run when some are
  /// missing.
  /// </summary>
  private void ResetSubEditors()
  {
    if (EmblemShapeEditor.IsAvailable())
      EmblemShapeEditor.Instance.Reset();
    if (EmblemPatternEditor.IsAvailable())
      EmblemPatternEditor.Instance.Reset();
    if (EmblemLabelEditor.IsAvailable())
      EmblemLabelEditor.Instance.Reset();
    if (EmblemDecorationsEditor.IsAvailable())
      EmblemDecorationsEditor.Instance.Reset();
  }

  #endregion


  #region Event handler
  /// <summary>
  /// Each tab-show handler sets curSection first; every toolbox action below branches on it.
  /// </summary>
  void OnLabelsTabShow(LordUITab tab)
  {
    curSection = EmblemSections.LABELS;
    toolbox.SetLayout(curSection);

    EmblemLabelEditor.Instance.Show();
  }

  /// <summary>
  /// Leaving the labels or decorations tab clears their item selection.
  /// </summary>
  void OnLabelsTabHide(LordUITab tab)
  {
    EmblemLabelEditor.Instance.UnSelectAllLabelItems();
  }

  void OnShapeTabShow(LordUITab tab)
  {
    curSection = EmblemSections.SHAPE;
    toolbox.SetLayout(curSection);

    EmblemShapeEditor.Instance.Show();
  }

  void OnPatternTabShow(LordUITab tab)
  {
    curSection = EmblemSections.PATTERN;
    toolbox.SetLayout(curSection);

    EmblemPatternEditor.Instance.Show();
  }

  void OnDecorationsTabShow(LordUITab tab)
  {
    curSection = EmblemSections.DECORATIONS;
    toolbox.SetLayout(curSection);

    EmblemDecorationsEditor.Instance.Show();
  }

  void OnDecorationsTabHide(LordUITab tab)
  {
    EmblemDecorationsEditor.Instance.UnSelectAllDecoItems();
  }
  #endregion

  #region ButtonBehaviours

  private void CreateSelectors()
  {
    selectors = new GameObject[4];

    // Markers are siblings of emblemParent rather than its children, and start hidden until
    // SetActiveItem.
    selectors[0] = Instantiate(selectorPrefabs[0], emblemParent.parent);
    selectors[0].SetActive(false);

    selectors[1] = Instantiate(selectorPrefabs[1], emblemParent.parent);
    selectors[1].SetActive(false);

    selectors[2] = Instantiate(selectorPrefabs[2], emblemParent.parent);
    selectors[2].SetActive(false);

    selectors[3] = Instantiate(selectorPrefabs[3], emblemParent.parent);
    selectors[3].SetActive(false);
  }

  public void DisableAllButtons()
  {
    toolbox.ToggleButtons(false);
  }

  public void EnableAllButtons()
  {
    toolbox.ToggleButtons(true);
  }

  public void SetScaleButtonsState(bool upButtonState, bool downButtonState)
  {
    toolbox.scaleUpButton.interactable = upButtonState;
    toolbox.scaleDownButton.interactable = downButtonState;
  }

  /// <summary>
  /// The colour screen is activated for any section. Shape has one colour; pattern picks index 0
  /// here and 1 in OpenColorPicker2.
  /// </summary>
  public void OpenColorPicker1()
  {
    LordUIManager.Instance.ActivateGUI(ColorSelectorScreen.GUIName);

    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.OpenColorPickerForText();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.OpenColorPicker();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.OpenColorPicker(0);
        break;
    }
  }

  public void OpenColorPicker2()
  {
    LordUIManager.Instance.ActivateGUI(ColorSelectorScreen.GUIName);

    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.OpenColorPickerForBackground();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.OpenColorPicker(1);
        break;
    }
  }

  public void SwitchColors()
  {
    switch (curSection)
    {
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.SwitchColors();
        break;
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.SwitchColors();
        break;
    }
  }

  /// <summary>
  /// After the sub-editor moves or scales its item, UpdateSelectorPos re-frames the selection; it
  /// does nothing if no item is active.
  /// </summary>
  public void MoveUp()
  {
    switch(curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.MoveUp();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.MoveUp();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.MoveUp();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.MoveUp();
        break;
    }
    UpdateSelectorPos();
  }

  public void MoveDown()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.MoveDown();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.MoveDown();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.MoveDown();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.MoveDown();
        break;
    }
    UpdateSelectorPos();
  }

  public void MoveLeft()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.MoveLeft();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.MoveLeft();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.MoveLeft();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.MoveLeft();
        break;
    }
    UpdateSelectorPos();
  }

  public void MoveRight()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.MoveRight();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.MoveRight();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.MoveRight();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.MoveRight();
        break;
    }
    UpdateSelectorPos();
  }

  public void ScaleUp()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.ScaleUp();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.ScaleUp();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.ScaleUp();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.ScaleUp();
        break;
    }
    UpdateSelectorPos();
  }

  public void ScaleDown()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.ScaleDown();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.ScaleDown();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.ScaleDown();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.ScaleDown();
        break;
    }
    UpdateSelectorPos();
  }

  public void Rotate()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.Rotate();
        break;
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.Rotate();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.Rotate();
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.Rotate();
        break;
    }
  }

  /// <summary>
  /// Draw order changes exist only for labels and decorations, by one step up (+1) or down (-1).
  /// </summary>
  public void ChangeOrderUp()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.ChangeOrder(+1);
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.ChangeOrder(+1);
        break;
    }
  }

  public void ChangeOrderDown()
  {
    switch (curSection)
    {
      case EmblemSections.LABELS:
        EmblemLabelEditor.Instance.ChangeOrder(-1);
        break;
      case EmblemSections.DECORATIONS:
        EmblemDecorationsEditor.Instance.ChangeOrder(-1);
        break;
    }
  }


  public void ScaleFont()
  {
    if(curSection == EmblemSections.LABELS)
      EmblemLabelEditor.Instance.ScaleFont();
  }

  public void FlipX()
  {
    if (curSection == EmblemSections.DECORATIONS)
      EmblemDecorationsEditor.Instance.FlipX();
  }

  public void CenterElement()
  {
    switch (curSection)
    {
      case EmblemSections.SHAPE:
        EmblemShapeEditor.Instance.Center();
        break;
      case EmblemSections.PATTERN:
        EmblemPatternEditor.Instance.Center();
        break;
    }
  }
#endregion

  /// <summary>
  /// Sets the item the corner markers frame; they are shown and placed at once.
  /// </summary>
  public void SetActiveItem(RectTransform rt)
  {
    activeItem = rt;
    ShowSelector();
  }

  private void ShowSelector()
  {
    selectors[0].SetActive(true);
    selectors[1].SetActive(true);
    selectors[2].SetActive(true);
    selectors[3].SetActive(true);

    UpdateSelectorPos();
  }

  /// <summary>
  /// Each half-extent is sizeDelta/2 times localScale. With sizeDelta (100,60), scale (2,1) and
  /// anchoredPosition (10,20): w=100 and h=30, so the corners go to (-90,50), (110,50), (-90,-10)
  /// and (110,-10).
  /// </summary>
  private void UpdateSelectorPos()
  {
    if (activeItem == null || selectors == null)
      return;

    float w = activeItem.sizeDelta.x / 2.0f;
    float h = activeItem.sizeDelta.y / 2.0f;

    w *= activeItem.localScale.x;
    h *= activeItem.localScale.y;

    ((RectTransform)selectors[0].transform).anchoredPosition = new Vector2(activeItem.anchoredPosition.x - w, activeItem.anchoredPosition.y + h);
    ((RectTransform)selectors[1].transform).anchoredPosition = new Vector2(activeItem.anchoredPosition.x + w, activeItem.anchoredPosition.y + h);
    ((RectTransform)selectors[2].transform).anchoredPosition = new Vector2(activeItem.anchoredPosition.x - w, activeItem.anchoredPosition.y - h);
    ((RectTransform)selectors[3].transform).anchoredPosition = new Vector2(activeItem.anchoredPosition.x + w, activeItem.anchoredPosition.y - h);
  }

  /// <summary>
  /// activeItem is cleared before the null check, so the selection is dropped even before the
  /// selectors exist.
  /// </summary>
  public void HideSelector()
  {
    activeItem = null;

    if (selectors == null)
      return;

    selectors[0].SetActive(false);
    selectors[1].SetActive(false);
    selectors[2].SetActive(false);
    selectors[3].SetActive(false);
  }

  public void OpenSaveDialog()
  {
    if (OnDevsMode())
      PopupEmblemLoadSaveDialog.Instance.ShowAsSave();
  }

  /// <summary>
  /// DEVS only: the current emblem is captured with the given id as eid. The loading popup stays up
  /// until OnUpdateEmblem, which only logs the result.
  /// </summary>
  public void SaveToBackend(string emblemId)
  {
    if (!OnDevsMode())
      return;

    EmblemDataDefinition ed = GetEmblemDataDefinition();

    ed.eid = emblemId;

    PopupEmblemLoading.Instance.Show();
    BlackLord.Instance.UpdateEmblem(ed, OnUpdateEmblem);
  }

  void OnUpdateEmblem(bool res, string str)
  {
    PopupEmblemLoading.Instance.Hide();
    Debug.LogFormat("UpdateEmblem res {0}", res);
  }

  /// <summary>
  /// In DEVS the load/save dialog is also cleared; in both modes every sub-editor is reset.
  /// </summary>
  public void New()
  {
    if(OnDevsMode()) 
      PopupEmblemLoadSaveDialog.Instance.Clear();
    ResetSubEditors();
  }

  /// <summary>
  /// Only shape and pattern are randomized; labels and decorations stay as New reset them.
  /// </summary>
  public void Random()
  {
    New();
    EmblemShapeEditor.Instance.Random();
    EmblemPatternEditor.Instance.Random();
  }

  public void LoadFromJSON(string json)
  {
    EmblemDataDefinition ed = JsonUtility.FromJson<EmblemDataDefinition>(json);
    LoadFromData(ed);
  }

  /// <summary>
  /// Split in two steps: New resets the sub-editors now, and LoadFromDataComplete rebuilds from
  /// emblemDataDef after a 0.01 s Invoke.
  /// </summary>
  public void LoadFromData(EmblemDataDefinition ed)
  {
    emblemDataDef = ed;

    New();

    //Give time for new to complete
    Invoke("LoadFromDataComplete", 0.01f);
  }

  void LoadFromDataComplete()
  {
    // Cleared first so entries from an earlier load are not sorted in with the new ones.
    siblingOrderList.Clear();

    EmblemShapeEditor.Instance.LoadShapeFromDef(emblemDataDef);
    EmblemPatternEditor.Instance.LoadPatternFromDef(emblemDataDef);

    // Labels and decorations are only loaded when the definition has at least one of them;
    // otherwise the reset state stays.
    if (emblemDataDef.labels != null && emblemDataDef.labels.Count > 0)
      EmblemLabelEditor.Instance.LoadLabelsFromDef(emblemDataDef.labels);

    if (emblemDataDef.decos != null && emblemDataDef.decos.Count > 0)
      EmblemDecorationsEditor.Instance.LoadDecorationsFromDef(emblemDataDef.decos);

    // Sibling indices are applied only after every part exists, because setting an index while
    // siblings are still being created would shift it; in ascending order, so a later move does
    // not shift a part already placed.
    siblingOrderList.Sort((a, b) => a.siblingIndex.CompareTo(b.siblingIndex));
    for (int i = 0; i < siblingOrderList.Count; ++i)
    {
      TransformSiblingOrder tl = siblingOrderList[i];
      tl.transform.SetSiblingIndex(siblingOrderList[i].siblingIndex);
    }

    // After loading, nothing is selected and the emblem camera render is switched on.
    EmblemLabelEditor.Instance.UnSelectAllLabelItems();
    EmblemDecorationsEditor.Instance.UnSelectAllDecoItems();
    EmblemCameraRender.Instance.Activate();
  }

  public void OpenJSONLoader()
  {
    if (OnDevsMode())
      PopupEmblemJSONLoader.Instance.Show(JsonUtility.ToJson(GetEmblemDataDefinition()));
  }

  /// <summary>
  /// Returns null when the shape editor is unavailable. Colours go through
  /// ColorEx.ConvertFromColor. Only the shape records a sibling index; the pattern's position,
  /// scale and rotation are stored without one.
  /// </summary>
  private EmblemDataDefinition GetEmblemDataDefinition()
  {
    if (!EmblemShapeEditor.IsAvailable())
      return null;

    EmblemDataDefinition ed = new EmblemDataDefinition();

    ed.shapeEntryId = EmblemShapeEditor.Instance.GetShapeEntryId();
    ed.shapeColor = ColorEx.ConvertFromColor(EmblemShapeEditor.Instance.GetBorderColor());
    ed.shapePosX = EmblemShapeEditor.Instance.GetPosX();
    ed.shapePosY = EmblemShapeEditor.Instance.GetPosY();
    ed.shapeScale = EmblemShapeEditor.Instance.GetScale();
    ed.shapeRotation = EmblemShapeEditor.Instance.GetRotation();
    ed.shapeSilbingIndex = EmblemShapeEditor.Instance.GetSilbingIndex();

    ed.patternEntryId = EmblemPatternEditor.Instance.GetPatternEntryId();
    ed.patternColor1 = ColorEx.ConvertFromColor(EmblemPatternEditor.Instance.GetPatternColor1());
    ed.patternColor2 = ColorEx.ConvertFromColor(EmblemPatternEditor.Instance.GetPatternColor2());
    ed.patternPosX = EmblemPatternEditor.Instance.GetPosX();
    ed.patternPosY = EmblemPatternEditor.Instance.GetPosY();
    ed.patternScale = EmblemPatternEditor.Instance.GetScale();
    ed.patternRotation = EmblemPatternEditor.Instance.GetRotation();

    ed.labels = EmblemLabelEditor.Instance.GetLabelDataDef();
    ed.decos = EmblemDecorationsEditor.Instance.GetDecorationDataDef();

    return ed;
  }


  #region Load/Save

  public void OpenLoadDialog()
  {
    if (OnDevsMode())
      PopupEmblemLoadSaveDialog.Instance.ShowAsLoad();
  }

  /// <summary>
  /// DEVS only; the response handler checks the mode again and hides the loading popup before
  /// acting. A failed fetch loads nothing.
  /// </summary>
  public void LoadEmblem(string emblemId)
  {
    if (!OnDevsMode())
      return;

    PopupEmblemLoading.Instance.Show();
    BlackLord.Instance.GetEmblemData(emblemId, OnGetEmblemDataRes);
  }

  public void OnGetEmblemDataRes(bool res, EmblemDataDefinition ed)
  {
    if (!OnDevsMode())
      return;

    PopupEmblemLoading.Instance.Hide();

    if (res == false)
      return;

    LoadFromData(ed);
  }

  public void GetEmblemList()
  {
    if (!OnDevsMode())
      return;

    PopupEmblemLoading.Instance.Show();
    BlackLord.Instance.GetEmblemList(OnGetEmblemListRes);

  }

  /// <summary>
  /// Same pattern as the data fetch: after a mode check and hiding the loader, a successful
  /// response opens the list popup.
  /// </summary>
  void OnGetEmblemListRes(bool res, EmblemDefShortList emblemDefList)
  {
    if (!OnDevsMode())
      return;

    PopupEmblemLoading.Instance.Hide();

    if (res == false)
      return;

    PopupEmblemList.Instance.Show(emblemDefList);
  }

  /// <summary>
  /// Two captures: the full one now with everything visible, then labels and decorations are hidden
  /// and CompleteShowTextures takes the mini one 0.01 s later, after the hidden state has been
  /// rendered.
  /// </summary>
  public void OnShowTextures()
  {
    if (OnDevsMode())
      PopupEmblemLoading.Instance.Show();

    fullEmblem = GenerateTexture();

    EmblemLabelEditor.Instance.HideAllLabels();
    EmblemDecorationsEditor.Instance.HideAllDecorations();

    //Generate the texture after the labels have been hidden
    Invoke("CompleteShowTextures", 0.01f);
  }

  /// <summary>
  /// The RawImage texture must be a RenderTexture or the cast throws. It is made the active target
  /// so ReadPixels copies its full rect into a new ARGB32 texture, and Apply uploads the result.
  /// </summary>
  public Texture2D GenerateTexture()
  {
    RenderTexture rt = (RenderTexture)imgEmblemTexture.texture;
    RenderTexture.active = rt;

    Texture2D tex = new Texture2D(imgEmblemTexture.texture.width, imgEmblemTexture.texture.height, TextureFormat.ARGB32, false);
    tex.filterMode = FilterMode.Bilinear;
    tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
    tex.Apply();

    return tex;
  }

  void CompleteShowTextures()
  {
    miniEmblem = GenerateTexture();

    // Labels and decorations hidden for the mini capture are shown again in both modes; the popups
    // only appear in DEVS.
    EmblemLabelEditor.Instance.ShowAllLabels();
    EmblemDecorationsEditor.Instance.ShowAllDecorations();

    if (OnDevsMode())
    {
      PopupEmblemLoading.Instance.Hide();
      PopupEmblemShowTextures.Instance.Show(miniEmblem, fullEmblem);
    }
  }

  public void GeneratePngs()
  {
    EmblemPngGenerator.Instance.LoadPngs();
  }

#endregion

  /// <summary>
  /// Works only when cheats are on, and refreshes the shape, pattern and label editors.
  /// </summary>
  public void RefreshPartsBttons()
  {
    if (Cheats.IsCheatsOn())
    {
      EmblemShapeEditor.Instance.RefreshButtons();
      EmblemPatternEditor.Instance.RefreshButtons();
      EmblemLabelEditor.Instance.RefreshButtons();
    }
  }

}
