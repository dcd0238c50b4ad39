/*
 * Runs the label part of the emblem editor. It builds one button for each entry in the label
 * master list. A click instantiates that entry's label prefab under the emblem parent. Placed
 * labels are tracked as EmblemItem buttons, keyed by an ever-growing id and parked in slot
 * transforms. labelGO is the label being edited: the move, scale, rotate, colour, text and order
 * calls act on it and do nothing while it is null. currentLabelSelected decides whether a click
 * adds a new label or swaps the shape of the selected one. GetLabelDataDef and LoadLabelsFromDef
 * turn placed labels into LabelDataDefinition records and back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EmblemLabelEditor : MonoBehaviorSingleton<EmblemLabelEditor>
{
    /// <summary>
    /// Discrete uniform scales a label steps through. ScaleUp and ScaleDown move
    /// currentLabelScaleIdx by one within 0..11, and index 5 (1f) is the starting step for a new
    /// label.
    /// </summary>
    private readonly float[] lblScales = new float[] { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.1f, 1.2f, 1.5f, 2f, 2.5f, 3f };

    /// <summary>
    /// Once labelItems holds this many entries, a label button click is ignored unless an item is
    /// selected, in which case the click replaces that item's shape instead of adding one.
    /// </summary>
    private const int MAX_LABELS_AMOUNT = 2;
    public GameObject buttonPrefab;
    public Transform buttonsParent;
    public Image imgBackgroundColor;
    public Image imgLabelColor;
    public TMP_InputField nameInputField;

    public GameObject labelItemButtonPrefab;
    /// <summary>
    /// Parent transforms for the item buttons, filled in order through lastSlotOccupied.
    /// deleteSlotPivotPoints is indexed by the same slot index to position the delete button.
    /// </summary>
    public Transform[] labelsSlots;
    public Transform[] deleteSlotPivotPoints;
    public Button deleteLabelButton;
    public Font labelFont;
    public ScrollRect elementsScrollRect;

    /// <summary>
    /// Label object under the emblem parent that the editing tools act on; null means there is no
    /// target.
    /// </summary>
    GameObject labelGO;
    /// <summary>
    /// Non-null only while an existing item is selected, which makes AddNewLabel rebuild that item
    /// instead of registering a new one.
    /// </summary>
    GameObject currentLabelSelected;

    Color backgroundColor;
    Color fontLabelColor;

    List<EmblemPartButton> labels;

    int currentLabelScaleIdx;
    int currentSilbingIndex;
    /// <summary>
    /// Highest slot index in use, or -1 when no item is placed. AddActiveLabel increments it,
    /// ReacomodateLabelItems decrements it and Reset returns it to -1.
    /// </summary>
    int lastSlotOccupied = -1;

    /// <summary>
    /// Keyed by ids taken from lastLabelItemId, which only increments (Reset does not rewind it),
    /// so a removed item's id is not handed out again.
    /// </summary>
    Dictionary<int, EmblemItem> labelItems;
    int lastLabelItemId;
    int currentItemId;

    EmblemLabelsMasterList emblemLabelsMasterList;

    /// <summary>
    /// New labels start with a black background and white text. Typing in the name field renames
    /// labelGO live through SetName.
    /// </summary>
    private void Awake()
    {
        labelItems = new Dictionary<int, EmblemItem>();
        backgroundColor = Color.black;
        fontLabelColor = Color.white;

        nameInputField.onValueChanged.AddListener(SetName);

        deleteLabelButton.onClick.AddListener(RemoveLabelItem);
    }

    protected override void Initialize()
    {
        emblemLabelsMasterList = EmblemLabelsMasterList.Instance; 
    }

    /// <summary>
    /// Buttons are built once; labels stays null until CreateButtons runs, so later calls do
    /// nothing.
    /// </summary>
    public void Init()
    {
        if (labels == null)
        {
            CreateButtons();
        }
    }

    /// <summary>
    /// A verticalNormalizedPosition of 1 scrolls the list to the top. The editing target is cleared
    /// and the editor buttons stay disabled until a label is added or selected.
    /// </summary>
    public void Show()
    {
        Init();

        elementsScrollRect.verticalNormalizedPosition = 1;

        imgBackgroundColor.color = backgroundColor;
        imgLabelColor.color = fontLabelColor;        
        
        deleteLabelButton.gameObject.SetActive(false);

        labelGO = null;
        currentLabelSelected = null;

        EmblemEditor.Instance.DisableAllButtons();
    }

    void CreateButtons()
    {
        // For each entry, the icon is loaded from Resources by the entry's AssetName. The button
        // keeps the entry id and sends clicks to OnLabelButtonClick, and its enabled state comes
        // from the user's unlocked labels.
        List<EmblemLabelEntry> data = emblemLabelsMasterList.Entries;
        labels = new List<EmblemPartButton>();

        UserData user = UserDataManager.Instance.UserData;

        for (int i = 0; i < data.Count; i++)
        {
            Texture2D tex = Resources.Load<Texture2D>(string.Format("Emblems/LabelsIcons/{0}", data[i].AssetName));

            GameObject go = GameObject.Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity, buttonsParent);

            EmblemPartButton button = go.GetComponent<EmblemPartButton>();
            button.rawImage.texture = tex;
            button.SetEntryId(data[i].Id);
            button.onClickCallback = OnLabelButtonClick;

            SetButtonState(button, data[i]);

            labels.Add(button);
        }
    }

    /// <summary>
    /// With two items placed and none selected, the click is dropped; with one selected, its shape
    /// is swapped. Either way AddNewLabel leaves currentItemId on the affected item, which is then
    /// selected.
    /// </summary>
    void OnLabelButtonClick(string labelEntryId)
    {
        if (labelItems.Count < MAX_LABELS_AMOUNT || currentLabelSelected != null)
        {
            AddNewLabel(labelEntryId);

            labelItems[currentItemId].Select();
        }
    }

    /// <summary>
    /// A fresh label object is always created first (CreateLabel sets labelGO). The branch below
    /// then either registers it as a new item or moves it into the selected item's place.
    /// </summary>
    void AddNewLabel(string labelEntryId, string text = "AAAA")
    {
        EmblemLabelEntry labelEntry = emblemLabelsMasterList.GetEntryById(labelEntryId);
        
        CreateLabel(labelEntry, text);

        if (currentLabelSelected == null) //the label in edition is a new one
        {
            AddActiveLabel(labelEntry);
        }
        else //it's an existing label item, update the item gameobject
        {
            //keep all transform values from the existing item
            EmblemItem emblemItemRef = labelItems[currentItemId];
            // The new object inherits position, scale and rotation from the old one. The scale
            // index is recomputed from the copied scale, so a scale of 1.2 gives index 7.
            GameObject currentEmblemItemGoRef = emblemItemRef.GetEmblemItemGORef();
            labelGO.transform.localPosition = currentEmblemItemGoRef.transform.localPosition;
            labelGO.transform.localScale = currentEmblemItemGoRef.transform.localScale;
            labelGO.transform.localRotation = currentEmblemItemGoRef.transform.localRotation;
            currentLabelScaleIdx = GetScaleIdx(labelGO.transform.localScale.x);

            // The old text is read before its object is destroyed and reapplied through SetName,
            // so the user's text survives a shape change instead of the default passed in.
            string labelText = currentEmblemItemGoRef.GetComponent<EmblemLabel>().GetText();

            Destroy(currentEmblemItemGoRef); // delete existing one     
            // The same EmblemItem keeps its id and slot but now points at the new object and shows
            // the new entry's icon.
            emblemItemRef.Init(labelEntry.Id, currentItemId, emblemItemRef.GetSlotIndex(), labelGO, null);
            emblemItemRef.imgIcon.texture = GetLabelTexture(labelEntry.Id);
            SetName(labelText);
            currentLabelSelected = labelGO;
        }
    }

    void CreateLabel(EmblemLabelEntry labelEntry, string text)
    {
        // The prefab is loaded by AssetName and instantiated under the emblem parent. It receives
        // the current text, entry id and both colours, and is centred at anchored (0,0).
        GameObject labelPrefab = Resources.Load<GameObject>(string.Format("Emblems/LabelsPrefabs/{0}", labelEntry.AssetName));

        labelGO = GameObject.Instantiate(labelPrefab, Vector3.zero, Quaternion.identity, EmblemEditor.Instance.GetEmblemParent());
        RectTransform rtLabel = (RectTransform)labelGO.transform;

        SetName(text);

        float emblemPositionX = 0;
        float emblemPositionY = 0;

        EmblemLabel emblemLabel = labelGO.GetComponent<EmblemLabel>();
        emblemLabel.SetEntryId(labelEntry.Id);
        emblemLabel.SetBackgrundColor(backgroundColor);
        emblemLabel.SetLabelColor(fontLabelColor);

        // Index 5 is the 1f step of lblScales, the starting point for ScaleUp and ScaleDown on a
        // new label.
        currentLabelScaleIdx = 5;

        currentSilbingIndex = labelGO.transform.GetSiblingIndex();

        rtLabel.anchoredPosition = new Vector2(emblemPositionX, emblemPositionY);
        // Keeps x and y but forces the local z to 0.
        labelGO.transform.localPosition = new Vector3(labelGO.transform.localPosition.x, labelGO.transform.localPosition.y, 0.0f);
    }

    void AddActiveLabel(EmblemLabelEntry labelEntry)
    {
        // The new item takes the next free slot. Ids come from the post-increment of
        // lastLabelItemId, so the first item gets id 0 and the next gets id 1.
        lastSlotOccupied++;
        Transform parentSlot = labelsSlots[lastSlotOccupied];
        GameObject emblemItemObj = GameObject.Instantiate(labelItemButtonPrefab, parentSlot);
        emblemItemObj.transform.localPosition = Vector3.zero;
        emblemItemObj.name = string.Format("labelItem{0}", labelItems.Count + 1);

        currentItemId = lastLabelItemId++;
        EmblemItem item = emblemItemObj.GetComponent<EmblemItem>();
        item.Init(labelEntry.Id, currentItemId, lastSlotOccupied, labelGO, null);
        item.imgIcon.texture = GetLabelTexture(labelEntry.Id);
        labelItems.Add(item.GetId(), item);

        EmblemEditor.Instance.EnableAllButtons();
    }

    /// <summary>
    /// Scans every button and returns the texture of the last one whose EntryId matches, or null
    /// when none matches.
    /// </summary>
    Texture GetLabelTexture(string labelEntryId)
    {
        Texture tex = null;

        for(int i = 0; i < labels.Count; ++i)
        {
            EmblemPartButton button = labels[i];
            if(button.EntryId == labelEntryId)
            {
                tex = button.rawImage.texture;
            }
        }
        return tex;
    }

    public void OpenColorPickerForBackground()
    {
        // Opens the picker only when there is a target. A null colour from the picker leaves
        // everything unchanged. labelGO is checked again inside the callback because it runs
        // later, when the target may have been cleared.
        if (labelGO != null)
        {
            ColorSelectorScreen guiColor = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();
            guiColor.OnShow(backgroundColor, delegate (Color? selectedColor)
            {
                if (selectedColor != null)
                {
                    backgroundColor = selectedColor.Value;
                    imgBackgroundColor.color = backgroundColor;
                    if (labelGO != null)
                    {
                        labelGO.GetComponent<EmblemLabel>().SetBackgrundColor(backgroundColor);
                    }
                }
            });
        }
    }

    public void OpenColorPickerForText()
    {
        // Same flow as the background picker, applied to the text colour and its swatch.
        if (labelGO != null)
        {
            ColorSelectorScreen guiColor = MonoBehaviorSingleton<LordUIManager>.Instance.GetActiveGUI(ColorSelectorScreen.GUIName).GetComponent<ColorSelectorScreen>();
            guiColor.OnShow(fontLabelColor, delegate (Color? selectedColor)
            {
                if (selectedColor != null)
                {
                    fontLabelColor = selectedColor.Value;
                    imgLabelColor.color = fontLabelColor;
                    if (labelGO != null)
                    {
                        labelGO.GetComponent<EmblemLabel>().SetLabelColor(fontLabelColor);
                    }
                }
            });
        }
        
    }

    /// <summary>
    /// Swaps the two stored colours, then pushes them to the label and to both swatches so all
    /// three stay in agreement.
    /// </summary>
    public void SwitchColors()
    {
        if (labelGO == null)
            return;

        Color aux = fontLabelColor;
        fontLabelColor = backgroundColor;
        backgroundColor = aux;

        EmblemLabel label = labelGO.GetComponent<EmblemLabel>();
        label.SetLabelColor(fontLabelColor);
        label.SetBackgrundColor(backgroundColor);

        imgLabelColor.color = fontLabelColor;
        imgBackgroundColor.color = backgroundColor;
    }

    /// <summary>
    /// Steps 4 units while y is below 128, so a label starting at 0 stops at exactly 128 after 32
    /// presses. The other three moves use the same limit of ±128 on their axis.
    /// </summary>
    public void MoveUp()
    {
        if (labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            Vector2 pos = rtLabel.anchoredPosition;
            if(pos.y < 128)
            {
                rtLabel.anchoredPosition = new Vector2(rtLabel.anchoredPosition.x, rtLabel.anchoredPosition.y + 4.0f);
            }
        }
    }

    public void MoveDown()
    {
        if(labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            Vector2 pos = rtLabel.anchoredPosition;
            if (pos.y > -128)
            {
                rtLabel.anchoredPosition = new Vector2(rtLabel.anchoredPosition.x, rtLabel.anchoredPosition.y - 4.0f);
            }
        }
    }

    public void MoveRight()
    {
        if (labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            Vector2 pos = rtLabel.anchoredPosition;
            if (pos.x < 128)
            {
                rtLabel.anchoredPosition = new Vector2(rtLabel.anchoredPosition.x + 4.0f, rtLabel.anchoredPosition.y);
            }
        }
    }

    public void MoveLeft()
    {
        if (labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            Vector2 pos = rtLabel.anchoredPosition;
            if (pos.x > -128)
            {
                rtLabel.anchoredPosition = new Vector2(rtLabel.anchoredPosition.x - 4.0f, rtLabel.anchoredPosition.y);
            }
        }
    }

    /// <summary>
    /// The index is clamped before the editor is told which scale buttons still apply. From index
    /// 10 (2.5) a press reaches 11 (3), and the up button is then reported as unavailable.
    /// </summary>
    public void ScaleUp()
    {
        if (labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            if (currentLabelScaleIdx < lblScales.Length - 1)
            {
                currentLabelScaleIdx++;
            }

            EmblemEditor.Instance.SetScaleButtonsState(currentLabelScaleIdx < lblScales.Length - 1, currentLabelScaleIdx > 0);

            rtLabel.localScale = new Vector3(lblScales[currentLabelScaleIdx], lblScales[currentLabelScaleIdx], lblScales[currentLabelScaleIdx]);
        }
    }

    /// <summary>
    /// Mirror of ScaleUp: the index stops at 0 (0.5), and the down button is then reported as
    /// unavailable.
    /// </summary>
    public void ScaleDown()
    {
        if (labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;

            if (currentLabelScaleIdx > 0)
            {
                currentLabelScaleIdx--;
            }

            EmblemEditor.Instance.SetScaleButtonsState(currentLabelScaleIdx < lblScales.Length - 1, currentLabelScaleIdx > 0);

            rtLabel.localScale = new Vector3(lblScales[currentLabelScaleIdx], lblScales[currentLabelScaleIdx], lblScales[currentLabelScaleIdx]);
        }
    }

    /// <summary>
    /// Turns the label 45 degrees around z, so eight presses make a full turn.
    /// </summary>
    public void Rotate()
    {
        if(labelGO != null)
        {
            RectTransform rtLabel = (RectTransform)labelGO.transform;
            rtLabel.Rotate(Vector3.forward, 45);
        }
    }

    /// <summary>
    /// Also the name field's change listener; it does nothing while there is no label to rename.
    /// </summary>
    public void SetName(string text = "")
    {
        if(labelGO != null)
        {
            EmblemLabel emblemLabel = labelGO.GetComponent<EmblemLabel>();
            emblemLabel.SetLabel(text);
        }
    }

    public void ScaleFont()
    {
    }

    /// <summary>
    /// Sibling order under the emblem parent sets draw order, with later siblings drawn over
    /// earlier ones. The new index is clamped to 0..childCount-1: index 3 of 5 children with dir +2
    /// becomes 4.
    /// </summary>
    public void ChangeOrder(int dir)
    {
        if (labelGO != null)
        {
            int siblingCount = labelGO.transform.parent.childCount;

            currentSilbingIndex = labelGO.transform.GetSiblingIndex();
            currentSilbingIndex += dir;

            if (dir > 0)
            {
                if (currentSilbingIndex >= siblingCount)
                {
                    currentSilbingIndex = siblingCount - 1;
                }
            }
            else
            {
                if (currentSilbingIndex <= 0)
                {
                    currentSilbingIndex = 0;
                }
            }
            
            labelGO.transform.SetSiblingIndex(currentSilbingIndex);
        }
    }

    /// <summary>
    /// Makes the item's label the target and re-derives the scale index from its x scale by nearest
    /// match. It also moves the delete button to that item's slot pivot and copies the label's
    /// colours and text into the fields and widgets. An unknown id throws from the dictionary
    /// indexer.
    /// </summary>
    public void SelectLabelItem(int id)
    {
        labelGO = labelItems[id].GetEmblemItemGORef();
        currentLabelSelected = labelGO;
        currentItemId = id;
        EmblemLabel labelRef = labelGO.GetComponent<EmblemLabel>();
        currentLabelScaleIdx = GetScaleIdx(labelGO.transform.localScale.x);        

        deleteLabelButton.transform.position = deleteSlotPivotPoints[labelItems[id].GetSlotIndex()].transform.position;
        deleteLabelButton.gameObject.SetActive(true);

        fontLabelColor = labelRef.GetLabelColor();
        imgLabelColor.color = fontLabelColor;
        backgroundColor = labelRef.GetBackgroundColor();
        imgBackgroundColor.color = backgroundColor;
        nameInputField.text = labelRef.GetText();

        EmblemEditor.Instance.EnableAllButtons();

        EmblemEditor.Instance.SetScaleButtonsState(currentLabelScaleIdx < lblScales.Length - 1, currentLabelScaleIdx > 0);
        EmblemEditor.Instance.SetActiveItem((RectTransform)labelGO.transform);
    }

    /// <summary>
    /// The default -1 never matches an item id, because ids start at 0, so by default every item is
    /// unselected. labelGO is left as it is, and the editor buttons are disabled only while the
    /// LABELS section is open.
    /// </summary>
    public void UnSelectAllLabelItems(int dontUnselectThisItem = -1)
    {
        foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
        {
            if(kvp.Key != dontUnselectThisItem)
            {
                kvp.Value.Unselect();
            }
        }

        currentLabelSelected = null;

        deleteLabelButton.gameObject.SetActive(false);
        EmblemEditor.Instance.HideSelector();

        if(EmblemEditor.Instance.CurrentSection == EmblemSections.LABELS)
        {
            EmblemEditor.Instance.DisableAllButtons();
        }
    }

    public void RemoveLabelItem()
    {
        // Acts on currentItemId. The entry leaves the dictionary before slots are compacted, so
        // only the remaining items are reassigned. The item's own button object is destroyed last,
        // after its slot index has been read.
        EmblemItem emblemToRemove = labelItems[currentItemId];
        GameObject GOemblemToRemove = emblemToRemove.GetEmblemItemGORef();
        
        Destroy(GOemblemToRemove); //destroy labelItem object
        labelItems.Remove(currentItemId); //remove from dictionary
        
        ReacomodateLabelItems(emblemToRemove.GetSlotIndex());

        labelGO = null;
        currentLabelSelected = null;

        EmblemEditor.Instance.DisableAllButtons();
        EmblemEditor.Instance.HideSelector();

        deleteLabelButton.gameObject.SetActive(false);
        Destroy(emblemToRemove.gameObject);
    }

    /// <summary>
    /// If the freed slot was the last one in use, nothing moves. Otherwise every remaining item is
    /// reparented to slots 0, 1, … in dictionary order. For example, with items in slots 0 and 1,
    /// removing slot 0 moves the other item to slot 0, and lastSlotOccupied drops from 1 to 0.
    /// </summary>
    public void ReacomodateLabelItems(int slotReleased)
    {
        if (slotReleased != lastSlotOccupied)
        {
            //an item is occupping the slot released
            int i = 0;
            foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
            {
                kvp.Value.transform.transform.SetParent(labelsSlots[i]);
                kvp.Value.transform.localPosition = Vector3.zero;                
                kvp.Value.SetSlotIndex(i);

                i++;
            }
        }
        lastSlotOccupied--;
    }

    /// <summary>
    /// Returns 0 before Awake has created the dictionary.
    /// </summary>
    public int GetLabelsCount()
    {
        if (labelItems == null)
        {
            return 0;
        }
        return labelItems.Count;
    }

    /// <summary>
    /// Builds one record per placed item. labelColor1 holds the background colour and labelColor2
    /// the text colour, both converted by ColorEx. Only x scale is stored because scaling is
    /// uniform, along with z rotation and the sibling index.
    /// </summary>
    public List<LabelDataDefinition> GetLabelDataDef()
    {
        List<LabelDataDefinition> retVal = new List<LabelDataDefinition>();

        foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
        {
            EmblemLabel labelRef = kvp.Value.GetEmblemItemGORef().GetComponent<EmblemLabel>();

            LabelDataDefinition def = new LabelDataDefinition();
            def.labelEntryId = labelRef.GetEntryId();
            def.labelColor1 = ColorEx.ConvertFromColor(labelRef.GetBackgroundColor());
            def.labelColor2 = ColorEx.ConvertFromColor(labelRef.GetLabelColor());
            def.labelText = labelRef.GetText();
            def.labelFontScale = labelRef.GetFontScale();
            RectTransform labelRT = (RectTransform)labelRef.gameObject.transform;
            def.labelPosX = labelRT.anchoredPosition.x;
            def.labelPosY = labelRT.anchoredPosition.y;
            def.labelScale = labelRT.localScale.x;
            def.labelRotation = labelRT.localRotation.eulerAngles.z;
            def.labelSiblingIndex = labelRT.GetSiblingIndex();

            retVal.Add(def);
        }

        return retVal;
    }

    /// <summary>
    /// Label objects are removed at once with DestroyImmediate, so they leave the emblem parent's
    /// children now. The item buttons are destroyed through Destroy, and the slot counter goes back
    /// to -1.
    /// </summary>
    public void Reset()
    {
        nameInputField.text = "ABCD";
        foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
        {
            GameObject labelRef = kvp.Value.GetEmblemItemGORef();
            DestroyImmediate(labelRef);
            Destroy(kvp.Value.gameObject);
        }
        labelItems.Clear();
        labelGO = null;

        lastSlotOccupied = -1;

        EmblemEditor.Instance.DisableAllButtons();
    }

    /// <summary>
    /// Colours are set before AddNewLabel so that CreateLabel applies them. Each record becomes a
    /// new item only while currentLabelSelected is null; otherwise it would replace the selected
    /// item.
    /// </summary>
    public void LoadLabelsFromDef(List<LabelDataDefinition> labelsDef)
    {
        for (int i = 0; i < labelsDef.Count; ++i)
        {
            backgroundColor = ColorEx.ConvertFromInt(labelsDef[i].labelColor1);
            fontLabelColor = ColorEx.ConvertFromInt(labelsDef[i].labelColor2);
            string labelEntryId = labelsDef[i].labelEntryId;

            if (labelEntryId == null || emblemLabelsMasterList.GetEntryById(labelEntryId) == null)
            {
                // A null id, or one missing from the master list, is replaced by this entry id so
                // the record still loads.
                labelEntryId = "labelHorizontalC"; //fall back to a default entry
            }

            AddNewLabel(labelEntryId, labelsDef[i].labelText);
            
            RectTransform rtLabel = (RectTransform)labelGO.transform;
            // The saved values override the centred placement and the scale and rotation that
            // AddNewLabel set.
            rtLabel.anchoredPosition = new Vector2(labelsDef[i].labelPosX, labelsDef[i].labelPosY);
            rtLabel.localScale = new Vector3(labelsDef[i].labelScale, labelsDef[i].labelScale, labelsDef[i].labelScale);
            rtLabel.localRotation = Quaternion.Euler(0, 0 ,labelsDef[i].labelRotation);

            // The sibling index is not applied here; it is queued on EmblemEditor's
            // siblingOrderList together with the label's transform.
            TransformSiblingOrder orderLabel;
            orderLabel.transform = rtLabel;
            orderLabel.siblingIndex = labelsDef[i].labelSiblingIndex;
            EmblemEditor.Instance.siblingOrderList.Add(orderLabel);
        }
    }

    /// <summary>
    /// Returns the index of the nearest step; the strict &lt; keeps the lower index on ties. For
    /// 1.3, the gap to 1.2 (index 7) is 0.1 and the gap to 1.5 is 0.2, so the result is 7.
    /// </summary>
    private int GetScaleIdx(float scale)
    {
        float minDiff = float.MaxValue;
        int retVal = 0;

        for (int i = 0; i < lblScales.Length; i++)
        {
            if (Mathf.Abs(lblScales[i] - scale) < minDiff)
            {
                minDiff = Mathf.Abs(lblScales[i] - scale);
                retVal = i;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Only the label objects are hidden; the item buttons in the slots stay visible. ShowAllLabels
    /// reverses this.
    /// </summary>
    public void HideAllLabels()
    {
        foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
        {
            GameObject labelRef = kvp.Value.GetEmblemItemGORef();
            labelRef.SetActive(false);
        }
    }

    public void ShowAllLabels()
    {
        foreach (KeyValuePair<int, EmblemItem> kvp in labelItems)
        {
            GameObject labelRef = kvp.Value.GetEmblemItemGORef();
            labelRef.SetActive(true);
        }
    }

    /// <summary>
    /// The button is enabled only if the user's labelEmblems has the entry's Index. With no user
    /// data the button keeps its current state.
    /// </summary>
    void SetButtonState(EmblemPartButton button, EmblemPartEntry entry)
    {
        UserData user = UserDataManager.Instance.UserData;
        if (user != null)
        {
            button.SetButtonEnabled(user.labelEmblems.Has(entry.Index));
        }
    }

    /// <summary>
    /// Re-evaluates every button against current user data; CreateButtons must already have filled
    /// labels.
    /// </summary>
    public void RefreshButtons()
    {
        EmblemLabelEntry entry = null;

        for (int i = 0; i < labels.Count; i++)
        {
            entry = emblemLabelsMasterList.GetEntryById(labels[i].EntryId);
            SetButtonState(labels[i], entry);
        }
    }
}
