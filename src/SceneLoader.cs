using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the game between the manager (the stadium alone, behind the menus) and the match (a
/// stadium plus the match scene). The scenes load additively beside StarterScene, whose objects
/// live on; the scenes of the previous load are unloaded first. The match scene is the active one
/// while it is loaded, so the objects made in a match (its ball) belong to it and go with it.
/// Stadium scenes are named "Stadium1", "Stadium2", ... A request made while a load runs is ignored.
/// </summary>
public class SceneLoader : MonoBehaviorSingleton<SceneLoader>
{
    const string STADIUM_SCENE = "Stadium";
    const string MATCH_SCENE = "MatchScene";

    private string stadium = STADIUM_SCENE + 1;
    private readonly List<string> loadedScenes = new List<string>();
    private bool loading;

    public void ToManagerScene(Action onLoaded)
    {
        LoadScenes(onLoaded, stadium);
    }

    /// <summary>
    /// Index 0 is Stadium1.
    /// </summary>
    public void ToMatchScene(int stadiumIndex)
    {
        LoadScenes(null, STADIUM_SCENE + (stadiumIndex + 1), MATCH_SCENE);
    }

    public void ReloadStadium()
    {
        ReloadStadium(stadium);
    }

    public void ReloadStadium(string stadiumName)
    {
        stadium = stadiumName;
        LoadScenes(null, stadium);
    }

    void LoadScenes(Action onLoaded, params string[] scenes)
    {
        if (loading)
            return;
        loading = true;
        StartCoroutine(Load(onLoaded, scenes));
    }

    IEnumerator Load(Action onLoaded, string[] scenes)
    {
        for (int i = 0; i < loadedScenes.Count; i++)
            yield return SceneManager.UnloadSceneAsync(loadedScenes[i]);
        loadedScenes.Clear();

        for (int i = 0; i < scenes.Length; i++)
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(scenes[i], LoadSceneMode.Additive);
            if (op == null)
                continue;
            if (scenes[i] == MATCH_SCENE)
                op.completed += o => SceneManager.SetActiveScene(SceneManager.GetSceneByName(MATCH_SCENE));
            yield return op;
            loadedScenes.Add(scenes[i]);
        }

        loading = false;
        MonoBehaviorSingleton<GameEventDispatcher>.Instance.Dispatch(this, EvnSceneLoaded.notifier);
        if (onLoaded != null)
            onLoaded();
    }
}
