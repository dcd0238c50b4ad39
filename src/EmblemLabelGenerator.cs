/*
 * Rebuilds saved emblem labels outside the editor. For each LabelDataDefinition it instantiates
 * the entry's prefab under EmblemGenerator's emblem parent, applies the saved colours, text,
 * position, scale and rotation, and records the object in labelList. Sibling order is a separate
 * pass, SetSilbingIndex, which pairs labelList[i] with labelsDef[i] by position. Reset destroys
 * every label created so far.
 */
using System.Collections.Generic;

using UnityEngine;

public class EmblemLabelGenerator : MonoBehaviorSingleton<EmblemLabelGenerator>
{
    /// <summary>
    /// Lookup tables for GetScaleIdx and GetCurveScaleIdx, which return the nearest entry's index.
    /// </summary>
    private readonly int[] fontScales = new int[] { 24, 36, 48, 60, 72 };
    private readonly float[] curveScales = new float[] { 1, 10, 20, 30, 40, 50, 60, 70, 80 };


    GameObject labelGO;

    Color backgroundColor;
    Color fontLabelColor;
    int curSilbingIndex;
    string labelText;

    int curCurveScaleIndex;

    List<GameObject> labelList;

    /// <summary>
    /// The colour and text fields are set first because CreateLabelGameObject reads them. An
    /// unknown or null entry id falls back to a default entry, and the record is skipped if even
    /// that entry is missing.
    /// </summary>
    public void LoadLabelsFromDef(List<LabelDataDefinition> labelsDef)
    {
        EmblemLabelsMasterList EmblemLabelsMasterList = MasterList<EmblemLabelsMasterList, EmblemLabelEntry>.Instance;

        for (int i = 0; i < labelsDef.Count; ++i)
        {
            backgroundColor = ColorEx.ConvertFromInt(labelsDef[i].labelColor1);
            fontLabelColor = ColorEx.ConvertFromInt(labelsDef[i].labelColor2);
            labelText = labelsDef[i].labelText;

            string entry = labelsDef[i].labelEntryId;
            EmblemLabelEntry entryRef = null;

            if(entry == null || EmblemLabelsMasterList.GetEntryById(entry) == null)
            {
                entryRef = EmblemLabelsMasterList.GetEntryById("labelHorizontalC");
            }
            else
            {
                entryRef = EmblemLabelsMasterList.GetEntryById(entry);
            }

            if (entryRef != null)
            {
                CreateLabelGameObject(entryRef);

                RectTransform rtLabel = (RectTransform)labelGO.transform;
                rtLabel.anchoredPosition = new Vector2(labelsDef[i].labelPosX, labelsDef[i].labelPosY);
                rtLabel.localScale = new Vector3(labelsDef[i].labelScale, labelsDef[i].labelScale, labelsDef[i].labelScale);
                rtLabel.localRotation = Quaternion.Euler(0, 0, labelsDef[i].labelRotation);
            }
        }
    }

    /// <summary>
    /// Run after LoadLabelsFromDef with the same list, since labelList[i] is matched to
    /// labelsDef[i]. Objects that compare equal to null, as destroyed Unity objects do, are
    /// skipped.
    /// </summary>
    public void SetSilbingIndex(List<LabelDataDefinition> labelsDef)
    {
        if(labelList == null)
        {
            return;
        }

        for (int i = 0; i < labelsDef.Count; ++i)
        {
            if(labelList[i] != null)
            {
                RectTransform rtLabel = (RectTransform)labelList[i].transform;
                rtLabel.SetSiblingIndex(labelsDef[i].labelSiblingIndex);
            }
        }
    }

    /// <summary>
    /// The list is created lazily on first use. labelGO is left pointing at the new object so the
    /// caller can apply the saved transform to it.
    /// </summary>
    void CreateLabelGameObject(EmblemLabelEntry labelEntry)
    {
        if(labelList == null)
        {
            labelList = new List<GameObject>();
        }

        GameObject labelPrefab = Resources.Load<GameObject>(string.Format("Emblems/LabelsPrefabs/{0}", labelEntry.AssetName));

        labelGO = GameObject.Instantiate(labelPrefab, Vector3.zero, Quaternion.identity, MonoBehaviorSingleton<EmblemGenerator>.Instance.GetEmblemParent());
        RectTransform rtLabel = (RectTransform)labelGO.transform;

        float emblemPositionX = 0;
        float emblemPositionY = 0;

        EmblemLabel emblemLabel = labelGO.GetComponent<EmblemLabel>();
        emblemLabel.SetLabel(labelText);
        emblemLabel.SetEntryId(labelEntry.Id);

        emblemLabel.SetBackgrundColor(backgroundColor);
        emblemLabel.SetLabelColor(fontLabelColor);

        rtLabel.anchoredPosition = new Vector2(emblemPositionX, emblemPositionY);
        // Keeps x and y but forces the local z to 0.
        labelGO.transform.localPosition = new Vector3(labelGO.transform.localPosition.x, labelGO.transform.localPosition.y, 0.0f);

        labelList.Add(labelGO);
    }

    /// <summary>
    /// Nearest match with ties going to the lower index; a value of 40 is 4 from 36 and 8 from 48,
    /// so it gives index 1.
    /// </summary>
    private int GetScaleIdx(float scale)
    {
        float minDiff = float.MaxValue;
        int retVal = 0;

        for (int i = 0; i < fontScales.Length; i++)
        {
            if (Mathf.Abs(fontScales[i] - scale) < minDiff)
            {
                minDiff = Mathf.Abs(fontScales[i] - scale);
                retVal = i;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Same nearest-match rule over curveScales; 25 is 5 from both 20 and 30 and gives index 2.
    /// </summary>
    private int GetCurveScaleIdx(float scale)
    {
        float minDiff = float.MaxValue;
        int retVal = 0;

        for (int i = 0; i < curveScales.Length; i++)
        {
            if (Mathf.Abs(curveScales[i] - scale) < minDiff)
            {
                minDiff = Mathf.Abs(curveScales[i] - scale);
                retVal = i;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Destroys every tracked label and empties the list; LoadLabelsFromDef can then build a new
    /// set.
    /// </summary>
    public void Reset()
    {
        if (labelList != null)
        {
            for (int i = 0; i < labelList.Count; i++)
            {
                Destroy(labelList[i]);
            }
            labelList.Clear();
        }
        labelGO = null;
    }
}
