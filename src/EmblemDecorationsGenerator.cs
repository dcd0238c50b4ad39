/*
 * Rebuilds saved emblem decorations as plain display objects under the generator's emblem parent,
 * with no palette, slots or selection. LoadDecorationsFromDef creates one object per definition
 * and appends it to decoList, so list index i matches definition i only when the list was empty;
 * SetSilbingIndex then needs the same definition list to restore layering. Reset destroys every
 * object created so far.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EmblemDecorationsGenerator : MonoBehaviorSingleton<EmblemDecorationsGenerator>
{
    private GameObject decoGO;
    Texture2D texDeco;
    private List<GameObject> decoList;

    /// <summary>
    /// Null or unknown entry ids fall back to decoration1; position, signed x scale for flip, and z
    /// rotation come straight from each definition.
    /// </summary>
    public void LoadDecorationsFromDef(List<DecorationDataDefinition> decosDef)
    {
        EmblemDecorationsMasterList emblemDecorationsMasterList = MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>.Instance;

        for (int i = 0; i < decosDef.Count; i++)
        {
            string entryId = decosDef[i].decoEntryId;
            EmblemDecorationEntry entry = null;

            if (entryId == null || emblemDecorationsMasterList.GetEntryById(entryId) == null)
            {
                entry = emblemDecorationsMasterList.GetEntryById("decoration1");
            }
            else
            {
                entry = emblemDecorationsMasterList.GetEntryById(entryId);
            }

            CreateDecorationGameObject(entry);

            RectTransform decoRect = (RectTransform)decoGO.transform;
            decoRect.anchoredPosition = new Vector2(decosDef[i].decoPosX, decosDef[i].decoPosY);
            decoRect.localScale = new Vector3(decosDef[i].decoScale * (!decosDef[i].decoFlipX ? 1 : -1), decosDef[i].decoScale, decosDef[i].decoScale);
            decoRect.localRotation = Quaternion.Euler(0, 0, decosDef[i].decoRotation);
        }
    }

    /// <summary>
    /// Sorting definition indices by saved sibling index means lower targets are placed first.
    /// Example: saved indices 3 and 1 for definitions 0 and 1 give order [1, 0], so definition 1
    /// goes to index 1, then definition 0 to index 3.
    /// </summary>
    public void SetSilbingIndex(List<DecorationDataDefinition> decosDef)
    {
        List<int> order = new List<int>();
        for (int i = 0; i < decosDef.Count; i++)
        {
            order.Add(i);
        }
        order.Sort((a, b) => decosDef[a].decoSiblingIndex.CompareTo(decosDef[b].decoSiblingIndex));

        // Move all to the end in target order, then place in ascending index so placed items stay put.
        for (int i = 0; i < order.Count; i++)
        {
            decoList[order[i]].transform.SetAsLastSibling();
        }
        for (int i = 0; i < order.Count; i++)
        {
            decoList[order[i]].transform.SetSiblingIndex(decosDef[order[i]].decoSiblingIndex);
        }
    }

    /// <summary>
    /// Uses the same sizing as the editor's version, texture pixel size at (0,0) with z 0, but
    /// leaves scale for the caller to set; the list is created on first use.
    /// </summary>
    private void CreateDecorationGameObject(EmblemDecorationEntry decorationEntry)
    {
        if (decoList == null)
        {
            decoList = new List<GameObject>();
        }

        GameObject decoItemPrefab = Resources.Load<GameObject>(string.Format("Emblems/DecorationsPrefabs/decorationPrefab"));

        decoGO = Instantiate(decoItemPrefab, Vector3.zero, Quaternion.identity, EmblemGenerator.Instance.GetEmblemParent());
        RectTransform decoRect = (RectTransform)decoGO.transform;

        texDeco = Resources.Load<Texture2D>(string.Format("Emblems/Decorations/{0}", decorationEntry.AssetName));

        float decoInitXPos = 0;
        float decoInitYPos = 0;

        decoRect.sizeDelta = new Vector2(texDeco.width, texDeco.height);
        decoRect.anchoredPosition = new Vector2(decoInitXPos, decoInitYPos);
        decoGO.transform.localPosition = new Vector3(decoGO.transform.localPosition.x, decoGO.transform.localPosition.y, 0);

        RawImage txt = decoGO.GetComponent<RawImage>();
        txt.texture = texDeco;
        decoList.Add(decoGO);
    }

    /// <summary>
    /// decoGO is cleared too, so no destroyed object stays referenced.
    /// </summary>
    public void Reset()
    {
        if (decoList != null)
        {
            for (int i = 0; i < decoList.Count; i++)
            {
                Destroy(decoList[i]);
            }

            decoList.Clear();
        }

        decoGO = null;
    }
}
