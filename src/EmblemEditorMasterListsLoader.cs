/*
 * Starts reads of four emblem master lists (shapes, patterns, labels, decorations) and counts how
 * many are still pending. Each read callback lowers the count, and Update polls until loading has
 * started and the count is zero. It then marks itself finished and swaps the loading screen for
 * the EmblemEditor GUI, once.
 */
using UnityEngine;
using CysaNia;

public class EmblemEditorMasterListsLoader : MonoBehaviorSingleton<EmblemEditorMasterListsLoader>
{
  private bool finished = false;
  public bool Finished { get { return finished; } }

  private bool masterListsStartLoading = false;

  private int masterlistsToRead = 0;

  protected override void Initialize()
  {
    finished = false;
    masterListsStartLoading = false;
    StartLoading();
  }

  public void StartLoading()
  {
    masterlistsToRead = 0;
    ReadMasterLists();
  }

  private void ReadMasterLists()
  {
    masterListsStartLoading = true;

    bool forceReload = false;
    System.Collections.Generic.Dictionary<string, MasterListVersionData> versionData = new System.Collections.Generic.Dictionary<string, MasterListVersionData>();

    // Incremented before each read so a callback cannot bring the count to zero before all four
    // reads are queued.
    masterlistsToRead++;
    MasterList<EmblemShapesMasterList, EmblemShapeEntry>.Instance.ReadMasterList( versionData, forceReload, OnMasterListRead );

    masterlistsToRead++;
    MasterList<EmblemPatternsMasterList, EmblemPatternEntry>.Instance.ReadMasterList( versionData, forceReload, OnMasterListRead );

    masterlistsToRead++;
    MasterList<EmblemLabelsMasterList, EmblemLabelEntry>.Instance.ReadMasterList( versionData, forceReload, OnMasterListRead );

    masterlistsToRead++;
    MasterList<EmblemDecorationsMasterList, EmblemDecorationEntry>.Instance.ReadMasterList( versionData, forceReload, OnMasterListRead );

    MonoBehaviorSingleton<GameServer>.Instance.FlushQueue(false);
  }

  /// <summary>
  /// The result is ignored, so a failed read counts as finished too.
  /// </summary>
  private void OnMasterListRead( bool res )
  {
    masterlistsToRead--;
  }

  public void Update()
  {
    if (finished)
      return;

    // masterListsStartLoading keeps the initial zero count from counting as finished before
    // ReadMasterLists runs.
    if (masterListsStartLoading == true && masterlistsToRead == 0)
    {
      finished = true;

      LordUIManager.Instance.DeactivateGUI("LoadingScreen");
      LordUIManager.Instance.ActivateGUI("EmblemEditor");
    }
  }
}
