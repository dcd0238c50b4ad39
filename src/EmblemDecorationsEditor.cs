/*
 * Runs the decoration part of the emblem editor: a palette of buttons built from the decoration
 * master list, up to six decorations placed on the emblem, and one slot item per decoration that
 * selects it. A palette click either adds a decoration, creating both its emblem object and its
 * slot item, or, while one is selected, swaps the selected one's artwork in place. The move,
 * scale, rotate, flip and layer methods all act on decoGO, the object last created or selected,
 * and share currentItemId and currentDecoScaleIndex with selection and removal.
 * GetDecorationDataDef and LoadDecorationsFromDef turn the placed decorations into saved
 * definitions and back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class EmblemDecorationsEditor : MonoBehaviorSingleton<EmblemDecorationsEditor>
{
    /// <summary>
    /// Cap on placed decorations, checked before a palette click adds one; swapping the selected
    /// decoration bypasses it, and loading from definitions does not check it.
    /// </summary>
    private const int MAX_DECORATION_AMOUNT = 6;

    public GameObject buttonPrefab;
    public Transform buttonsParent;
    public GameObject decoItemButtonPrefab;
    public Transform[] decorationsSlots;

    private List<EmblemPartButton> decorations;
    /// <summary>
    /// Index of the highest filled slot in decorationsSlots, -1 when none; adding increments it
    /// before use and removal decrements it, so it stays one below the decoration count.
    /// </summary>
    private int lastSlotOccupied = -1;
    private List<EmblemLabel> labelsOnEmblem;
    /// <summary>
    /// Placed decorations keyed by item id; each value is a slot button that also holds a reference
    /// to its object on the emblem.
    /// </summary>
    private Dictionary<int, EmblemItem> decoItems;
    /// <summary>
    /// The emblem object that the move, scale, rotate, flip and layer methods act on; set by
    /// CreateDecoration and SelectDecoItem.
    /// </summary>
    private GameObject decoGO;
    /// <summary>
    /// Non-null while a decoration is selected; a palette click then swaps that decoration's
    /// artwork instead of adding a new one.
    /// </summary>
    private GameObject currentDecoSelected;

    /// <summary>
    /// Nine allowed scale steps; index 3 (0.5) is the default for a new decoration.
    /// </summary>
    private readonly float[] decoScales = { .2f, .3f, .4f, .5f, .6f, .7f, .8f, .9f, 1f };
    private int currentDecoScaleIndex = 0;
    /// <summary>
    /// Next item id to hand out; it is only ever incremented, even Reset leaves it alone, so ids
    /// are never reused although slot indices are.
    /// </summary>
    private int lastDecoItemId;
    private int currentSilbingIndex;

    Texture2D texDeco;
    int currentItemId;

    public Transform[] deleteSlotPivotPoints;
    public Button deleteDecorationButton;
    private EmblemDecorationsMasterList emblemDecorationsMasterList;
    public ScrollRect elementsScrollRect;
    /// <summary>
    /// Created here, before Init, so the collection exists even if the section was never shown; the
    /// delete button always removes the item named by currentItemId.
    /// </summary>
    private void Awake()
    {
        decoItems = new Dictionary<int, EmblemItem>();
        deleteDecorationButton.onClick.AddListener(RemoveDecoItem);
    }

    protected override void Initialize()
    {
        base.Initialize();
        emblemDecorationsMasterList = MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>.Instance;
    }

    /// <summary>
    /// Builds the palette only on the first call, then clears any selection and disables the
    /// editor's transform buttons until a decoration is selected.
    /// </summary>
    public void Init()
    {
        if (decorations == null)
        {
            CreateButtons();
        }

        decoGO = null;
        currentDecoSelected = null;
        EmblemEditor.Instance.DisableAllButtons();
        deleteDecorationButton.gameObject.SetActive(false);
    }

    public void Show()
    {
        Init();
        elementsScrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// One button per master-list entry, in list order, each showing the entry's icon and enabled
    /// only if the user owns the entry.
    /// </summary>
    private void CreateButtons()
    {
        List<EmblemDecorationEntry> entries = emblemDecorationsMasterList.Entries;
        decorations = new List<EmblemPartButton>();
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        for (int i = 0; i < entries.Count; i++)
        {
            Texture2D tex = Resources.Load<Texture2D>(string.Format("Emblems/DecorationsIcons/{0}", entries[i].AssetName));
            GameObject buttonGO = Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity, buttonsParent);
            EmblemPartButton button = buttonGO.GetComponent<EmblemPartButton>();
            button.rawImage.texture = tex;
            button.SetEntryId(entries[i].Id);
            button.onClickCallback = OnDecorationButtonClick;
            SetButtonState(button, entries[i]);

            decorations.Add(button);
        }
    }

    private void OnDecorationButtonClick(string decorationEntryId)
    {
        // Below the cap a new decoration is added; at the cap a click still works when a
        // decoration is selected, because that only swaps its artwork. Either way currentItemId
        // then names the affected item, which is selected.
        if (decoItems.Count < MAX_DECORATION_AMOUNT || currentDecoSelected != null)
        {
            AddNewDecoration(decorationEntryId);
            decoItems[currentItemId].Select();
        }
    }

    private void AddNewDecoration(string decorationEntryId)
    {
        bool createDecoOnly = true;

        // With a selection the new object replaces the selected item's object; the item keeps its
        // id and slot, and the new object starts at the default centre position and 0.5 scale
        // rather than the old one's placement.
        if (currentDecoSelected != null)
        {
            createDecoOnly = false;
        }

        EmblemDecorationEntry entry = emblemDecorationsMasterList.GetEntryById(decorationEntryId);

        CreateDecoration(entry);

        if (createDecoOnly)
        {
            AddActiveDecoration(entry);
        }
        else
        {
            EmblemItem item = decoItems[currentItemId];
            // The old emblem object is destroyed before Init rebinds the item to decoGO, which
            // CreateDecoration has just set.
            Destroy(item.GetEmblemItemGORef());
            item.Init(decorationEntryId, currentItemId, item.GetSlotIndex(), decoGO, texDeco);
            item.imgIcon.texture = GetDecorationTexture(decorationEntryId);
            currentDecoSelected = decoGO;
        }
    }

    /// <summary>
    /// Reuses the icon already loaded for the palette button with this entry id; with duplicate ids
    /// the last match wins, and an unknown id gives null.
    /// </summary>
    private Texture GetDecorationTexture(string decorationEntryId)
    {
        Texture tex = null;

        for (int i = 0; i < decorations.Count; i++)
        {
            EmblemPartButton deco = decorations[i];

            if (deco.EntryId == decorationEntryId)
            {
                tex = deco.rawImage.texture;
            }
        }

        return tex;
    }

    /// <summary>
    /// Sets the decoGO and texDeco fields that callers read right after: the object is sized to the
    /// texture's pixel size, centred at (0,0) with z forced to 0, scaled to decoScales[3] = 0.5,
    /// and added as the newest child of the emblem parent.
    /// </summary>
    private void CreateDecoration(EmblemDecorationEntry decorationEntry)
    {
        GameObject decoItemPrefab = Resources.Load<GameObject>(string.Format("Emblems/DecorationsPrefabs/decorationPrefab"));

        decoGO = Instantiate(decoItemPrefab, Vector3.zero, Quaternion.identity, EmblemEditor.Instance.GetEmblemParent());
        RectTransform decoRect = (RectTransform)decoGO.transform;

        texDeco = Resources.Load<Texture2D>(string.Format("Emblems/Decorations/{0}", decorationEntry.AssetName));

        float decoInitXPos = 0;
        float decoInitYPos = 0;

        decoRect.sizeDelta = new Vector2(texDeco.width, texDeco.height);
        decoRect.anchoredPosition = new Vector2(decoInitXPos, decoInitYPos);
        decoGO.transform.localPosition = new Vector3(decoGO.transform.localPosition.x, decoGO.transform.localPosition.y, 0);

        currentDecoScaleIndex = 3;
        decoRect.localScale = new Vector3(decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex]);

        RawImage txt = decoGO.GetComponent<RawImage>();
        txt.texture = texDeco;
        // A fresh child is the last sibling, so this records the top layer.
        currentSilbingIndex = decoGO.transform.GetSiblingIndex();
    }

    /// <summary>
    /// Claims the next free slot: with two decorations lastSlotOccupied is 1, so the third goes to
    /// slot 2. The item's name counts from 1 while its id comes from lastDecoItemId.
    /// </summary>
    private void AddActiveDecoration(EmblemDecorationEntry decorationEntry)
    {
        lastSlotOccupied += 1;

        Transform slot = decorationsSlots[lastSlotOccupied];
        GameObject item = Instantiate(decoItemButtonPrefab, slot);
        item.transform.localPosition = Vector3.zero;
        item.name = string.Format("decoItem{0}", decoItems.Count + 1);
        currentItemId = lastDecoItemId++;

        EmblemItem script = item.GetComponent<EmblemItem>();
        script.Init(decorationEntry.Id, currentItemId, lastSlotOccupied, decoGO, texDeco);
        script.imgIcon.texture = GetDecorationTexture(decorationEntry.Id);
        decoItems.Add(script.GetId(), script);
    }

    /// <summary>
    /// Steps 4 units per call and tests the bound before stepping, so from 0 the position stops at
    /// 128, while a loaded position such as 127 can still step once to 131. The other three moves
    /// work the same way on their own axis and side.
    /// </summary>
    public void MoveUp()
    {
        if (decoGO != null)
        {
            RectTransform decoRect = (RectTransform)decoGO.transform;
            Vector2 pos = decoRect.anchoredPosition;

            if (pos.y < 128)
            {
                decoRect.anchoredPosition = new Vector2(decoRect.anchoredPosition.x, decoRect.anchoredPosition.y + 4);
            }
        }
    }

    public void MoveDown()
    {
        if (decoGO != null)
        {
            RectTransform decoRect = (RectTransform)decoGO.transform;
            Vector2 pos = decoRect.anchoredPosition;

            if (pos.y > -128)
            {
                decoRect.anchoredPosition = new Vector2(decoRect.anchoredPosition.x, decoRect.anchoredPosition.y - 4);
            }
        }
    }

    public void MoveRight()
    {
        if (decoGO != null)
        {
            RectTransform decoRect = (RectTransform)decoGO.transform;
            Vector2 pos = decoRect.anchoredPosition;

            if (pos.x < 128)
            {
                decoRect.anchoredPosition = new Vector2(decoRect.anchoredPosition.x + 4, decoRect.anchoredPosition.y);
            }
        }
    }

    public void MoveLeft()
    {
        if (decoGO != null)
        {
            RectTransform decoRect = (RectTransform)decoGO.transform;
            Vector2 pos = decoRect.anchoredPosition;

            if (pos.x > -128)
            {
                decoRect.anchoredPosition = new Vector2(decoRect.anchoredPosition.x - 4, decoRect.anchoredPosition.y);
            }
        }
    }

    /// <summary>
    /// Clamps the index to the table and tells the editor whether each direction can go further;
    /// ScaleDown mirrors this. Example: at index 8 (1.0) another press leaves the index at 8 and
    /// greys out the up button.
    /// </summary>
    public void ScaleUp()
    {
        if (decoGO != null)
        {
            if (currentDecoScaleIndex < decoScales.Length - 1)
            {
                currentDecoScaleIndex += 1;

            }
            EmblemEditor.Instance.SetScaleButtonsState(currentDecoScaleIndex < decoScales.Length - 1, currentDecoScaleIndex > 0);

            RectTransform decoRect = (RectTransform)decoGO.transform;
            decoRect.localScale = new Vector3(Mathf.Sign(decoRect.localScale.x) * decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex]);
        }
    }

    public void ScaleDown()
    {
        if (decoGO != null)
        {
            if (currentDecoScaleIndex > 0)
            {
                currentDecoScaleIndex -= 1;
            }

            EmblemEditor.Instance.SetScaleButtonsState(currentDecoScaleIndex < decoScales.Length - 1, currentDecoScaleIndex > 0);

            RectTransform decoRect = (RectTransform)decoGO.transform;
            decoRect.localScale = new Vector3(Mathf.Sign(decoRect.localScale.x) * decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex], decoScales[currentDecoScaleIndex]);
        }
    }

    /// <summary>
    /// Each call adds 45 degrees about z, so eight calls return to the start.
    /// </summary>
    public void Rotate()
    {
        if (decoGO != null)
        {
            RectTransform decoRect = (RectTransform)decoGO.transform;
            decoRect.Rotate(Vector3.forward, 45);
        }
    }

    /// <summary>
    /// dir shifts the layer among all children of the emblem parent and is clamped to [0,
    /// childCount-1]; with 5 children, index 4 and dir +1 the index stays 4. Layer buttons are
    /// refreshed afterwards.
    /// </summary>
    public void ChangeOrder(int dir)
    {
        if (decoGO != null)
        {
            int childs = decoGO.transform.parent.childCount;
            currentSilbingIndex = decoGO.transform.GetSiblingIndex();
            currentSilbingIndex += dir;

            if (dir > 0)
            {
                if (currentSilbingIndex >= childs)
                {
                    currentSilbingIndex = childs - 1;
                }
            }
            else
            {
                if (currentSilbingIndex <= 0)
                {
                    currentSilbingIndex = 0;
                }
            }

            decoGO.transform.SetSiblingIndex(currentSilbingIndex);
            SetLayerButtonStates();
        }
    }

    public void FlipX()
    {
        if (decoGO != null)
        {
            // Flip is stored as a negative x scale; save and the scale buttons keep this sign.
            decoGO.transform.localScale = new Vector3(decoGO.transform.localScale.x * -1, decoGO.transform.localScale.y, decoGO.transform.localScale.z);
        }
    }

    /// <summary>
    /// Makes item id the target of the transform tools; id must be a key in decoItems. The delete
    /// button moves to the pivot matching the item's slot.
    /// </summary>
    public void SelectDecoItem(int id)
    {
        decoGO = decoItems[id].GetEmblemItemGORef();
        texDeco = decoItems[id].GetOriginalTexture();
        currentDecoSelected = decoGO;
        currentItemId = id;
        // Flipped items have negative x, so snapping matches against the magnitude; the scale
        // buttons keep the sign, preserving the flip.
        currentDecoScaleIndex = GetScaleIdx(Mathf.Abs(decoGO.transform.localScale.x));

        deleteDecorationButton.transform.position = deleteSlotPivotPoints[decoItems[id].GetSlotIndex()].transform.position;
        deleteDecorationButton.gameObject.SetActive(true);

        EmblemEditor.Instance.EnableAllButtons();
        EmblemEditor.Instance.SetActiveItem((RectTransform)decoGO.transform);

        SetLayerButtonStates();
    }

    /// <summary>
    /// Both layer buttons are off without a selection; otherwise down is off at the bottom index 0
    /// and up is off at the top index childCount-1.
    /// </summary>
    private void SetLayerButtonStates()
    {
        EmblemToolbox toolbox = EmblemEditor.Instance.toolbox;

        if (currentDecoSelected == null)
        {
            toolbox.layerDownButton.interactable = false;
            toolbox.layerUpButton.interactable = false;
        }
        else
        {
            toolbox.layerDownButton.interactable = true;
            toolbox.layerUpButton.interactable = true;

            currentSilbingIndex = decoGO.transform.GetSiblingIndex();

            if (currentSilbingIndex == 0)
            {
                toolbox.layerDownButton.interactable = false;
            }
            else
            {
                int childs = decoGO.transform.parent.childCount;

                if (currentSilbingIndex == childs - 1)
                {
                    toolbox.layerUpButton.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Item ids start at 0, so the default -1 unselects every item. The transform buttons are only
    /// disabled when the editor is on the decorations section.
    /// </summary>
    public void UnSelectAllDecoItems(int dontUnselectThisItem = -1)
    {
        foreach (KeyValuePair<int, EmblemItem> deco in decoItems)
        {
            if (deco.Key != dontUnselectThisItem)
            {
                deco.Value.Unselect();
            }
        }

        currentDecoSelected = null;
        deleteDecorationButton.gameObject.SetActive(false);
        SetLayerButtonStates();

        EmblemEditor.Instance.HideSelector();

        if (EmblemEditor.Instance.CurrentSection == EmblemSections.DECORATIONS)
        {
            EmblemEditor.Instance.DisableAllButtons();
        }
    }

    /// <summary>
    /// The entry leaves decoItems before slots are compacted so the removed item takes no slot, and
    /// its slot button is destroyed last because its slot index is still read.
    /// </summary>
    private void RemoveDecoItem()
    {
        EmblemItem item = decoItems[currentItemId];

        Destroy(item.GetEmblemItemGORef());

        decoItems.Remove(item.GetId());
        ReacomodateDecoItems(item.GetSlotIndex());

        decoGO = null;
        currentDecoSelected = null;

        EmblemEditor.Instance.DisableAllButtons();
        EmblemEditor.Instance.HideSelector();
        SetLayerButtonStates();

        deleteDecorationButton.gameObject.SetActive(false);
        Destroy(item.gameObject);
    }

    /// <summary>
    /// Freeing the last slot only needs the counter lowered; otherwise every remaining item is
    /// packed into slots 0..n-1 in dictionary enumeration order. Example: items in slots 0, 1, 2
    /// and slot 1 freed, the two left take slots 0 and 1, and lastSlotOccupied goes from 2 to 1.
    /// </summary>
    public void ReacomodateDecoItems(int slotReleased)
    {
        if (slotReleased != lastSlotOccupied)
        {
            int index = 0;
            foreach (var decoItem in decoItems)
            {
                decoItem.Value.transform.transform.SetParent(decorationsSlots[index]);
                decoItem.Value.transform.localPosition = Vector3.zero;
                decoItem.Value.SetSlotIndex(index);
                index++;
            }
        }

        lastSlotOccupied -= 1;
    }

    public int GetDecorationsCount()
    {
        if (decoItems == null)
        {
            return 0;
        }

        return decoItems.Count;
    }

    /// <summary>
    /// Scale is saved as a magnitude and flip as a separate flag; x below -0.1 counts as flipped,
    /// which separates the signs since every step is at least 0.2. Rotation is the z Euler angle in
    /// degrees, and sibling index is the layer under the emblem parent.
    /// </summary>
    public List<DecorationDataDefinition> GetDecorationDataDef()
    {
        List<DecorationDataDefinition> decos = new List<DecorationDataDefinition>();
        foreach (var deco in decoItems)
        {
            EmblemItem item = deco.Value;
            DecorationDataDefinition decoDef = new DecorationDataDefinition();
            decoDef.decoEntryId = item.GetEntryId();
            RectTransform decoRect = (RectTransform)item.GetEmblemItemGORef().transform;
            decoDef.decoPosX = decoRect.anchoredPosition.x;
            decoDef.decoPosY = decoRect.anchoredPosition.y;
            decoDef.decoScale = Mathf.Abs(decoRect.localScale.x);
            decoDef.decoRotation = decoRect.localRotation.eulerAngles.z;
            decoDef.decoSiblingIndex = decoRect.GetSiblingIndex();
            decoDef.decoFlipX = decoRect.localScale.x < -.1f;

            decos.Add(decoDef);
        }

        return decos;
    }

    /// <summary>
    /// Emblem objects are destroyed at once, slot buttons at end of frame; the loop's decoGO is a
    /// local that hides the field, which is cleared afterwards. lastDecoItemId is not reset.
    /// </summary>
    public void Reset()
    {
        foreach (var deco in decoItems)
        {
            GameObject decoGO = deco.Value.GetEmblemItemGORef();
            DestroyImmediate(decoGO);
            Destroy(deco.Value.gameObject);
        }

        decoItems.Clear();
        decoGO = null;
        currentDecoSelected = null;
        lastSlotOccupied = -1;
        EmblemEditor.Instance.DisableAllButtons();
    }

    /// <summary>
    /// Expects no selection, since AddNewDecoration would otherwise swap the selected decoration
    /// instead of adding one; null or unknown entry ids fall back to decoration1. Sibling indexes
    /// are not applied here but queued, with their transform, on the editor's siblingOrderList.
    /// </summary>
    public void LoadDecorationsFromDef(List<DecorationDataDefinition> decosDef)
    {
        for (int i = 0; i < decosDef.Count; i++)
        {
            string entryId = decosDef[i].decoEntryId;

            if (entryId == null || emblemDecorationsMasterList.GetEntryById(entryId) == null)
            {
                entryId = "decoration1";
            }
            AddNewDecoration(entryId);

            RectTransform decoRect = (RectTransform)decoGO.transform;
            decoRect.anchoredPosition = new Vector2(decosDef[i].decoPosX, decosDef[i].decoPosY);
            // A flipped definition gives a negative x scale, so scale 0.6 with flip becomes (-0.6,
            // 0.6, 0.6).
            decoRect.localScale = new Vector3(decosDef[i].decoScale * (!decosDef[i].decoFlipX ? 1 : -1), decosDef[i].decoScale, decosDef[i].decoScale);
            decoRect.localRotation = Quaternion.Euler(0, 0, decosDef[i].decoRotation);

            TransformSiblingOrder order;
            order.transform = decoRect;
            order.siblingIndex = decosDef[i].decoSiblingIndex;
            EmblemEditor.Instance.siblingOrderList.Add(order);
        }
    }

    /// <summary>
    /// Picks the nearest step by absolute difference, and the first one wins on ties: 0.62 is 0.02
    /// from 0.6 and 0.08 from 0.7, giving index 4.
    /// </summary>
    private int GetScaleIdx(float scale)
    {
        float dif = float.MaxValue;
        int closest = 0;

        for (int i = 0; i < decoScales.Length; i++)
        {
            if (Mathf.Abs(decoScales[i] - scale) < dif)
            {
                dif = Mathf.Abs(decoScales[i] - scale);
                closest = i;
            }
        }

        return closest;
    }

    /// <summary>
    /// Only the emblem objects are toggled; the slot buttons are not touched.
    /// </summary>
    public void HideAllDecorations()
    {
        foreach (KeyValuePair<int, EmblemItem> deco in decoItems)
        {
            GameObject decorationGO = deco.Value.GetEmblemItemGORef();
            decorationGO.SetActive(false);
        }
    }

    public void ShowAllDecorations()
    {
        foreach (KeyValuePair<int, EmblemItem> deco in decoItems)
        {
            GameObject decorationGO = deco.Value.GetEmblemItemGORef();
            decorationGO.SetActive(true);
        }
    }

    /// <summary>
    /// Without user data the button keeps its current state; ownership is checked by the entry's
    /// Index, not its Id.
    /// </summary>
    private void SetButtonState(EmblemPartButton button, EmblemPartEntry entry)
    {
        UserData userData = Singleton<UserDataManager>.Instance.UserData;

        if (userData != null)
        {
            button.SetButtonEnabled(userData.decorationEmblems.Has(entry.Index));
        }
    }

    /// <summary>
    /// Re-reads ownership for every palette button and needs CreateButtons to have built them.
    /// </summary>
    public void RefreshButtons()
    {
        EmblemDecorationEntry entry = null;

        for (int i = 0; i < decorations.Count; i++)
        {
            entry = emblemDecorationsMasterList.GetEntryById(decorations[i].EntryId);
            SetButtonState(decorations[i], entry);
        }
    }
}
