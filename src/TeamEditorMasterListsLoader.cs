/*
 * Loads the seven master lists the team editor needs, then fetches the emblem definition list and
 * hands it to TeamEditorManager. masterlistsToRead counts outstanding reads and each read's
 * callback decrements it. The externally called Update waits for zero before sending the single
 * emblem request, and the reply to that request sets Finished.
 */
using System.Collections.Generic;

public class TeamEditorMasterListsLoader : Singleton<TeamEditorMasterListsLoader>
{
    public bool Finished {
        get { return finished; }
    }

    bool finished;

    bool masterListsStartLoading;

    bool emblemsLoaded;

    /// <summary>
    /// Incremented just before each read is issued and decremented in every callback whatever its
    /// result. It is 7 after ReadMasterLists and reaches 0 only after the seventh callback.
    /// </summary>
    int masterlistsToRead;

    protected override void Initialize()
    {
        finished = false;
        masterListsStartLoading = false;
        emblemsLoaded = false;
    }

    public void StartLoading()
    {
        masterlistsToRead = 0;
        ReadMasterLists();
    }

    void ReadMasterLists()
    {
        masterListsStartLoading = true;
        bool cached = false;
        // Every read gets the same empty version dictionary, with cached set to false.
        var versionDict = new Dictionary<string, MasterListVersionData>();

        // Other player data
        masterlistsToRead++;
        MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);

        //Team data
        masterlistsToRead++;
        MasterList<TeamMasterList, TeamEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);

        // Emblem Data
        masterlistsToRead++;
        MasterList<EmblemsMasterList, EmblemEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);
        masterlistsToRead++;
        MasterList<EmblemShapesMasterList, EmblemShapeEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);
        masterlistsToRead++;
        MasterList<EmblemPatternsMasterList, EmblemPatternEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);
        masterlistsToRead++;
        MasterList<EmblemLabelsMasterList, EmblemLabelEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);
        masterlistsToRead++;
        MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>.Instance.ReadMasterList(versionDict, cached, OnMasterListRead);

        MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(false);
    }

    void OnMasterListRead (bool res)
    {
        masterlistsToRead--;
    }

    public void Update()
    {
        // masterListsStartLoading stops the check from passing before any read is issued, when the
        // counter is still zero; emblemsLoaded ensures the request is sent only once.
        if (masterListsStartLoading && masterlistsToRead == 0 && !emblemsLoaded)
        {
            emblemsLoaded = true;
            MonoBehaviorSingleton<BlackLord>.Instance.GetEmblemList(OnGetEmblemListRes);
        }
    }

    void OnGetEmblemListRes(bool res, EmblemDefShortList emblemDefList)
    {
        MonoBehaviorSingleton<TeamEditorManager>.Instance.emblemDefList = emblemDefList;
        finished = true;
    }
}
