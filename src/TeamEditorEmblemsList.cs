/*
 * Builds the emblem picker once, on its first Show, generating one emblem texture at a time and
 * adding a selectable element for each. LoadEmblems takes the definitions from TeamEditorManager
 * and arms the pacing. Update waits for the frame gap, NextEmblem requests the next texture, and
 * OnEmblemGenerated adds the element and rearms the pacing. EndLoading runs when the list is
 * exhausted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamEditorEmblemsList : MonoBehaviorSingleton<TeamEditorEmblemsList>
{
    public GameObject list;
    public Transform content;
    public GameObject emblemElementPrefab;

    bool emblemsLoaded = false;
    List<EmblemDefShort> emblemDefShortList = new List<EmblemDefShort>();

    /// <summary>
    /// Index of the emblem being generated; starts at -1 so the first NextEmblem moves it to 0.
    /// </summary>
    int currentEmblem;

    /// <summary>
    /// True while ready for the next request and false while a generation is pending, so Update
    /// never issues overlapping requests.
    /// </summary>
    bool wait;
    int frameCount;

    public void Show()
    {
        list.SetActive(true);
        if (!emblemsLoaded)
        {
           LoadEmblems();
        }
    }

    public void Hide()
    {
        list.SetActive(false);
    }

    void LoadEmblems()
    {
        MonoBehaviorSingleton<TeamEditorManager>.Instance.loadingScreen.Show();
        emblemDefShortList = MonoBehaviorSingleton<TeamEditorManager>.Instance.emblemDefList.plist;
        currentEmblem = -1;
        wait = true;
        frameCount = Time.frameCount;
        // Set here rather than at the end, so a second Show during loading does not restart the
        // sequence.
        emblemsLoaded = true;
    }

    void Update()
    {
        if (wait)
        {
            // Fires once more than one frame has passed: recorded at frame 100, nothing happens at
            // 101, and the next request goes out at 102.
            if (Time.frameCount - frameCount > 1)
            {
                NextEmblem();
            }
        }
    }

    void NextEmblem()
    {
        currentEmblem++;
        // With an empty list the very first call ends loading at once, since 0 >= 0.
        if (currentEmblem >= emblemDefShortList.Count)
        {
            EndLoading();
            return;
        }

        wait = false;
        MonoBehaviorSingleton<EmblemGenerator>.Instance.GenerateEmblemById(emblemDefShortList[currentEmblem].eid, new EmblemGeneratorRes(OnEmblemGenerated));
    }

    void OnEmblemGenerated(bool res, Texture2D fullEmblem)
    {
        GameObject go = Instantiate(emblemElementPrefab);
        TeamEditorEmblemListElement element = go.GetComponent<TeamEditorEmblemListElement>();
        // currentEmblem still points at the requested emblem, because it only advances in
        // NextEmblem after wait is set again below.
        element.Init(emblemDefShortList[currentEmblem].eid);
        element.OnSelected = MonoBehaviorSingleton<TeamEditorManager>.Instance.OnEmblemSelected;
        element.rawImage.texture = fullEmblem;
        go.transform.SetParent(content);
        wait = true;
        frameCount = Time.frameCount;
    }

    void EndLoading()
    {
        wait = false;
        MonoBehaviorSingleton<TeamEditorManager>.Instance.loadingScreen.Hide();
        emblemsLoaded = true;
    }
}
